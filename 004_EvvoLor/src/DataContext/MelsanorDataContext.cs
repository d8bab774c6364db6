using System.Data.Linq;
using EvvoLor.Sync;

namespace EvvoLor.DataContext
{
    /// <summary>
    /// The database at the latest schema version: MELSANOR objects and the sync records.
    /// </summary>
    internal class MelsanorDataContext : MelsanorDataContextBase
    {
        public Table<MelsanorDataObject> DataObjects;
        public Table<MelsanorSyncRecord> SyncRecords;

        public MelsanorDataContext(string connectionString = null)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Creates the database, stamped with the latest version, when it does not exist.
        /// </summary>
        public void Initialize()
        {
            if (!DatabaseExists())
                CreateDatabase();
        }
    }
}
