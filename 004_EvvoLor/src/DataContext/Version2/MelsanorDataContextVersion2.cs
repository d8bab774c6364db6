/*
 * Migration step to schema version 2. It opens the current database through the version 1 context.
 * If there is data, it adds the clientId column and stamps the new version in place. If there is
 * none, it deletes the database and returns false. The data object and sync record tables back the
 * data check.
 */
using System;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using EvvoLor;
using EvvoLor.Sync;
using EvvoLor.Backends;
using Ionic.Zlib;
using System.Linq.Expressions;
using EvvoLor.DataContext.Version1;
using Microsoft.Phone.Data.Linq;

namespace EvvoLor.DataContext.Version2
{
    internal class MelsanorDataContextVersion2 : MigrateDataContextBase, IMigrationDataContext
    {
        public Table<MelsanorDataObject> DataObjects;
        public Table<MelsanorSyncRecord> SyncRecords;

        public MelsanorDataContextVersion2(string connectionString)
            : base(connectionString)
        {

        }

        public bool Migrate(int NextSchemaVersion)
        {
            // Opened on the main connection string rather than this context's own one, so the
            // update happens in the main file.
            MelsanorDataContextVersion1 dataContext_v1 = new MelsanorDataContextVersion1(MelsanorDataContextBase.DBConnectionString);
            if (!dataContext_v1.DoTablesExistWithData())
            {
                // nothing to migrate
                dataContext_v1.DeleteDatabase();
                dataContext_v1.Dispose();
                // False tells the caller there is nothing further to migrate.
                return false;
            }

            DatabaseSchemaUpdater dbUpdater = dataContext_v1.CreateDatabaseSchemaUpdater();
            // The column definition is taken from MelsanorDataObject's mapping.
            dbUpdater.AddColumn<MelsanorDataObject>("clientId");
            dbUpdater.DatabaseSchemaVersion = NextSchemaVersion;
            dbUpdater.Execute();

            base.Dispose();

            dataContext_v1.Dispose();
            
            return true;
        }



        public override bool CheckTablesAndData()
        {
            var r =
                from o in DataObjects
                select true;

            var r3 =
                from o in SyncRecords
                select true;

            // True when either table has a row, e.g. zero data objects and one sync record gives
            // true.
            return  ((r.Count() > 0) || (r3.Count() > 0));
          
        }

    }
}
