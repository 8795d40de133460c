/*
 * Web service request methods; Post is 0, so it is the default.
 */
namespace BririDex.Shared.Core.WebServices
{
    public enum OperationType
    {
        Post,
        Get
    }
}
