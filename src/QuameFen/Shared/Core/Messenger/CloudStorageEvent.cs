/*
 * Cloud storage event kinds; Unknown is 0, so it is the default.
 */
namespace QuameFen.Shared.Core.Messenger
{
    public enum CloudStorageEvent
    {
        Unknown,
        FileCreated,
        FileUploaded,
        UploadComplete
        
    }
}
