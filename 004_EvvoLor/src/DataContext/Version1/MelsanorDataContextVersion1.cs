using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using EvvoLor.DataModel;
using EvvoLor.Sync;

namespace EvvoLor.DataContext.Version1
{
    /// <summary>
    /// LINQ to SQL implementation of the MelsanorDataObject.
    /// This class acts as the connection to the datbase for the
    /// DataObjects (wrappers around MelsanorObject) and the
    /// MelsanorSyncRecord as a part of the MelsanorDataContext.
    /// </summary>
    internal class MelsanorDataContextVersion1 : MigrateDataContextBase, IMigrationDataContext
    {
        /// <summary>
        /// Table MelsanorDataObjects, to store MELSANOR objects from the backend.
        /// </summary>
        public Table<MelsanorDataObject> DataObjects;

        /// <summary>
        /// Table MelsanorSyncRecords, to keep track of data changes on the backend.
        /// </summary>
        public Table<MelsanorSyncRecord> SyncRecords;

        /// <summary>
        /// A basic constructor for the data context to the SQL CE database.
        /// </summary>
        /// <param name="connectionString">the connection string to use for the connection.</param>
        public MelsanorDataContextVersion1(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// After initialized we need to update if the schema changed.
        /// </summary>
        /// <param name="NextSchemaVersion">the schema version to create</param>
        /// <returns></returns>
        public bool Migrate(int NextSchemaVersion)
        {
            // Opens the old schema through the same connection string as this context, so both
            // contexts look at one database location while the rows are copied.
            EvvoLor.DataContext.Version0.MelsanorDataContextVersion0 migrationFrom = new EvvoLor.DataContext.Version0.MelsanorDataContextVersion0(MelsanorDataContextVersion1.DBConnectionString);
            // With no rows in either old table there is nothing to carry over. The old database is
            // deleted and false is returned so the caller creates a fresh database instead.
            if (!(migrationFrom.DoTablesExistWithData()))
            {
                migrationFrom.DeleteDatabase();
                migrationFrom.Dispose();
                return false; // user doesn't have melsanor subscriptions for this app under current account. create new database
            }
            else
            {
                //make sure unused database is removed
                if (DatabaseExists())
                {
                    // Any database already at this context's location is dropped first so
                    // CreateDatabase starts from an empty file.
                    DeleteDatabase();
                }

                //create the schema
                this.CreateDatabase(NextSchemaVersion);

                //perform migration
                //data table
                IQueryable<EvvoLor.DataContext.Version0.MelsanorDataObject> dataQuery = from EvvoLor.DataContext.Version0.MelsanorDataObject o in migrationFrom.DataObjects select o;
                // Keeps rows that are still live, plus rows marked deleted that were also changed
                // locally, since those changes have not reached the backend yet. Rows that are
                // deleted and not locally modified are dropped.
                var dataObjectQuery = from x in dataQuery
                                  where ((x.deleted == false) || ((x.deleted == true) && (x.locallyModified == true)))
                                  select x;
                // Loads the rows into memory before inserting, so the old context's query is
                // finished before the new context starts tracking inserts.
                var dataObjectOfferQuery = dataObjectQuery.ToList();


                foreach (EvvoLor.DataContext.Version0.MelsanorDataObject o in dataObjectOfferQuery)
                {
                    // The old schema has no creatorId column, so every migrated row gets a null
                    // creator.
                    MelsanorDataObject x = new MelsanorDataObject(o.localId, null, o.type, o.locallyModified, o.id, o.deleted, o.data, o.melsanorObject);
                    DataObjects.InsertOnSubmit(x);
                }

                // Sync table
                IQueryable<MelsanorSyncRecord> syncQuery = from MelsanorSyncRecord o in migrationFrom.SyncRecords select o;
                var syncQueryOffer = syncQuery.ToList();

                foreach (MelsanorSyncRecord o in syncQueryOffer)
                {
                    SyncRecords.InsertOnSubmit(o);
                }

                // One SubmitChanges writes all queued inserts together.
                SubmitChanges();

                // Both contexts are disposed before the files are swapped, so neither one still
                // holds the database open.
                Dispose();
                migrationFrom.Dispose();
                return SwapDatabaseFiles();
            }
        }

        /// <summary>
        /// Returns true when either table has at least one row. For example, 0 data rows and 3 sync
        /// rows still returns true.
        /// </summary>
        public override bool CheckTablesAndData()
        {
            var dataQuery = from MelsanorDataObject o in DataObjects select true;
            var syncQuery = from MelsanorSyncRecord o in SyncRecords select true;
            // if any rows in the tables then we must migrate the schema.
            if (dataQuery.Count() > 0 ||
                syncQuery.Count() > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
      
    }
}
