// Replacement of the Dropbox.Api package: keeps files in a local folder.
using System.Threading.Tasks;

namespace Dropbox.Api.Users
{
    public class UsersUserRoutes
    {
        /// <summary>
        /// There is one local account; it is always there.
        /// </summary>
        public Task<FullAccount> GetCurrentAccountAsync()
        {
            return Task.FromResult(new FullAccount { AccountId = "dbid:local" });
        }
    }

    public class FullAccount
    {
        public string AccountId { get; internal set; }
    }
}
