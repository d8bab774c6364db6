/*
 * Abstract base for the contexts used in schema migrations. It adds a swap that moves the
 * temporary database file into the main file's place, and a guarded check for whether a subclass's
 * tables hold data.
 */
using System.Data.Linq.Mapping;
using System.Data.Linq;
using EvvoLor;
using EvvoLor.Sync;
using EvvoLor.Backends;
using Ionic.Zlib;
using System.IO.IsolatedStorage;
using System.Linq.Expressions;

namespace EvvoLor.DataContext
{
    internal abstract class MigrateDataContextBase : MelsanorDataContextBase
    {
        public MigrateDataContextBase(string connectionString)
            : base(connectionString)
        {
        }
        public bool SwapDatabaseFiles()
        {
            using (var driveroot = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!driveroot.FileExists(DBFile))
                    return false;
                if (!driveroot.FileExists(DBTempFile))
                    return false;
                    
                // The swap only happens when both files exist; otherwise it returns false and
                // changes nothing. The main file is deleted first so the temporary file can take
                // its name.
                driveroot.DeleteFile(DBFile);
                driveroot.MoveFile(DBTempFile, DBFile);
                return true;
            }
        }

        public bool DoTablesExistWithData()
        {
            try
            {
                // Any exception from the subclass check, for instance when its tables are absent,
                // becomes false.
                return CheckTablesAndData();
            }
            catch
            {
                return false;
            }
        }

        public abstract bool CheckTablesAndData();


    }
}
