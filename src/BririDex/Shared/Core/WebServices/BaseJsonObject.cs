namespace BririDex.Shared.Core.WebServices
{
    /// <summary>
    /// Base of the objects carried as JSON in web service payloads.
    /// </summary>
    public class BaseJsonObject
    {
        public BaseJsonObject()
        {
        }
    }
}
