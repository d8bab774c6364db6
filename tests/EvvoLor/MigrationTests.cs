/*
 * Checks how a current client upgrades database files created with older schemas. Each test first
 * calls Local.UseDatabase so that a versioned old data context and the new client share one fresh
 * file through MelsanorDataContextBase.DBConnectionString. The old context writes rows in the old
 * layout. Opening a client is what upgrades the file, and the test then checks that the schema
 * version is 2 and which rows survived.
 */
using System.Linq;
using EvvoLor;
using EvvoLor.DataContext;
using EvvoLor.DataContext.Version0;
using EvvoLor.DataContext.Version1;
using EvvoLor.JsonConverter;
using EvvoLor.Sync;
using Xunit;

namespace Tests.Melsanor
{
    public class MigrationTests
    {
        /// <summary>
        /// Serializes a Note whose id and text are both the given text, so each old row carries
        /// data the current client can read back as a Note.
        /// </summary>
        private static string Data(string text) => MelsanorJsonConverter.Serialize(new Note { id = text, text = text });

        private static MelsanorListResponse<Note> AllNotes(MelsanorClient client)
        {
            MelsanorListResponse<Note> response = null;
            client.RetrieveAll<Note>(r => response = r, OperationScope.LocalScope);
            return response;
        }

        [Fact]
        public void Version0FileIsMigratedKeepingLiveAndLocallyModifiedRows()
        {
            Local.UseDatabase("version0.sdf");
            var old = new MelsanorDataContextVersion0(MelsanorDataContextBase.DBConnectionString);
            // Creates the file at schema version 0 before any rows are inserted.
            old.CreateDatabase(0);
            old.DataObjects.InsertOnSubmit(new EvvoLor.DataContext.Version0.MelsanorDataObject { type = "note", id = "live", data = Data("live") });
            old.DataObjects.InsertOnSubmit(new EvvoLor.DataContext.Version0.MelsanorDataObject { type = "note", id = "gone", deleted = true, data = Data("gone") });
            // "gone" is deleted and not locallyModified, so it is dropped. "pending" is deleted
            // but still locallyModified, so it is kept, as the id check below expects.
            old.DataObjects.InsertOnSubmit(new EvvoLor.DataContext.Version0.MelsanorDataObject { type = "note", id = "pending", deleted = true, locallyModified = true, data = Data("pending") });
            old.SyncRecords.InsertOnSubmit(new MelsanorSyncRecord { creatorId = "user-1", type = "note", lastSyncTime = 42 });
            old.SubmitChanges();

            // A null user, because version-0 rows have no creatorId and the migrated rows are
            // expected to carry null.
            var client = Local.Client(null);
            Assert.Equal(2, new MelsanorDataContext().CurrentSchemaVersion);
            var db = client.melsanorDB;
            Assert.Equal(new[] { "live", "pending" }, db.DataObjects.Select(o => o.id).OrderBy(i => i));
            Assert.Null(db.DataObjects.First().creatorId);
            // The sync record and its lastSyncTime of 42 must come through unchanged.
            Assert.Equal(42, db.SyncRecords.Single().lastSyncTime);
        }

        [Fact]
        public void Version1FileGetsTheClientIdColumn()
        {
            Local.UseDatabase("version1.sdf");
            var old = new MelsanorDataContextVersion1(MelsanorDataContextBase.DBConnectionString);
            old.CreateDatabase(1);
            old.DataObjects.InsertOnSubmit(new EvvoLor.DataContext.Version1.MelsanorDataObject { creatorId = "user-1", type = "note", id = "n1", data = Data("kept") });
            old.SubmitChanges();

            var client = Local.Client();
            Assert.Equal(2, new MelsanorDataContext().CurrentSchemaVersion);
            var note = AllNotes(client).Data.Single();
            Assert.Equal("kept", note.text);
            note.text = "changed";
            // Updating the migrated row shows that the added clientId column is filled and stored.
            // The callback's assertion runs during Update, since the scope is local.
            client.Update(note, r => Assert.Equal(MelsanorResponseStatus.Completed, r.Status), OperationScope.LocalScope);
            Assert.Equal(note.clientId, client.melsanorDB.DataObjects.Single().clientId);
        }

        [Fact]
        public void OldDatabaseWithoutRowsIsReplacedByAFreshOne()
        {
            Local.UseDatabase("version0-empty.sdf");
            // A version-0 file with no rows is expected to be replaced by a fresh file rather than
            // migrated, leaving an empty store that still answers Completed.
            new MelsanorDataContextVersion0(MelsanorDataContextBase.DBConnectionString).CreateDatabase(0);

            var client = Local.Client();
            Assert.Equal(2, new MelsanorDataContext().CurrentSchemaVersion);
            Assert.Equal(MelsanorResponseStatus.Completed, AllNotes(client).Status);
            Assert.Empty(AllNotes(client).Data);
        }
    }
}
