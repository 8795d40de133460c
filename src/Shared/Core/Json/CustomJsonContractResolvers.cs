/*
 * Builds a resolver for debug serialization that skips, on every type, members with the listed
 * Java interop property names; each read creates a new resolver.
 */
namespace Shared.Core.Json
{
    public class CustomJsonContractResolvers
    {
        public static ContractResolvers.PropertyRenameAndIgnoreSerializerContractResolver DebugResolver
        {
            get
            {
                ContractResolvers.PropertyRenameAndIgnoreSerializerContractResolver oResolver = new ContractResolvers.PropertyRenameAndIgnoreSerializerContractResolver();
                oResolver.GlobalIgnoreProperty(new string[] { "Class", "ClassLoader", "JniPeerMembers", "PeerReference", "JniIdentityHashCode", "Handle" });
                return oResolver;
            }
        }
    }
}
