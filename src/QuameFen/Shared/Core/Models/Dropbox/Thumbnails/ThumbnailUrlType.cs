/*
 * Thumbnail URL sources, with Unknown as 0 and so the default.
 */
namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{
    public enum ThumbnailUrlType
    {
        Unknown,
        File,
        Dropbox
    }
}
