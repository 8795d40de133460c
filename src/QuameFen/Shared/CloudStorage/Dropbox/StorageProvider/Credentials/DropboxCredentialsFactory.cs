/*
 * Builds DropboxCredentials from the app key, app secret and refresh token, turning any null into
 * an empty string so later code never meets a null property.
 */
namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider.Credentials
{
    public static class DropboxCredentialsFactory
    {
        /// <summary>
        /// Null values are taken as "".
        /// </summary>
        public static DropboxCredentials Create(string sToken, string sSecret, string sRefreshToken)
        {
            return new DropboxCredentials
            {
                Token = sToken ?? "",
                Secret = sSecret ?? "",
                RefreshToken = sRefreshToken ?? ""
            };
        }
    }
}
