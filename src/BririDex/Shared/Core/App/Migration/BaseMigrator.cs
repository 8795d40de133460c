using System;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Settings;
using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using System.Linq.Expressions;
using System.Linq;

namespace BririDex.Shared.Core.App.Migration
{
	/// <summary>
	/// Base migrator.
	/// </summary>
	public class BaseMigrator
	{
		/// <summary>
		/// The migration storage preference for the app version
		/// </summary>
		public const string PREF_APP_VERSION = "pref_app_version";

		/// <summary>
		/// The build number delimiter
		/// </summary>
		public const char BUILD_DELIMITER = '.';

		/// <summary>
		/// The number of build delimiter characters
		/// </summary>
		public const int BUILD_DELIMITER_OCCURANCE = 3;

		/// <summary>
		/// Gets or sets the app version migrators.
		/// </summary>
		/// <value>The app version migrators.</value>
		protected List<MigrationVersion> AppVersions { get; set; }

		public BaseMigrator()
		{
			this.AppVersions = new List<MigrationVersion> ();
		}

		/// <summary>
		/// Gets the nth index.
		/// </summary>
		/// <returns>The nth index.</returns>
		/// <param name="s">S.</param>
		/// <param name="t">T.</param>
		/// <param name="n">N.</param>
		protected int GetNthIndex(string s, char t, int n)
		{
			int count = 0;
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == t)
				{
					count++;
					if (count == n)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Formatteds the version number.
		/// </summary>
		/// <returns>The version number.</returns>
		/// <param name="sVersionNumber">S version number.</param>
		protected virtual string FormattedVersionNumber(string sVersionNumber)
		{
			string sFormatted = StringUtilities.ForceString (sVersionNumber, "");
			int iNthIndex = GetNthIndex (sFormatted, BUILD_DELIMITER, BUILD_DELIMITER_OCCURANCE);
			if (iNthIndex > 0) {
				sFormatted = sFormatted.Substring(0, iNthIndex);
			}
			Logger.Trace ("[BaseMigrator:FormattedVersionNumber] sFormatted=" + StringUtilities.ForceString(sFormatted));
			return sFormatted;
		}

		/// <summary>
		/// Determines whether this instance is clean install.
		/// </summary>
		/// <returns><c>true</c> if this instance is clean install; otherwise, <c>false</c>.</returns>
		protected virtual bool IsCleanInstall()
		{
			bool bCleanInstall = false;
			SettingsManager oSettingsManager = new SettingsManager ();
			// A missing or empty stored version counts as a clean install.
			bCleanInstall = StringUtilities.ForceString(oSettingsManager.GetString(PREF_APP_VERSION), "").Length == 0;
			Logger.Trace ("[BaseMigrator:IsCleanInstall] bCleanInstall=" + bCleanInstall.ToString());
			return bCleanInstall;
		}

		/// <summary>
		/// Indexes the index of the of matching data version.
		/// </summary>
		/// <returns>The of matching data version.</returns>
		/// <param name="sDataVersion">S data version.</param>
		protected int IndexOfMatchingDataVersion(string sDataVersion)
		{
			int iIndex = -1;

			Logger.Trace ("[BaseMigrator:IndexOfMatchingDataVersion] sDataVersion=" + StringUtilities.ForceString(sDataVersion));

			if (sDataVersion != null && sDataVersion.Length > 0 && this.AppVersions != null) {
				// Matches the whole version or a prefix ending at a build delimiter, so "1.2"
				// matches "1.2.5" but not a stored "1.20.0".
				iIndex = this.AppVersions.FindIndex(oAppVersion=> sDataVersion.Equals(oAppVersion.Version) || sDataVersion.StartsWith(oAppVersion.Version + BUILD_DELIMITER));
				// A version with no entry of its own matches the last entry older than it.
				if (iIndex < 0 && Version.TryParse(sDataVersion, out var oDataVersion)) {
					iIndex = this.AppVersions.FindLastIndex(oAppVersion=> Version.TryParse(oAppVersion.Version, out var oVersion) && oVersion < oDataVersion);
				}
			}
			Logger.Trace ("[BaseMigrator:IndexOfMatchingDataVersion] iIndex=" + iIndex.ToString());

			return iIndex;
		}

		/// <summary>
		/// Migrate the specified sDataVesion.
		/// </summary>
		/// <param name="sDataVesion">S data vesion.</param>
		protected bool Migrate(string sDataVesion)
		{
			bool bSuccess = true;

			var iDataVersion = this.IndexOfMatchingDataVersion (sDataVesion);
			// With no match (a version older than every entry) the index is -1 and becomes 0, so
			// every migration runs from the first entry.
			iDataVersion++; // Must be ONE PAST the current version to run migration

			Logger.Trace ("[BaseMigrator:Migrate] First Migration iDataVersion=" + iDataVersion.ToString());

			if (iDataVersion >= 0 && iDataVersion < this.AppVersions.Count) {
				// Later migrations still run after one fails; the failure is only reported in the
				// result.
				for (int i = iDataVersion; i < this.AppVersions.Count; i++) {
					MigrationVersion oMigrationVersion = this.AppVersions[i];
					Logger.Trace ("[BaseMigrator:Migrate] Migrating to " + oMigrationVersion.ToString());
					if (oMigrationVersion.Migrate != null) {
						Logger.Trace ("[BaseMigrator:Migrate] INVOKE!");
						bool bMigrated = oMigrationVersion.Migrate.Invoke ();
						Logger.Trace ("[BaseMigrator:Migrate] bMigrated=" + bMigrated.ToString());
						// A null Migrate delegate is skipped and counts as success.
						if (!bMigrated) {
							bSuccess = false;
						}
					}
				}
			} else {
				Logger.Trace ("[BaseMigrator:Migrate] No Migration Necessary");
			}

			Logger.Trace ("[BaseMigrator:Migrate] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		/// <summary>
		/// Updates the application.
		/// </summary>
		/// <param name="oAppInfo">O app info.</param>
		public bool UpdateApplication(IPlatformApplicationInfo oAppInfo)
		{
			// With null app info nothing is stored and false is returned.
			bool bSuccess = false;

			Logger.Trace ("[BaseMigrator:UpdateApplication]");

			bool bCleanInstall = this.IsCleanInstall ();

			Logger.Trace ("[BaseMigrator:UpdateApplication] bCleanInstall=" + bCleanInstall.ToString());

			var oSettingsManager	= new SettingsManager ();

			if (oAppInfo != null) {

				string sFormattedVersionNumber = this.FormattedVersionNumber (oAppInfo.AppVersion);

				Logger.Trace ("[BaseMigrator:UpdateApplication] oAppInfo=" + oAppInfo);
				Logger.Trace ("[BaseMigrator:UpdateApplication] sFormattedVersionNumber=" + sFormattedVersionNumber);

				if (bCleanInstall) {
					Logger.Trace ("[BaseMigrator:UpdateApplication] Clean install. No Upgrade Necessary.");
					// A clean install records the current version without running migrations.
					oSettingsManager.Set (PREF_APP_VERSION, sFormattedVersionNumber);
					bSuccess = true;
				} else {

					string sDataVersion = StringUtilities.ForceString (oSettingsManager.GetString (PREF_APP_VERSION), "");
					Logger.Trace ("[BaseMigrator:UpdateApplication] sDataVersion=" + sDataVersion);

					if (!sDataVersion.Equals (sFormattedVersionNumber)) {
						Logger.Trace ("[BaseMigrator:UpdateApplication] VERSION CHANGED. UPGRADE REQUIRED.");
						bSuccess = this.Migrate (sDataVersion);
						// The stored version is only advanced when all migrations succeed, so a
						// failure reruns the same range on the next start.
						if (bSuccess) {
							oSettingsManager.Set (PREF_APP_VERSION, sFormattedVersionNumber);
						}


					} else {
						Logger.Trace ("[BaseMigrator:UpdateApplication] Version Unchanged. No Upgrade Necessary.");
						bSuccess = true;
					}
				}
			}

			Logger.Trace ("[BaseMigrator:UpdateApplication] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

	}
}
