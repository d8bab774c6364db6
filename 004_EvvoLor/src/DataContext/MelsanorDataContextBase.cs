/*
 * Shared LINQ to SQL base for the local database in isolated storage. It keeps the database file
 * name and connection string as static state, reads and writes the schema version through
 * DatabaseSchemaUpdater, and creates a database stamped with a version. A context built without a
 * connection string uses whatever DBConnectionString holds when it is constructed.
 */
using System.Data.Linq.Mapping;
using System.Data.Linq;
using Ionic.Zlib;
using System.IO.IsolatedStorage;
using System.Linq.Expressions;
using Microsoft.Phone.Data.Linq;

namespace EvvoLor.DataContext
{
    internal abstract class MelsanorDataContextBase : System.Data.Linq.DataContext
    {
        public const string DBDefaultFile = "melsanor.sdf";
        public const string DBTempFile = "melsanorTEMP.sdf";
        public const string DBConnectionStringPrefix = "Data Source=isostore:/";
        public const string DBDefaultConnectionString = DBConnectionStringPrefix+DBDefaultFile; 
        public const string DBTEMPConnectionString = DBConnectionStringPrefix+DBTempFile;

        public static string DBConnectionString
        {
            get { return _DBConnectionString; }
            internal set
            {
                if (_DBConnectionString != value)
                {
                    _DBConnectionString = value;
                }
            }
        }
        private static string _DBConnectionString = DBDefaultConnectionString;

        public static string DBFile
        {
            get { return _DBFile; }
            internal set 
            {
                if (_DBFile != value)
                {
                    _DBFile = value;
                    // Keeps the connection string tied to the file, e.g. DBFile = "x.sdf" gives
                    // "Data Source=isostore:/x.sdf"; setting DBConnectionString directly leaves
                    // DBFile unchanged.
                    DBConnectionString = DBConnectionStringPrefix + value;
                }
            }
        }
        private static string _DBFile = DBDefaultFile;

        public int CurrentSchemaVersion
        {
            get
            {
                DatabaseSchemaUpdater dbUpdater = this.CreateDatabaseSchemaUpdater();
                return dbUpdater.DatabaseSchemaVersion;
            }

            internal set
            {
                // Each get or set builds a fresh updater, so every access queries or writes the
                // database itself.
                DatabaseSchemaUpdater dbUpdater = this.CreateDatabaseSchemaUpdater();
                dbUpdater.DatabaseSchemaVersion = value;
                // Without Execute the new version number is never written to the database.
                dbUpdater.Execute();
            }
        }


        public void CreateDatabase(int version = -1)
        {
            
            base.CreateDatabase();
            // The version is stamped after base.CreateDatabase because the updater needs an
            // existing database; -1 means LatestVersion, which is Version2 unless a test override
            // is set.
            if (version == -1)
                CurrentSchemaVersion = DatabaseVersion.LatestVersion;
            else
                CurrentSchemaVersion = version;
        }


        public MelsanorDataContextBase(string connectionString=null)
            : base(connectionString==null?MelsanorDataContextBase.DBConnectionString:connectionString)
        {
        }

    }
}
