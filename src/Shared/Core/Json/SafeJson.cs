/*
 * Wraps a payload so that, during Json.NET processing, reference loops among its items are ignored
 * and any error inside the object is marked handled and skipped.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using QuameFen.Shared.Common;

namespace Shared.Core.Json
{
    [JsonObject(ItemReferenceLoopHandling = ReferenceLoopHandling.Ignore)]
    public class SafeJson<T> : ObjectBase
    {
        public T Payload { get; set; }

        [OnError]
        internal void OnError(StreamingContext context, ErrorContext errorContext)
        {
            errorContext.Handled = true;
        }
    }
}
