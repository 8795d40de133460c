/*
 * Web service authentication choices; None is 0, so it is the default.
 */
namespace BririDex.Shared.Core.WebServices
{
    public enum AuthenticationType
    {
        None,
        Basic
    }
}
