using System;

namespace BririDex.Shared.Core.App.Migration
{
	/// <summary>
	/// Migration version.
	/// </summary>
	public class MigrationVersion
	{
		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>The version.</value>
		public string Version { get; protected set; }

		/// <summary>
		/// Gets the migrate method.
		/// </summary>
		/// <value>The migrate.</value>
		public Func<bool> Migrate { get; protected set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BririDex.Shared.Core.App.Migration.MigrationVersion"/> class.
		/// </summary>
		/// <param name="sVersion">S version.</param>
		/// <param name="oMigrate">O migrate.</param>
		public MigrationVersion(string sVersion, Func<bool> oMigrate)
		{
			// Version is matched as a prefix of the stored data version, so it should use the same
			// dotted form that FormattedVersionNumber produces.
			this.Version = sVersion;
			this.Migrate = oMigrate;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="BririDex.Shared.Core.App.Migration.MigrationVersion"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="BririDex.Shared.Core.App.Migration.MigrationVersion"/>.</returns>
		public override string ToString()
		{
			return string.Format("[MigrationVersion: Version={0}]", this.Version);
		}
	}
}
