using System;
using System.Linq;
using System.Collections.Generic;
using EvvoLor.DataModel;
using EvvoLor.Dispatch;


namespace EvvoLor.Backends
{
    /// <summary>
    /// Base class for MELSANOR backends (REST backend and Data backend)
    /// </summary>
    public abstract class MelsanorBackend : MelsanorResponseDispatcher, IMelsanorBackend
    {
        /// <summary>
        /// Register the provided localObject with the backend (CREATE)
        /// </summary>
        /// <typeparam name="T">type of the object to Register</typeparam>
        /// <param name="localObject">object to Register</param>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when Register completes</param>
        public abstract void Register<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse<T>> callback) where T : MelsanorObject, new();

        /// <summary>
        /// Register the provided localObjects with the backend (CREATE)
        /// </summary>
        /// <typeparam name="T">type of the object to Register</typeparam>
        /// <param name="localObject">object to Register</param>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when Register completes</param>
        public abstract void Register<T>(MelsanorRequestHandle melsanorReqHandle, List<T> localObject, Action<MelsanorMultiCreateResponse<T>> callback) where T : MelsanorObject, new();

        /// <summary>
        /// <para>Retrieve all objects of type T.</para> 
        /// </summary>
        /// <typeparam name="T">type of the objects to Retrieve</typeparam>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when RetrieveAll completes</param>
        public abstract void RetrieveAll<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorListResponse<T>> callback, FilterOptions filter) where T : MelsanorObject, new();

        /// <summary>
        /// <para>Retrieve T identified by id.</para> 
        /// </summary>
        /// <typeparam name="T">type of the objects to Retrieve</typeparam>
        /// <param name="id">the id of the object to retrieve</param>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when RetrieveById completes</param>
        public abstract void RetrieveById<T>(MelsanorRequestHandle melsanorReqHandle, string id, Action<MelsanorResponse<T>> callback) where T : MelsanorObject, new();

        /// <summary>
        /// Update the provided localObject with the backend (UPDATE)
        /// </summary>
        /// <typeparam name="T">type of the object to Update</typeparam>
        /// <param name="localObject">object to Update</param>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when Update completes</param>
        public abstract void Update<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse<T>> callback) where T : MelsanorObject, new();

        /// <summary>
        /// Removes the provided object from the backend (DELETE)
        /// </summary>
        /// <typeparam name="T">type of the object to Delete</typeparam>
        /// <param name="localObject">object to Delete</param>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when Delete completes</param>
        public abstract void Delete<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse> callback) where T : MelsanorObject, new();

        /// <summary>
        /// Removes the user's data of type T from the backend (DELETE)
        /// </summary>
        /// <typeparam name="T">type of the object to Delete</typeparam>
        /// <param name="melsanorReqHandle">context under whose permissions to run the transaction</param>
        /// <param name="callback">callback to invoke when DeleteUserData completes</param>
        public abstract void DeleteUserData<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorResponse> callback) where T : MelsanorObject, new();

    }
}
