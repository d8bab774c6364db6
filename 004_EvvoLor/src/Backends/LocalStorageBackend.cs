/*
 * Stores MELSANOR objects as rows of the local database, each row holding the object's JSON plus
 * columns for type, creator, local id, server id, client id and the locally modified and deleted
 * flags. Each public operation that answers through a callback builds a response, does its work
 * through Run under one lock shared by all instances, and hands the response to DispatchResponse
 * before returning. Rows loads the current UserId's rows of one type, Find and the lookups filter
 * that loaded list in memory, and ToObject turns a row back into an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvvoLor.DataContext;
using EvvoLor.DataModel;
using EvvoLor.JsonConverter;

namespace EvvoLor.Backends
{
    /// <summary>
    /// The Data backend: keeps MELSANOR objects of the current UserId in the local database. Every
    /// callback is answered before the call returns.
    /// </summary>
    public class LocalStorageBackend : MelsanorBackend
    {
        /// <summary>
        /// The user whose rows are read and written, shared by every local storage.
        /// </summary>
        public static string UserId { get; set; }

        /// <summary>
        /// Static, so every instance and every database context waits on the same lock; Count and
        /// the LocalMelsanorObject lookups take it too.
        /// </summary>
        private static readonly object sync = new object();
        private readonly MelsanorDataContext melsanorDB;

        internal LocalStorageBackend(MelsanorDataContext melsanorDB)
        {
            this.melsanorDB = melsanorDB;
        }

        /// <summary>
        /// Inserts the object, which gets its localId from the inserted row, and answers with that
        /// same instance.
        /// </summary>
        public override void Register<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse<T>> callback)
        {
            var response = new MelsanorResponse<T>();
            Run(response, () =>
            {
                Insert(new List<T> { localObject });
                response.Data = localObject;
            }, () => DispatchResponse(response, callback));
        }

        /// <summary>
        /// All objects are inserted with one SubmitChanges; if it throws, no object gets a localId
        /// and nothing is added to Data.
        /// </summary>
        public override void Register<T>(MelsanorRequestHandle melsanorReqHandle, List<T> localObjects, Action<MelsanorMultiCreateResponse<T>> callback)
        {
            var response = new MelsanorMultiCreateResponse<T>();
            Run(response, () =>
            {
                Insert(localObjects);
                response.Data.AddRange(localObjects);
            }, () => DispatchResponse(response, callback));
        }

        public override void RetrieveAll<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorListResponse<T>> callback, FilterOptions filter)
        {
            Retrieve(callback, () => Rows<T>(filter));
        }

        /// <summary>
        /// Lists the rows whose locallyModified flag is set, rows marked deleted included,
        /// filtering the loaded list in memory.
        /// </summary>
        public void RetrieveLocallyModified<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorListResponse<T>> callback) where T : MelsanorObject, new()
        {
            Retrieve(callback, () => Rows<T>(FilterOptions.None).Where(o => o.locallyModified));
        }

        public override void RetrieveById<T>(MelsanorRequestHandle melsanorReqHandle, string id, Action<MelsanorResponse<T>> callback)
        {
            var response = new MelsanorResponse<T>();
            Run(response, () =>
            {
                // Rows marked deleted are searched too; a null id matches no row, so it ends in
                // MelsanorResultNotFoundException, which Run stores in the response instead of
                // throwing.
                MelsanorDataObject row = Rows<T>(FilterOptions.None).FirstOrDefault(o => id != null && o.id == id);
                if (row == null)
                    throw new MelsanorResultNotFoundException(string.Format("No local {0} with id {1}", typeof(T).Name, id));
                response.Data = ToObject<T>(row);
            }, () => DispatchResponse(response, callback));
        }

        public void Update<T>(MelsanorRequestHandle melsanorReqHandle, T localObject) where T : MelsanorObject, new()
        {
            Update(melsanorReqHandle, localObject, null);
        }

        public override void Update<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse<T>> callback)
        {
            var response = new MelsanorResponse<T>();
            Run(response, () =>
            {
                // Find throws when the object has no row, so an update never inserts; the
                // exception goes into the response.
                MelsanorDataObject row = Find<T>(localObject);
                row.locallyModified = localObject.locallyModified;
                row.id = localObject.id;
                row.clientId = localObject.clientId;
                row.deleted = localObject.deleted;
                // The JSON holds only DataMember members, so the flags and ids are kept in their
                // own columns, which Rows, Find and ToObject read.
                row.data = MelsanorJsonConverter.Serialize(localObject);
                row.melsanorObject = localObject;
                melsanorDB.SubmitChanges();
                response.Data = localObject;
            }, () => DispatchResponse(response, callback));
        }

        public override void Delete<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse> callback)
        {
            var response = new MelsanorResponse();
            Run(response, () =>
            {
                // Removes the row outright; the object's deleted flag is not looked at.
                melsanorDB.DataObjects.DeleteOnSubmit(Find<T>(localObject));
                melsanorDB.SubmitChanges();
            }, () => DispatchResponse(response, callback));
        }

        public void DeleteUserData<T>(MelsanorRequestHandle melsanorReqHandle) where T : MelsanorObject, new()
        {
            DeleteUserData<T>(melsanorReqHandle, null);
        }

        public override void DeleteUserData<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorResponse> callback)
        {
            var response = new MelsanorResponse();
            Run(response, () =>
            {
                // FilterOptions.None keeps rows marked deleted, so every row of this type for the
                // current UserId is removed, all in one SubmitChanges.
                foreach (MelsanorDataObject row in Rows<T>(FilterOptions.None))
                    melsanorDB.DataObjects.DeleteOnSubmit(row);
                melsanorDB.SubmitChanges();
            }, () => DispatchResponse(response, callback));
        }

        public int Count<T>(FilterOptions filter) where T : MelsanorObject, new()
        {
            // With FilterOptions.Deleted set, rows marked deleted are left out of the count.
            lock (sync)
                return Rows<T>(filter).Count();
        }

        /// <summary>
        /// The object stored under this local id, or null.
        /// </summary>
        public T LocalMelsanorObject<T>(int localId) where T : MelsanorObject, new()
        {
            lock (sync)
                return ToObject<T>(Rows<T>(FilterOptions.None).FirstOrDefault(o => o.localId == localId));
        }

        /// <summary>
        /// The object stored under this client id, or null.
        /// </summary>
        public T LocalMelsanorObject<T>(string clientId) where T : MelsanorObject, new()
        {
            // A null clientId matches nothing and gives null.
            lock (sync)
                return ToObject<T>(Rows<T>(FilterOptions.None).FirstOrDefault(o => clientId != null && o.clientId == clientId));
        }

        private void Retrieve<T>(Action<MelsanorListResponse<T>> callback, Func<IEnumerable<MelsanorDataObject>> rows) where T : MelsanorObject, new()
        {
            var response = new MelsanorListResponse<T>();
            // The row query runs inside Run, so an exception from the database lands in the
            // response.
            Run(response, () =>
            {
                response.Data = rows().Select(ToObject<T>).ToList();
                // No paging: Count and Total both equal the number of rows returned, e.g. 35 rows
                // give Count 35 and Total 35.
                response.Count = response.Total = response.Data.Count;
            }, () => DispatchResponse(response, callback));
        }

        /// <summary>
        /// Does the work under the storage lock: the response is Completed, or carries the exception the
        /// work threw; then it is dispatched.
        /// </summary>
        private static void Run(MelsanorResponse response, Action work, Action dispatch)
        {
            // dispatch runs inside the lock after both the success and the failure path; a
            // callback that calls back into this backend on the same thread re-enters the lock,
            // while other threads wait until it returns.
            lock (sync)
            {
                try
                {
                    work();
                    response.Status = MelsanorResponseStatus.Completed;
                }
                catch (Exception e)
                {
                    response.ErrorException = e;
                }
                dispatch();
            }
        }

        private void Insert<T>(List<T> localObjects) where T : MelsanorObject
        {
            // Every row starts with localId 0 and the current UserId as creator; the type column
            // holds the MELSANOR type name, not the CLR type name.
            var rows = localObjects.Select(o => new MelsanorDataObject(0, UserId, MelsanorObject.MelsanorTypeName(typeof(T)), o.locallyModified, o.id, o.deleted, MelsanorJsonConverter.Serialize(o), o) { clientId = o.clientId }).ToList();
            foreach (MelsanorDataObject row in rows)
                melsanorDB.DataObjects.InsertOnSubmit(row);
            melsanorDB.SubmitChanges();
            // rows was built from localObjects in order, so index i pairs each object with its
            // row; localId is read after SubmitChanges, e.g. two rows that came back with 7 and 8
            // pass 7 and 8 to the two objects.
            for (int i = 0; i < rows.Count; i++)
                localObjects[i].localId = rows[i].localId;
        }

        private IEnumerable<MelsanorDataObject> Rows<T>(FilterOptions filter) where T : MelsanorObject
        {
            string type = MelsanorObject.MelsanorTypeName(typeof(T));
            // Deleted is a leave-out flag: with None, withDeleted is true and deleted rows come
            // back; with Deleted set, only rows not marked deleted pass.
            bool withDeleted = (filter & FilterOptions.Deleted) == 0;
            // ToList runs the query against the database once, so the later FirstOrDefault and
            // Where calls filter in memory.
            return melsanorDB.DataObjects.Where(o => o.type == type && o.creatorId == UserId && (withDeleted || !o.deleted)).ToList();
        }

        private MelsanorDataObject Find<T>(T localObject) where T : MelsanorObject
        {
            // A positive localId decides alone; only an object with localId 0 or less is matched
            // by its server id, e.g. localId 0 with id "a1" finds the row whose id is "a1", and a
            // null id finds nothing.
            MelsanorDataObject row = Rows<T>(FilterOptions.None).FirstOrDefault(o => localObject.localId > 0 ? o.localId == localObject.localId : (localObject.id != null && o.id == localObject.id));
            if (row == null)
                throw new MelsanorResultNotFoundException(string.Format("No local {0} with local id {1}", typeof(T).Name, localObject.localId));
            return row;
        }

        private static T ToObject<T>(MelsanorDataObject row) where T : MelsanorObject
        {
            // A missing row gives null, which the LocalMelsanorObject lookups return as is.
            if (row == null)
                return null;
            T melsanorObject = MelsanorJsonConverter.Deserialize<T>(row.data);
            // The columns overwrite what the JSON held, so localId and the two flags come from the
            // row even when they are not DataMember members.
            melsanorObject.localId = row.localId;
            melsanorObject.locallyModified = row.locallyModified;
            melsanorObject.deleted = row.deleted;
            return melsanorObject;
        }
    }
}
