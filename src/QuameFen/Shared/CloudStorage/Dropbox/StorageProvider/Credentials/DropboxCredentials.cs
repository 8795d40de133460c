namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.Credentials
{
    /// <summary>
    /// The credentials for the Dropbox API: the app key and app secret (configuration
    /// "CloudStorageKey" and "CloudStorageSecret") and the long-lived refresh token.
    /// </summary>
    public class DropboxCredentials
    {
        public string Token { get; set; }
        public string Secret { get; set; }
        public string RefreshToken { get; set; }
    }
}
