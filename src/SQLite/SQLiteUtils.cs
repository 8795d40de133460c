/*
 * Builds the path of a database file in the user's personal folder, and checks for or deletes that
 * file, logging each result. The existence and delete helpers catch every exception and return
 * false, so callers only ever see a boolean.
 */
using System;
using System.IO;

using BririDex.Shared.Core.Diagnostics;

namespace SQLite
{
	public class SQLiteUtils
	{
		/// <summary>
		/// Example: GenerateDatabaseFilename("Notes") gives Notes.db3 in the personal folder, and a
		/// null name gives MyDatabase.db3.
		/// </summary>
		protected const string DEFAULT_NAME = "MyDatabase";
		protected const string DEFAULT_EXTENSION = "db3";

		public SQLiteUtils()
		{
		}


		//-----------------------------------------------------------------------
		// GenerateDatabaseFilename
		//-----------------------------------------------------------------------
		public string GenerateDatabaseFilename(string sAppName)
		{
			if (sAppName == null)
			{
				sAppName = DEFAULT_NAME;
			}

			string sSQLiteFilename = string.Format("{0}.{1}", sAppName, DEFAULT_EXTENSION);
			Logger.Trace("[SQLiteUtils:GenerateDatabaseFilename] sSQLiteFilename=" + sSQLiteFilename);

			string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), sSQLiteFilename);
			Logger.Trace("[SQLiteUtils:GenerateDatabaseFilename] sPath=" + sPath);

			return sPath;
		}

		//-----------------------------------------------------------------------
		// DatabaseExists
		//-----------------------------------------------------------------------
		public bool DatabaseExists(string sDatabaseFilename)
		{
			bool bExists = false;

			try
			{
				// File.Exists already answers false, rather than throwing, for null or invalid
				// paths.
				bExists = File.Exists(sDatabaseFilename);
			}
			catch (Exception)
			{
			}

			Logger.Trace("[SQLiteUtils:DatabaseExists] bExists=" + bExists.ToString());

			return bExists;
		}

		//-----------------------------------------------------------------------
		// DeleteDatabase
		//-----------------------------------------------------------------------
		public bool DeleteDatabase(string sDatabaseFilename)
		{
			bool bDeleted = false;

			try
			{
				// True only when the file was present and the delete did not throw; a missing file
				// returns false, the same as a failure.
				if (DatabaseExists(sDatabaseFilename) == true)
				{
					File.Delete(sDatabaseFilename);

					bDeleted = true;
				}
			}
			catch (Exception)
			{
			}

			Logger.Trace("[SQLiteUtils:DeleteDatabase] bDeleted=" + bDeleted.ToString());

			return bDeleted;
		}
	}
}
