using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using EvvoLor.DataContext.Version1;
using EvvoLor.DataContext.Version2;
using EvvoLor;
using EvvoLor.Sync;
using EvvoLor.Backends;
using Ionic.Zlib;

namespace EvvoLor.DataContext
{
    internal class DatabaseVersion
    {
        private static int _LatestVersion = -1;
        public static int LatestVersion
        {
            get
            {
                // 2 applies unless a test has set a value. Any negative value means no override.
                if (_LatestVersion < 0)
                    return (int)DatabaseVersionEnum.Version2;
                return _LatestVersion;
            }
        }

        /// <summary>
        /// Stores the enum's numeric value as the latest version.
        /// </summary>
        internal static void SetLatestVersionForTest(DatabaseVersionEnum value)
        {
            _LatestVersion = (int)value;
        }
    }

    public class DataMigrationFactory
    {
        public static bool IsMigrationNeeded()
        {
            MelsanorDataContext MasterDataContext = new MelsanorDataContext();
            bool result = false;
            try
            {
                // True only when a database exists and its stamped version is below the latest.
                // Any failure while reading reports no migration.
                result = (MasterDataContext.DatabaseExists() && (MasterDataContext.CurrentSchemaVersion < DatabaseVersion.LatestVersion));
            }
            catch
            {
                result = false;
            }
            MasterDataContext.Dispose();
            return result;
        }

        internal static void StartMigrations()
        {
            // Failures are swallowed, so the caller gets no signal. The database stays at whatever
            // version the last completed step stamped.
            try
            {
                Migrate();
            }
            catch (Exception)
            {
            }

        }

        private static void Migrate()
        {

            // get current version
            MelsanorDataContext MasterDataContext = new MelsanorDataContext();
            int currentDBVersion = MasterDataContext.CurrentSchemaVersion;
            MasterDataContext.Dispose();

            // Upgrades one version per step and then rechecks. For example, a version 1 file is
            // handled by the version 2 context.
            int NextDBVersion = currentDBVersion + 1;

            // migrate the data
            IMigrationDataContext migrateDataContext = InstantiateMigrationDataContext(NextDBVersion, MelsanorDataContext.DBTEMPConnectionString);
            bool result = migrateDataContext.Migrate(NextDBVersion);

            // if result is false; there is no further migration needed.
            // it might also be false because a migration attempt has failed.

            if (result && IsMigrationNeeded())
                Migrate();
        }

        internal static IMigrationDataContext InstantiateMigrationDataContext(int DataContextVersion, string conectionString)
        {
            // The type name is built from the enum member name: a member named Version2 resolves
            // to EvvoLor.DataContext.Version2.MelsanorDataContextVersion2. That type needs a
            // constructor taking one string. A number with no enum member yields no type, and
            // CreateInstance then throws.
            string DataContextVersionText = Enum.GetName(typeof(DatabaseVersionEnum), DataContextVersion);
            Type TheType = Type.GetType("EvvoLor.DataContext."+DataContextVersionText+".MelsanorDataContext"+DataContextVersionText);
            return (IMigrationDataContext) Activator.CreateInstance(TheType, new object[] { conectionString });
            
        }
        
    }

}
