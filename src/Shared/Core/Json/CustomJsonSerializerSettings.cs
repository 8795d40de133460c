/*
 * Supplies two Json.NET settings objects, with each getter returning a new instance. One records
 * type names so objects round-trip as their concrete types. The other produces indented debug
 * dumps and tolerates reference loops and member errors.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Shared.Core.Json
{
    public class CustomJsonSerializerSettings
    {
        public static JsonSerializerSettings PreserveTypesSettings
        {
            get
            {
                return new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.All,
                    MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead
                };
            }
        }

        public static JsonSerializerSettings DebugSettings
        {
            get
            {
                return new JsonSerializerSettings()
                {
                    Formatting = Formatting.Indented,
                    ContractResolver = CustomJsonContractResolvers.DebugResolver,
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    Error = (sender, args) =>
                    {
                        // Marking every error handled makes the serializer skip the failing member
                        // and continue, so a debug dump does not throw.
                        args.ErrorContext.Handled = true;
                    }
                };
            }
        }
    }
}
