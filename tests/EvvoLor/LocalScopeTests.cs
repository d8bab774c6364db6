/*
 * Exercises the client's local-scope operations, each test on a fresh database file chosen through
 * Local.NewClient. Each test registers, retrieves, updates or deletes with
 * OperationScope.LocalScope and checks the response handed to the callback. Every assertion reads
 * the response right after the call returns, so the tests rely on local-scope callbacks having run
 * by then. Some checks open a second client on the same file to show that data reached the
 * database file and not only the first client's memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvvoLor;
using EvvoLor.DataModel;
using Xunit;

namespace Tests.Melsanor
{
    public class LocalScopeTests
    {
        /// <summary>
        /// Passed as the scope argument of every call in the class, so none of the calls reaches
        /// the service.
        /// </summary>
        private const OperationScope L = OperationScope.LocalScope;

        /// <summary>
        /// The response is read straight after RetrieveAll returns, so this helper needs the local
        /// scope to answer before the call returns; otherwise response is still null when Status is
        /// read.
        /// </summary>
        private static List<T> All<T>(MelsanorClient client) where T : EvvoLor.DataModel.MelsanorObject, new()
        {
            MelsanorListResponse<T> response = null;
            client.RetrieveAll<T>(r => response = r, L);
            Assert.Equal(MelsanorResponseStatus.Completed, response.Status);
            return response.Data;
        }

        [Fact]
        public void RegisteredObjectIsKeptForANewClient()
        {
            var client = Local.NewClient("register-one.sdf");
            MelsanorResponse<Note> response = null;
            client.Register(new Note { text = "milk" }, r => response = r, L);
            Assert.Equal(MelsanorResponseStatus.Completed, response.Status);
            // A positive localId shows the row got a key. locallyModified stays set because a
            // local-only register has not reached the service.
            Assert.True(response.Data.localId > 0);
            Assert.True(response.Data.locallyModified);

            // Local.Client opens a second client on the file chosen at the top of the test, so
            // finding the note there shows it was written with the same localId and clientId.
            var stored = All<Note>(Local.Client()).Single();
            Assert.Equal(("milk", response.Data.localId, response.Data.clientId), (stored.text, stored.localId, stored.clientId));

            // deleted is set before registering to show that Register stores the flag as given.
            // The row is read from the DataObjects table because, as the delete test shows,
            // RetrieveAll leaves deleted rows out.
            var user = new SocialUser { nameGiven = "Ann", deleted = true };
            client.Register(user, r => { }, L);
            Assert.True(client.melsanorDB.DataObjects.Single(o => o.localId == user.localId).deleted);
        }

        [Fact]
        public void RegisteredListIsRetrievedWhole()
        {
            var client = Local.NewClient("register-list.sdf");
            MelsanorMultiCreateResponse<Note> response = null;
            client.Register(new List<Note> { new Note { text = "a" }, new Note { text = "b" } }, r => response = r, L);
            Assert.Equal(MelsanorResponseStatus.Completed, response.Status);
            // Sorted because the retrieval order is not part of what is checked.
            Assert.Equal(new[] { "a", "b" }, All<Note>(client).Select(n => n.text).OrderBy(t => t));
        }

        [Fact]
        public void RetrieveByIdFindsTheStoredObject()
        {
            var client = Local.NewClient("retrieve-id.sdf");
            client.Register(new Note { id = "n1", text = "one" }, r => { }, L);
            client.Register(new Note { id = "n2", text = "two" }, r => { }, L);
            MelsanorResponse<Note> found = null, missing = null;
            // n3 was never registered, so that call must answer through the callback with Error
            // status and a MelsanorResultNotFoundException instead of throwing.
            client.RetrieveById<Note>("n2", r => found = r, L);
            client.RetrieveById<Note>("n3", r => missing = r, L);
            Assert.Equal("two", found.Data.text);
            Assert.Equal(MelsanorResponseStatus.Error, missing.Status);
            Assert.IsType<MelsanorResultNotFoundException>(missing.ErrorException);
        }

        [Fact]
        public void UpdateChangesTheStoredObject()
        {
            var client = Local.NewClient("update.sdf");
            var note = new Note { text = "old" };
            client.Register(note, r => { }, L);
            // The same instance is changed and updated; it still carries the localId that Register
            // filled in.
            note.text = "new";
            MelsanorResponse<Note> response = null;
            client.Update(note, r => response = r, L);
            Assert.Equal(MelsanorResponseStatus.Completed, response.Status);
            Assert.Equal("new", Local.Client().LocalMelsanorObject<Note>(note.localId).text);
        }

        [Fact]
        public void DeleteIsSoftForSoftDeleteTypesAndHardOtherwise()
        {
            var client = Local.NewClient("delete.sdf");
            var note = new Note { id = "n1", text = "soft" };
            var tag = new Tag { id = "t1", name = "hard" };
            client.Register(note, r => { }, L);
            client.Register(tag, r => { }, L);
            // Note is marked MelsanorSoftDelete(true) and Tag MelsanorSoftDelete(false), and that
            // marking decides the two outcomes checked below.
            MelsanorResponse soft = null, hard = null;
            client.Delete(note, r => soft = r, L);
            client.Delete(tag, r => hard = r, L);

            Assert.Equal((MelsanorResponseStatus.Completed, MelsanorResponseStatus.Completed), (soft.Status, hard.Status));
            // The soft-deleted note drops out of RetrieveAll but its row remains with deleted set.
            // The tag's row is gone, so LocalMelsanorObject returns null.
            Assert.Empty(All<Note>(client));
            Assert.True(client.LocalMelsanorObject<Note>(note.localId).deleted);
            Assert.Null(client.LocalMelsanorObject<Tag>(tag.localId));
        }

        [Fact]
        public void DeleteUserDataRemovesOnlyThatUsersObjectsOfTheType()
        {
            var client = Local.NewClient("delete-user-data.sdf");
            client.Register(new Note { text = "mine" }, r => { }, L);
            client.Register(new Tag { name = "mine too" }, r => { }, L);
            // A second client on the same file under user-2, so the table holds notes of two
            // users.
            var other = Local.Client("user-2");
            other.Register(new Note { text = "theirs" }, r => { }, L);

            client.UserId = "user-1";
            MelsanorResponse response = null;
            // Only user-1's notes may go. user-1's Tag and user-2's note must survive, and
            // switching UserId shows that retrieval is filtered per user.
            client.DeleteUserData<Note>(r => response = r, L);
            Assert.Equal(MelsanorResponseStatus.Completed, response.Status);
            Assert.Empty(All<Note>(client));
            Assert.Single(All<Tag>(client));
            client.UserId = "user-2";
            Assert.Equal("theirs", All<Note>(client).Single().text);
        }

        [Fact]
        public void LocalMelsanorObjectReadsByLocalId()
        {
            var client = Local.NewClient("local-object.sdf");
            var note = new Note { text = "x" };
            client.Register(note, r => { }, L);
            Assert.Equal(note.clientId, client.LocalMelsanorObject<Note>(note.localId).clientId);
            // This fresh file holds a single object, so localId + 1 has no row and the lookup
            // gives null instead of throwing.
            Assert.Null(client.LocalMelsanorObject<Note>(note.localId + 1));
        }

        [Fact]
        public void NullOrEmptyArgumentsAnswerThroughTheCallback()
        {
            var client = Local.NewClient("arguments.sdf");
            var errors = new List<Exception>();
            // The cast picks the single-object overload. The expected list maps each null argument
            // to ArgumentNullException and the empty list and empty id to ArgumentException, each
            // returned as ErrorException rather than thrown.
            client.Register<Note>((Note)null, r => errors.Add(r.ErrorException), L);
            client.Register(new List<Note>(), r => errors.Add(r.ErrorException), L);
            client.RetrieveById<Note>(null, r => errors.Add(r.ErrorException), L);
            client.RetrieveById<Note>("", r => errors.Add(r.ErrorException), L);
            client.Update<Note>(null, r => errors.Add(r.ErrorException), L);
            client.Delete<Note>(null, r => errors.Add(r.ErrorException), L);
            Assert.Equal(new[] { typeof(ArgumentNullException), typeof(ArgumentException), typeof(ArgumentNullException), typeof(ArgumentException), typeof(ArgumentNullException), typeof(ArgumentNullException) },
                errors.Select(e => e.GetType()));
        }

        [Fact]
        public void DefaultEnvironmentHasNoServiceUrl()
        {
            // UseDatabase also runs Local's static constructor. Unlike Local.Client, which passes
            // InternalDevelopmentEnvironment, the parameterless constructor is expected to throw
            // NotImplementedException.
            Local.UseDatabase("default-environment.sdf");
            Assert.Throws<NotImplementedException>(() => new MelsanorClient());
        }
    }
}
