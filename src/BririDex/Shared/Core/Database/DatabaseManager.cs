/*
 * Opens the app's SQLite database. SQLiteUtils turns DatabaseName into a file name, one async
 * connection is created on it, and Reset closes and reopens it.
 */
using SQLite;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database
{
    public class DatabaseManager
    {
        /* Properties */

        public string DatabaseName { get; protected set; }
        public string FileName { get; protected set; }
        public SQLiteAsyncConnection Connection { get; protected set; }

        /* Constructors */

        public DatabaseManager() : this(null)
        {
        }

        public DatabaseManager(string sDatabaseName)
        {
            Logger.Trace("[DatabaseManager:DatabaseManager] sDatabaseName=" + ((sDatabaseName != null) ? sDatabaseName : "NULL!!"));

            DatabaseName = sDatabaseName;
            FileName = "";
            Connection = null;

            CreateAndConnect();
        }

        protected bool CreateAndConnect()
        {
            Logger.Trace("[DatabaseManager:CreateAndConnect]");
            SQLiteUtils oSQLiteUtils = new SQLiteUtils();

            FileName = oSQLiteUtils.GenerateDatabaseFilename(DatabaseName);
            // storeDateTimeAsTicks makes DateTime columns such as CreatedDate be stored as tick
            // counts.
            Connection = new SQLiteAsyncConnection(FileName, storeDateTimeAsTicks: true);

            return true;
        }

        public bool Reset()
        {
            Logger.Trace("[DatabaseManager:Reset]");
            Close();
            CreateAndConnect();

            return true;
        }

        public bool Close()
        {
            Logger.Trace("[DatabaseManager:Close]");
            // ResetPool is static, so it closes pooled connections for every database file, not
            // just this one.
            SQLiteAsyncConnection.ResetPool();
            Connection = null;

            return true;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
