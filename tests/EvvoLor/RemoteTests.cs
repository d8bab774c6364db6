/*
 * Exercises the client's default-scope and RemoteScope operations against the MelsanorServiceHost
 * that Local starts in this process. Each test uses a fresh local file and a random user from
 * NewUser, so data left on the service by other tests or runs cannot change its counts. Remote
 * calls answer asynchronously, so every awaited call goes through Local.Wait. Calls without a
 * scope argument are checked on both the local file and the service. Some default-scope retrievals
 * answer twice; Wait is told so through answers: 2, and only the last answer is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using EvvoLor;
using EvvoLor.Sync;
using Xunit;

namespace Tests.Melsanor
{
    public class RemoteTests
    {
        private const OperationScope Remote = OperationScope.RemoteScope;

        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes.
        /// </summary>
        private static string NewUser() => "user-" + Guid.NewGuid().ToString("N");

        private static List<T> OnServer<T>(MelsanorClient client) where T : EvvoLor.DataModel.MelsanorObject, new()
        {
            // RemoteScope limits the read to what the service holds for this client's user.
            var response = Local.Wait<MelsanorListResponse<T>>(cb => client.RetrieveAll(cb, Remote));
            Assert.Equal(MelsanorResponseStatus.Completed, response.Status);
            return response.Data;
        }

        [Fact]
        public void RegisterStoresLocallyAndRemotely()
        {
            var client = Local.NewClient("remote-register.sdf", NewUser());
            var one = Local.Wait<MelsanorResponse<Note>>(cb => client.Register(new Note { text = "one" }, cb));
            Assert.Equal(MelsanorResponseStatus.Completed, one.Status);
            Assert.NotNull(one.Data.id);
            // After a default-scope register the service has assigned an id, and the local row is
            // no longer flagged locallyModified.
            Assert.False(client.LocalMelsanorObject<Note>(one.Data.localId).locallyModified);

            // 35 notes in one list call. Together with the single note above, the service must
            // hold 36 for this user.
            var many = Enumerable.Range(0, 35).Select(i => new Note { text = "n" + i }).ToList();
            var list = Local.Wait<MelsanorMultiCreateResponse<Note>>(cb => client.Register(many, cb));
            Assert.Equal(MelsanorResponseStatus.Completed, list.Status);
            Assert.Equal(35, list.Data.Count(n => n.id != null && n.localId > 0));
            Assert.Equal(36, OnServer<Note>(client).Count);

            // A RemoteScope register stores nothing locally, so id is set while localId stays 0.
            var remoteOnly = Local.Wait<MelsanorResponse<Note>>(cb => client.Register(new Note { text = "remote" }, cb, Remote));
            Assert.Equal((true, 0), (remoteOnly.Data.id != null, remoteOnly.Data.localId));
        }

        [Fact]
        public void RetrieveAllReadsEveryPageAndStoresThemLocally()
        {
            var client = Local.NewClient("remote-retrieve-all.sdf", NewUser());
            // 60 notes are created only on the service, so the next default RetrieveAll has to
            // fetch all of them. A distinct count of 60 shows none were read twice.
            Local.Wait<MelsanorMultiCreateResponse<Note>>(cb => client.Register(Enumerable.Range(0, 60).Select(i => new Note { text = "n" + i }).ToList(), cb, Remote));

            var all = Local.Wait<MelsanorListResponse<Note>>(cb => client.RetrieveAll(cb), answers: 2);
            Assert.Equal(60, all.Data.Select(n => n.id).Distinct().Count());
            // The default-scope retrieval also wrote all 60 into the local file.
            Assert.Equal(60, Local.Wait<MelsanorListResponse<Note>>(cb => client.RetrieveAll(cb, OperationScope.LocalScope)).Data.Count);

            // The edit sets locallyModified, and the next default RetrieveAll must not overwrite
            // it with the service's copy.
            var mine = client.LocalMelsanorObject<Note>(all.Data[0].localId);
            mine.text = "edited here";
            client.Update(mine, r => { }, OperationScope.LocalScope);
            Local.Wait<MelsanorListResponse<Note>>(cb => client.RetrieveAll(cb), answers: 2);
            var kept = client.LocalMelsanorObject<Note>(mine.localId);
            Assert.Equal(("edited here", true), (kept.text, kept.locallyModified));
        }

        [Fact]
        public void RetrieveByIdFetchesAndStoresTheObject()
        {
            string user = NewUser();
            // A first client on file a registers the note. The second client, on file b with the
            // same user, starts empty, so its RetrieveById must fetch from the service.
            var note = Local.Wait<MelsanorResponse<Note>>(cb => Local.NewClient("remote-by-id-a.sdf", user).Register(new Note { text = "x" }, cb)).Data;

            var client = Local.NewClient("remote-by-id-b.sdf", user);
            var fetched = Local.Wait<MelsanorResponse<Note>>(cb => client.RetrieveById(note.id, cb), answers: 2);
            // Matching clientId shows the value set by the first client travelled through the
            // service.
            Assert.Equal(("x", note.clientId), (fetched.Data.text, fetched.Data.clientId));
            Assert.Equal("x", client.LocalMelsanorObject<Note>(fetched.Data.localId).text);

            var mine = client.LocalMelsanorObject<Note>(fetched.Data.localId);
            mine.text = "edited here";
            client.Update(mine, r => { }, OperationScope.LocalScope);
            var again = Local.Wait<MelsanorResponse<Note>>(cb => client.RetrieveById(note.id, cb), answers: 2);
            var kept = client.LocalMelsanorObject<Note>(mine.localId);
            // Even the answered object carries the local edit, not the service's "x", and the
            // local row stays flagged as modified.
            Assert.Equal(("edited here", "edited here", true), (again.Data.text, kept.text, kept.locallyModified));
        }

        [Fact]
        public void UpdateReachesTheService()
        {
            var client = Local.NewClient("remote-update.sdf", NewUser());
            var note = Local.Wait<MelsanorResponse<Note>>(cb => client.Register(new Note { text = "old" }, cb)).Data;
            note.text = "new";
            var updated = Local.Wait<MelsanorResponse<Note>>(cb => client.Update(note, cb));
            Assert.Equal(MelsanorResponseStatus.Completed, updated.Status);
            Assert.Equal("new", Local.Wait<MelsanorResponse<Note>>(cb => client.RetrieveById<Note>(note.id, cb, Remote)).Data.text);
            // A completed remote update clears locallyModified on the local row.
            Assert.False(client.LocalMelsanorObject<Note>(note.localId).locallyModified);
        }

        [Fact]
        public void DeleteIsSoftOrHardOnTheService()
        {
            var client = Local.NewClient("remote-delete.sdf", NewUser());
            var note = Local.Wait<MelsanorResponse<Note>>(cb => client.Register(new Note { text = "soft" }, cb)).Data;
            var tag = Local.Wait<MelsanorResponse<Tag>>(cb => client.Register(new Tag { name = "hard" }, cb)).Data;

            Assert.Equal(MelsanorResponseStatus.Completed, Local.Wait<MelsanorResponse>(cb => client.Delete(note, cb)).Status);
            Assert.Equal(MelsanorResponseStatus.Completed, Local.Wait<MelsanorResponse>(cb => client.Delete(tag, cb)).Status);

            // The soft-deleted note is hidden from the service's list but still retrievable by id
            // with deleted set. The hard-deleted tag gives 404 and its local row is removed.
            Assert.Empty(OnServer<Note>(client));
            Assert.True(Local.Wait<MelsanorResponse<Note>>(cb => client.RetrieveById<Note>(note.id, cb, Remote)).Data.deleted);
            Assert.Equal(HttpStatusCode.NotFound, Local.Wait<MelsanorResponse<Tag>>(cb => client.RetrieveById<Tag>(tag.id, cb, Remote)).HttpStatusCode);
            Assert.Null(client.LocalMelsanorObject<Tag>(tag.localId));
        }

        [Fact]
        public void DeleteUserDataEmptiesServiceAndLocalStore()
        {
            var client = Local.NewClient("remote-delete-user-data.sdf", NewUser());
            Local.Wait<MelsanorMultiCreateResponse<Note>>(cb => client.Register(new List<Note> { new Note { text = "a" }, new Note { text = "b" } }, cb));
            // A default-scope DeleteUserData must clear the notes both on the service and in the
            // local file.
            Assert.Equal(MelsanorResponseStatus.Completed, Local.Wait<MelsanorResponse>(cb => client.DeleteUserData<Note>(cb)).Status);
            Assert.Empty(OnServer<Note>(client));
            Assert.Empty(Local.Wait<MelsanorListResponse<Note>>(cb => client.RetrieveAll(cb, OperationScope.LocalScope)).Data);
        }

        [Fact]
        public void SynchronizeBringsChangesAndPushesLocalOnes()
        {
            string user = NewUser();
            var first = Local.NewClient("sync-first.sdf", user);
            var notes = Local.Wait<MelsanorMultiCreateResponse<Note>>(cb => first.Register(new List<Note> { new Note { text = "n1" }, new Note { text = "n2" }, new Note { text = "n3" } }, cb)).Data;

            // Same user on a second file, so its first Synchronize must bring all three notes in
            // as new.
            var second = Local.NewClient("sync-second.sdf", user);
            var initial = Local.Wait<MelsanorSynchronizeResponse<Note>>(cb => second.Synchronize<Note>(cb));
            Assert.Equal((MelsanorResponseStatus.Completed, 3, 0, 0), (initial.Status, initial.New.Count, initial.Updated.Count, initial.Deleted.Count));
            // The sync time is stored per type and user; a value above zero shows the first sync
            // recorded one.
            long firstSync = new MelsanorSyncInfo(second.melsanorDB).RetrieveLastSyncTime<Note>(user);
            Assert.True(firstSync > 0);

            // The first client updates n1 and deletes n2 on the service, while the second edits
            // its copy of n3 and registers n4 locally only.
            notes[0].text = "n1 changed";
            Local.Wait<MelsanorResponse<Note>>(cb => first.Update(notes[0], cb));
            Local.Wait<MelsanorResponse>(cb => first.Delete(notes[1], cb));
            var mine = Local.Wait<MelsanorListResponse<Note>>(cb => second.RetrieveAll(cb, OperationScope.LocalScope)).Data.Single(n => n.id == notes[2].id);
            mine.text = "n3 changed here";
            second.Update(mine, r => { }, OperationScope.LocalScope);
            second.Register(new Note { text = "n4" }, r => { }, OperationScope.LocalScope);

            // This sync must report n1 as updated and n2 as deleted, and push n3's edit and n4 to
            // the service. The service then lists n1 changed, n3 changed here and n4, with the
            // soft-deleted n2 hidden. Afterwards no local note may still be flagged modified or
            // lack an id.
            var next = Local.Wait<MelsanorSynchronizeResponse<Note>>(cb => second.Synchronize<Note>(cb));
            Assert.Equal(MelsanorResponseStatus.Completed, next.Status);
            Assert.Equal(new[] { "n1 changed" }, next.Updated.Select(n => n.text));
            Assert.Equal(new[] { notes[1].id }, next.Deleted.Select(n => n.id));
            Assert.Equal(new[] { "n1 changed", "n3 changed here", "n4" }, OnServer<Note>(first).Select(n => n.text).OrderBy(t => t));
            Assert.DoesNotContain(Local.Wait<MelsanorListResponse<Note>>(cb => second.RetrieveAll(cb, OperationScope.LocalScope)).Data, n => n.locallyModified || n.id == null);

            var syncInfo = new MelsanorSyncInfo(second.melsanorDB);
            Assert.True(syncInfo.RetrieveLastSyncTime<Note>(user) >= firstSync);
            // A type never synced, or a user never synced, gives 0.
            Assert.Equal((0L, 0L), (syncInfo.RetrieveLastSyncTime<Tag>(user), syncInfo.RetrieveLastSyncTime<Note>(NewUser())));
        }

        [Fact]
        public void ServerErrorBecomesAnErrorResponse()
        {
            var client = Local.NewClient("remote-error.sdf", NewUser());
            // No note with id "missing" exists, so the service's 404 answer, error code and
            // message must come back as fields of an Error response.
            var response = Local.Wait<MelsanorResponse<Note>>(cb => client.RetrieveById<Note>("missing", cb, Remote));
            Assert.Equal((MelsanorResponseStatus.Error, HttpStatusCode.NotFound, "notFound", "No note with id missing"),
                (response.Status, response.HttpStatusCode, response.ServerErrorCode, response.ServerErrorMessage));
        }

        [Fact]
        public void RegisteredObjectCannotBeRegisteredAndUnregisteredOneCannotBeUpdated()
        {
            var client = Local.NewClient("remote-checks.sdf", NewUser());
            // A note that already has an id cannot be registered, and one without an id cannot be
            // updated. Both are refused with an ArgumentException handed to the callback.
            var again = Local.Wait<MelsanorResponse<Note>>(cb => client.Register(new Note { id = "known" }, cb, Remote));
            var update = Local.Wait<MelsanorResponse<Note>>(cb => client.Update(new Note { text = "no id" }, cb, Remote));
            Assert.Equal((MelsanorResponseStatus.Error, MelsanorResponseStatus.Error), (again.Status, update.Status));
            Assert.IsType<ArgumentException>(again.ErrorException);
            Assert.IsType<ArgumentException>(update.ErrorException);
        }
    }
}
