namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
    /// <summary>
    /// Thumbnail sizes the app asks for. Dropbox has no square size, so size_640x640 is served as
    /// its 640x480 bound (the picture keeps its aspect ratio).
    /// </summary>
    public enum DropboxThumbnailSize
    {
        size_640x640
    }
}
