/*
 * Json.NET calls CreateProperty for each member when it builds a type's contract. A property whose
 * JSON name was added through GlobalIgnoreProperty is marked ignored there, so it is neither
 * written nor read.
 */
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Shared.Core.Json.ContractResolvers
{
    /// <summary>
    /// Json.NET contract resolver that leaves out properties by name.
    /// </summary>
    public class PropertyRenameAndIgnoreSerializerContractResolver : DefaultContractResolver
    {
        private readonly HashSet<string> m_oGlobalIgnores = new HashSet<string>();

        public PropertyRenameAndIgnoreSerializerContractResolver()
        {
        }

        /// <summary>
        /// The named properties are left out on every type.
        /// </summary>
        public void GlobalIgnoreProperty(params string[] sPropertyNames)
        {
            // Add the names before this resolver first handles a type, because
            // DefaultContractResolver caches each contract and later names do not reach types it
            // has already resolved.
            foreach (string sName in sPropertyNames)
            {
                m_oGlobalIgnores.Add(sName);
            }
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty oProperty = base.CreateProperty(member, memberSerialization);

            // The match uses the JSON name after any [JsonProperty] rename and is case-sensitive:
            // ignoring "Name" leaves "name" in.
            if (m_oGlobalIgnores.Contains(oProperty.PropertyName))
            {
                oProperty.ShouldSerialize = i => false;
                oProperty.Ignored = true;
            }
            return oProperty;
        }
    }
}
