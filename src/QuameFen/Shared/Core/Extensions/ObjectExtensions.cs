/*
 * Serializes any object to JSON with Json.NET and CustomJsonSerializerSettings.DebugSettings, and
 * returns null for a null object.
 */
using Shared.Core.Json;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.Extensions
{
    public static class ObjectExtensions
    {
        public static string ToDebugJson(this object obj)
        {
            return obj == null
                ? null
                : JsonConvert.SerializeObject(obj, CustomJsonSerializerSettings.DebugSettings);
        }       
    }
}
