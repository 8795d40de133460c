using System;

using Newtonsoft.Json;

namespace QuameFen.Shared.Common.Extensions
{
    public static class ObjectJsonExtensions
    {
        /// <summary>
        /// JSON text of o for the trace log: "null" for null; an object that cannot be serialized
        /// gives its type name and the error instead of throwing.
        /// </summary>
        public static string ToJson(this object o, bool bIndented = false)
        {
            try
            {
                return JsonConvert.SerializeObject(o, bIndented ? Formatting.Indented : Formatting.None);
            }
            catch (Exception E)
            {
                return String.Format("<{0}: {1}>", o.GetType().Name, E.Message);
            }
        }
    }
}
