using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using EvvoLor.Backends;
using EvvoLor.DataContext;
using EvvoLor.DataModel;
using EvvoLor.Dispatch;
using EvvoLor.Sync;

namespace EvvoLor
{
	/// <summary>
	/// Keeps objects in a local database and a remote web service in sync. Every public operation
	/// returns a fresh request handle and reports through its callback rather than by return value.
	/// </summary>
	public class MelsanorClient : MelsanorResponseDispatcher, INotifyPropertyChanged
	{
        internal MelsanorDataContext melsanorDB;
        private LocalStorageBackend cache;
        private MelsanorWebServiceBackend melsanor;
        private MelsanorSyncInfo melsanorSyncInfo;

        /// <summary>
        /// Timeout to wait for a web service call before failing it.
        /// The timeout must be in seconds.
        /// </summary>
        public int Timeout 
        { 
            get { return _timeout; }
            set { 
                if (_timeout != value) {
                    _timeout = value; 
                    if (melsanor != null) melsanor.Timeout = value;
                }
            }
        }
        private int _timeout = 30;

        public MelsanorClient(MelsanorEnvironment environment = MelsanorEnvironment.InternalTestingEnvironment)
        {
            // Migrations run before the data context is created, so the context opens a database
            // that is already migrated.
            if (DataMigrationFactory.IsMigrationNeeded()) {
                DataMigrationFactory.StartMigrations();
            }

            melsanorDB = new MelsanorDataContext(MelsanorDataContextBase.DBConnectionString);
            melsanorDB.Initialize();
            // The backend is created with the current Timeout, which is 30 seconds unless it was
            // changed. Later changes reach it through the Timeout setter.
            melsanor = new MelsanorWebServiceBackend(environment) { Timeout = Timeout };
            cache = new LocalStorageBackend(melsanorDB);
            melsanorSyncInfo = new MelsanorSyncInfo(melsanorDB);
        }

        #region Synchronize
        public MelsanorRequestHandle Synchronize<T>(Action<MelsanorSynchronizeResponse<T>> callback) where T : MelsanorObject, new() {
            MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
            // The last sync time is stored per user, so synchronizing without a UserId is reported
            // through the callback as an error.
            if (string.IsNullOrEmpty(UserId)) {
                DispatchResponse<T>(new MelsanorSynchronizeResponse<T> {ErrorException = new InvalidOperationException("UserId not specified before synchronizing")}, callback);
                return melsanorReqHandle;
            }

            // Retrieve the latest sync time from the melsanorSyncInfo using 0 as default
            long lastSyncTime = melsanorSyncInfo.RetrieveLastSyncTime<T>(UserId);
            // Retrieve the information about the cache being empty or not
            bool cacheIsEmpty = cache.Count<T>(FilterOptions.None) == 0;

				// Build the filter that is suitable for the current Cache (locally empty or not)
            	FilterOptions filter = (cacheIsEmpty ? FilterOptions.IncludeAllInSyncScope : FilterOptions.None);

            	PendingRequests++;
            	
            	// Retrieve all new objects
            	melsanor.RetrieveAllSince<T>(melsanorReqHandle, retrieveResponse => {
            	    PendingRequests--;
            	    MelsanorSynchronizeResponse<T> response = new MelsanorSynchronizeResponse<T>(retrieveResponse);
            	
            	    if (retrieveResponse.Status != MelsanorResponseStatus.Completed) {
            	        // Failed to retrieve objects
            	        DispatchResponse<T>(response, callback, string.Format("Failed to synchronize {0}: {1}, ", typeof(T).Name, response.HttpStatusDescription));
            	        return;
            	    }
            	     
            	    List<T> newObjects = new List<T>();
            	    if (cacheIsEmpty) {
            	        newObjects = retrieveResponse.Data;
            	    } else {
            	        // If cache is not empty we need to update objects already known
            	        foreach (T remoteObject in retrieveResponse.Data) {
            	            // Retrieve the object from local storage
            	            cache.RetrieveById<T>(melsanorReqHandle, remoteObject.id, cacheResponse => {
            	                T localObject = cacheResponse.Data;
            	                if (localObject == null) { 
            	                    var objLocalId = remoteObject.clientId;
            	                    var tempObj = cache.LocalMelsanorObject<T>(objLocalId);
            	                    // A remote object that is already deleted and has no local
            	                    // copy is skipped rather than stored.
            	                    if (tempObj == null && remoteObject.deleted == false) { // no objects with that id or clid
            	                        newObjects.Add(remoteObject);
            	                    } else if (tempObj != null) {  // We have a local object with the same CLID
            	                        SyncLocalObjectFromRemoteObject(tempObj, remoteObject);
            	                        cache.Update<T>(melsanorReqHandle, tempObj);
            	                        response.Updated.Add(tempObj);
            	                    }
            	
            	                } else {
            	                    // This is a newly fetched object with a known id but local id is not set
            	                    // Either deleted or updated
            	                    if (remoteObject.deleted) {
            	                        SyncLocalObjectFromRemoteObject(localObject, remoteObject);
            	                        cache.Update<T>(melsanorReqHandle, localObject);
            	                        response.Deleted.Add(localObject);
            	                    } else if (!localObject.locallyModified) { 
            	                        // Locally modified objects are treated outside this
            	                        SyncLocalObjectFromRemoteObject(localObject, remoteObject);
            	                        cache.Update<T>(melsanorReqHandle, localObject);
            	                        response.Updated.Add(localObject);
            	                    }
            	                }
            	            });
            	        }
            	    }

					// Register the newly fetched objects
					bool stored = false;
					cache.Register<T>(melsanorReqHandle, newObjects, registerResponse => {
						if (registerResponse.Status == MelsanorResponseStatus.Completed) {
							response.New.AddRange(registerResponse.Data);
							stored = true;
						}
						else {
							DispatchResponse<T>(new MelsanorSynchronizeResponse<T>(registerResponse), callback, string.Format("Failed to synchronize local {0}", typeof(T).Name));
						}
					});
					// A failed store keeps the last sync time, so the next sync fetches those objects again.
					if (!stored) return;

            	    // Uses the server's timestamp from this response, not the device clock, so the
            	    // next sync asks for changes after this one.
            	    UpdateLastSyncTime<T>(retrieveResponse.Timestamp);
            	
            	    // Retrieve the locally modified objects
            	    cache.RetrieveLocallyModified<T>(melsanorReqHandle, locallyModifiedResponse => {
            	        if (locallyModifiedResponse.Status != MelsanorResponseStatus.Completed) {
            	            MelsanorSynchronizeResponse<T> syncLocalModifiedResponse = new MelsanorSynchronizeResponse<T>(locallyModifiedResponse);
            	            DispatchResponse<T>(syncLocalModifiedResponse, callback, string.Format("Failed to synchronize local {0}", typeof(T).Name));
            	            return;
            	        }
            	
            	        // Send new locally modified objects
            	        List<T> locallyModified = locallyModifiedResponse.Data;
						List<T> locallyModifiedObjectsToUpdate = locallyModified.Where(lmo => lmo.id != null).ToList();
            	        List<T> locallyModifiedObjectsToRegister = locallyModified.Where(lmo => lmo.id == null).ToList();
            	        // Each update is its own request, but all registrations go in one batch
            	        // request. For example, 3 objects with an id and 2 without give 3 + 1 = 4
            	        // callbacks to wait for.
            	        int reqCount = locallyModifiedObjectsToUpdate.Count() + (locallyModifiedObjectsToRegister.Count() > 0 ? 1 : 0);

            	        // If no locally modified objects then finish
            	        if (reqCount == 0) DispatchResponse<T>(response, callback);

            	        Action<MelsanorResponse<T>> updateCallback = rs => {
            	            // Decremented on failure as well, so the response is still dispatched
            	            // once every request has answered.
            	            reqCount--;
            	            if (rs.Status == MelsanorResponseStatus.Completed) {
            	                T tempObj = rs.Data;
            	                // Only successful pushes lose the flag. Failed ones stay locally
            	                // modified and are sent again on the next sync.
            	                tempObj.locallyModified = false;
            	                cache.Update<T>(melsanorReqHandle, rs.Data);
            	            }
						  	// If finished take back the request handle object
            	          	if (reqCount == 0) DispatchResponse<T>(response, callback);
        	            };
            	        
            	        Action<MelsanorMultiCreateResponse<T>> registerCallback = rm => {
            	            reqCount--;
            	            if (rm.Status == MelsanorResponseStatus.Completed) {
            	                foreach(T tempObj in rm.Data) {
            	                    tempObj.locallyModified = false;
            	                    cache.Update<T>(melsanorReqHandle, tempObj);
            	                }
            	            }
						  	// If finished take back the request handle object
            	          	if (reqCount == 0) DispatchResponse<T>(response, callback);
            	        };

            	        foreach (T value in locallyModifiedObjectsToUpdate) {
                            // RemoteScope skips the local branch of Update, so the object is not
                            // re-flagged as modified while it is being pushed.
                            Update(value, updateCallback, OperationScope.RemoteScope);
                        }
                        if (locallyModifiedObjectsToRegister.Count() > 0) {
                            // Remote-only register returns the local instances filled with server
                            // data. The callback then stores them and clears their flag.
                            Register(locallyModifiedObjectsToRegister, registerCallback, OperationScope.RemoteScope);
                        }
            	    });
            	}, filter, lastSyncTime);

			return melsanorReqHandle;
		}

        private void UpdateLastSyncTime<T>(long lastSyncTime) where T : MelsanorObject, new() {
            // A timestamp of 0 or less is not stored, so the previous sync time is kept.
            if (lastSyncTime > 0) {
                melsanorSyncInfo.UpdateLastSyncTime<T>(UserId, lastSyncTime);
            }
            var typeName = MelsanorObject.MelsanorTypeName(typeof(T));
            // For favoritePlace the sync time is also sent to the server as a FavoritesUser keyed
            // by UserId. An update is tried first, and if it fails the record is registered.
            if (typeName == "favoritePlace") {
                var favUser = new FavoritesUser();
                favUser.lastSyncTime = lastSyncTime;
                favUser.id = UserId;
                Update(favUser, (MelsanorResponse<FavoritesUser> updResponse) =>
                {
                    if (updResponse.Status != MelsanorResponseStatus.Completed)
                    {
                        Register(favUser, (MelsanorResponse<FavoritesUser> regResponse) =>
                        {
                           // nothing to do           
                        }, OperationScope.RemoteScope);
                    }
                }, OperationScope.RemoteScope);
           
            }
   
        }

	    #endregion  

		#region Create           
 		public MelsanorRequestHandle Register<T>(List<T> localObjects, Action<MelsanorMultiCreateResponse<T>> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();

            // A null list reports ArgumentNullException and an empty list reports
            // ArgumentException. Both go through the callback; neither is thrown.
            if (localObjects == null || localObjects.Count == 0) {
                MelsanorMultiCreateResponse<T> errorResponse = new MelsanorMultiCreateResponse<T>();
                if (localObjects == null) {
                    errorResponse.ErrorException = new ArgumentNullException();
                } 
                else if (localObjects.Count == 0) {
                    errorResponse.ErrorException = new ArgumentException();
                }

                DispatchResponse<T>(errorResponse, callback);
                return melsanorReqHandle;
            }

            #region Local
			// Find out whether we need to store the object locally
            if (!scope.IsRemoteOperation()) {  // Only local

                // just store the object in cache
                foreach (T value in localObjects)
                    value.locallyModified = true;
                cache.Register(melsanorReqHandle, localObjects, callback);
            }
            else if (scope.IsLocalOperation()) {  // both local and remote

                foreach (T value in localObjects)
                    value.locallyModified = true;

                // store it locally and modify scope
                MelsanorMultiCreateResponse<T> registerResponse = null;
                // Relies on the local backend invoking the callback before Register returns, since
                // registerResponse is read on the next lines.
                cache.Register(melsanorReqHandle, localObjects, localResponse => registerResponse = localResponse);

                // if we cannot save it locally then exit
                if (registerResponse.Status != MelsanorResponseStatus.Completed) 
                {
                    DispatchResponse(registerResponse, callback);
                    return melsanorReqHandle;
                }
            }
            #endregion
            
			#region Remote
			// Find out whether we need to store the object remotely
			if (scope.IsRemoteOperation()) {

                PendingRequests++;
                melsanor.Register(melsanorReqHandle, localObjects, response =>
                {
                    PendingRequests--;
                    if (response.Status != MelsanorResponseStatus.Completed)
                    {
                        DispatchResponse<T>(response, callback, string.Format("Failed to register {0} object: {1}", typeof(T), response.HttpStatusDescription));
                        return;
                    }

                    List<T> remoteObjects = response.Data;
					List<T> resultingObjects = new List<T>();
                    foreach (T remoteObject in remoteObjects)
                    {
						// Find the corresponding local object
						T localObject = localObjects.Where(o => o.clientId == remoteObject.clientId).First();

						// reset the instanceId (it should not be put in the db)
                        remoteObject.instanceId = null;
                        
                        // and sync some of the remaining properties
                        if (scope.IsLocalOperation()) {
                            // The server's values, including the new id, overwrite the local
                            // object, except localId and locallyModified.
                            SyncLocalObjectFromRemoteObject(localObject, remoteObject);
                            localObject.locallyModified = false;
                            cache.Update(melsanorReqHandle, localObject, updateResponse => {
						        if (updateResponse.Status != MelsanorResponseStatus.Completed) {
						       		// The caller is answered once, after the loop, with this error.
						       		response.Status = MelsanorResponseStatus.Error;
						       		response.ErrorMessage = string.Format("Failed to register {0} object: {1}", typeof(T), response.HttpStatusDescription);
						       	}
						   	});
                        }
                        else {
                            SyncLocalObjectFromRemoteObject(localObject, remoteObject);
						}
						resultingObjects.Add(localObject);
                    }
                    // The caller receives the instances it passed in, now carrying server data,
                    // rather than new objects.
                    response.Data = resultingObjects;
                    DispatchResponse(response, callback);
                });
            }
            #endregion
            
            return melsanorReqHandle;
		}
        #endregion

		#region Create Shortcut
		public MelsanorRequestHandle Register<T>(T localObject, Action<MelsanorResponse<T>> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
			
			if (localObject == null) {
				DispatchResponse<T>(new MelsanorResponse<T> {ErrorException = new ArgumentNullException()}, callback);
				return melsanorReqHandle;
			}
			
			#region Local
			// Find out whether we need to store the object locally
			if (!scope.IsRemoteOperation()) {  // Only local

				// just store the object in cache
				localObject.locallyModified = true;
				cache.Register(melsanorReqHandle, localObject, callback);
			}
			else if (scope.IsLocalOperation()) {  // both local and remote

				localObject.locallyModified = true;
				// store it locally and modify scope
                MelsanorResponse<T> registerResponse = null;
                // Same as the list overload: registerResponse must be set synchronously before its
                // status is checked.
                cache.Register(melsanorReqHandle, localObject, localResponse => registerResponse = localResponse);

				// if we cannot save it locally then exit
				if (registerResponse.Status != MelsanorResponseStatus.Completed) {
					DispatchResponse(registerResponse, callback);
					return melsanorReqHandle;
				}
			}
            #endregion
            
			// Find out whether we need to store the object remotely
			if (scope.IsRemoteOperation()) {

			    PendingRequests++;
			    melsanor.Register(melsanorReqHandle, localObject, response => {
			        PendingRequests--;
			        if (response.Status != MelsanorResponseStatus.Completed) {
			            DispatchResponse<T>(response, callback, string.Format("Failed to register {0} object: {1}",
			                                                                  localObject.MelsanorTypeName(), response.HttpStatusDescription));
			            return;
			        }

			        T remoteObject = response.Data;

			        // and sync some of the remaining properties
			        if (scope.IsLocalOperation()) {
			            SyncLocalObjectFromRemoteObject(localObject, remoteObject);
			            localObject.locallyModified = false;
			            // With a local scope the caller is answered by the cache update, so the
			            // stored row and the callback data agree.
			            cache.Update(melsanorReqHandle, localObject, callback);
			            return;
			        }
			        else {
			            SyncLocalObjectFromRemoteObject(localObject, remoteObject);
			            response.Data = localObject;
			            DispatchResponse(response, callback);
			            return;
			        }
			    });
			}

			return melsanorReqHandle;
        }
        #endregion

        #region Read
		public MelsanorRequestHandle RetrieveAll<T>(Action<MelsanorListResponse<T>> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
			
			#region Read All JSON callback
			// This is a bit over the top, as it creates a new delegate for each read all, but it allows to reuse the same
			// logic from the read all delegate on the read all user delegate
			Action<MelsanorListResponse<T>> readAllJson = response => {
				PendingRequests--;
                if (response.Status != MelsanorResponseStatus.Completed) {
					DispatchResponse<T>(response, callback, string.Format("Failed to retrieve {0}: {1}, ", typeof(T).Name, response.HttpStatusDescription));
                    return;
                }

				// Sync if that is the scope, since we don't need to check for anything else in the application, we can
				// return the data without checking the sync status.
				if (scope.IsLocalOperation()) {
				    List<T> localObjects = new List<T>();

				    // Each remote object is merged into the cache. Unknown ones are registered,
				    // and ones matched by id or clientId are overwritten with server values, unless
				    // the cached one has local changes still to push.
				    foreach (T remoteObject in response.Data) {
				        cache.RetrieveById<T>(melsanorReqHandle, remoteObject.id, cacheResponse => {
				            T localObject = cacheResponse.Data;
				            if (localObject == null) {
				                T tempObj = cache.LocalMelsanorObject<T>(remoteObject.clientId);
				                if (tempObj == null) {
				                    cache.Register<T>(melsanorReqHandle, remoteObject, registerResponse => {
				                                                                       if (registerResponse.Status == MelsanorResponseStatus.Completed)
				                                                                           localObjects.Add(registerResponse.Data);
				                                                                   });
				                }
				                else {
				                    SyncLocalObjectFromRemoteObject(tempObj, remoteObject);
				                    cache.Update(melsanorReqHandle, tempObj);
				                    localObjects.Add(tempObj);
				                }
				            }
				            else {
				                if (!localObject.locallyModified) {
				                    SyncLocalObjectFromRemoteObject(localObject, remoteObject);
				                    cache.Update(melsanorReqHandle, localObject);
				                }
				                localObjects.Add(localObject);
				            }
				        });
				    }
				    response.Data = localObjects;
					DispatchResponse(response, callback);
                    return;
				}
				
				DispatchResponse(response, callback);
			};
			#endregion
			
			// Types marked with MelsanorSoftDeleteAttribute add the Deleted flag to the filter.
			FilterOptions filter = GetDefaultFilterForType(typeof(T));

			// When the scope is both local and remote, callback is given to this local read and
			// again to the remote result. It can therefore run twice: first with cached data, then
			// with server data.
			if (scope.IsLocalOperation()) {
				// Just read it from local storage 
				cache.RetrieveAll<T>(melsanorReqHandle, callback, filter);
			}

			// We need to read it remotely
			if (scope.IsRemoteOperation()) {
			    PendingRequests++;
			    melsanor.RetrieveAll(melsanorReqHandle, readAllJson, filter);
			}
			
			return melsanorReqHandle;
        }

		public MelsanorRequestHandle RetrieveById<T>(string id, Action<MelsanorResponse<T>> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
			// A null id reports ArgumentNullException and an empty id reports ArgumentException,
			// both through the callback.
			if (string.IsNullOrEmpty(id)) {
                MelsanorResponse<T> errorResponse = new MelsanorResponse<T>();
				if (id == null) {
					errorResponse.ErrorException = new ArgumentNullException();
				}
				else if (id == "") {
					errorResponse.ErrorException = new ArgumentException();
				}
								
				DispatchResponse<T>(errorResponse, callback);
				return melsanorReqHandle;
			}
			
			if (scope.IsLocalOperation()) {
				// Just read it from local storage 
				cache.RetrieveById<T>(melsanorReqHandle, id, callback);
			}
			
			// We need to read it remotely
			if (scope.IsRemoteOperation()) {
			    PendingRequests++;
			    melsanor.RetrieveById<T>(melsanorReqHandle, id, response => {
			        PendingRequests--;
			        if (response.Status != MelsanorResponseStatus.Completed) {
			            DispatchResponse<T>(response, callback, string.Format("Failed to retrieve {0} by id: {1}, ",
			                                                                  typeof (T).Name,
			                                                                  response.HttpStatusDescription));
			            return;
			        }

			        // The fetched object is stored locally: registered if unknown, or overwritten
			        // and marked unmodified if present without local changes still to push.
			        if (scope.IsLocalOperation()) {
			            T remoteObject = response.Data;
			            cache.RetrieveById<T>(melsanorReqHandle, remoteObject.id, cacheResponse => {
			                T localObject = cacheResponse.Data;
			                if (localObject == null) {
			                    cache.Register(melsanorReqHandle, remoteObject, callback);
			                }
			                else if (localObject.locallyModified) {
			                    DispatchResponse(cacheResponse, callback);
			                }
			                else { // update it
			                    SyncLocalObjectFromRemoteObject(localObject, remoteObject);
			                    localObject.locallyModified = false;
			                    cache.Update(melsanorReqHandle, localObject, callback);
			                }
			            });
			            return;
			        } 
			        else {
			            DispatchResponse<T>(response, callback);
			            return;
			        }
			    });
			}
			
			return melsanorReqHandle;
        }
        #endregion
        
		#region Update
 		public MelsanorRequestHandle Update<T>(T localObject, Action<MelsanorResponse<T>> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
			
			if (localObject == null) {
				DispatchResponse<T>(new MelsanorResponse<T>{ErrorException = new ArgumentNullException()}, callback);
				return melsanorReqHandle;
			}
			
			// Find out whether we need to store the object locally
			#region Local
			if (scope.IsLocalOperation()) {
				localObject.locallyModified = true;

				// LocalScope answers from the cache. With a combined scope the cache write is
				// silent and the remote result answers instead.
				if (scope == OperationScope.LocalScope) {  // Only local, then we need to dispatch the callback.
					cache.Update(melsanorReqHandle, localObject, callback);
                    return melsanorReqHandle;
				}
				else {      // that is for locallyModified client
					// just store the object in cache
					cache.Update(melsanorReqHandle, localObject);
				}
			}
			#endregion
			
			#region Remote
			if (scope.IsRemoteOperation()) {
				
				// check made of record is not registered on remote server
                if (localObject.id == null)
                {
                    MelsanorResponse<T> createErrorResponse = new MelsanorResponse<T> ();
					// unregistered object may be updated only locally, so in case of local operation set status as completed
					if (scope.IsLocalOperation() && localObject.localId > 0) {
						createErrorResponse.Status = MelsanorResponseStatus.Completed;
						createErrorResponse.Data = localObject;
					}
					else {
						createErrorResponse.ErrorException = new ArgumentException("Trying to update an object which is not registered");
					}
                    DispatchResponse<T>(createErrorResponse, callback);
                    return melsanorReqHandle;
                }

			    PendingRequests++;
			    melsanor.Update(melsanorReqHandle, localObject, response => {
			        PendingRequests--;
			        T remoteObject = response.Data;
			        // The result is written back to the cache only when the object has a local row
			        // (localId > 0).
			        if (response.Status == MelsanorResponseStatus.Completed && remoteObject != null && localObject.localId > 0) {
			            SyncLocalObjectFromRemoteObject(localObject, remoteObject);
			            localObject.locallyModified = false;
			            cache.Update(melsanorReqHandle, localObject, callback);
			            return;
			        }
			        else {
			            DispatchResponse<T>(response, callback,
			                                string.Format("Failed to update {0}: {1}, ", typeof (T).Name,
			                                              response.HttpStatusDescription));
			            return;
			        }
			    });
			}
            #endregion

			return melsanorReqHandle;
        }
        #endregion
        
		#region Delete
		private MelsanorRequestHandle SoftDelete<T>(T localObject, Action<MelsanorResponse> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
			
			// Will not check if localObject is the same object passed in the update, since the deleted flag wouldn't be the same
			if (localObject == null) { throw new ArgumentNullException(); }
			
			Type localObjectType = localObject.GetType();
			
			// The flag is set by reflection on a property named "deleted". Types without it are
			// reported as not supporting soft deletes.
			PropertyInfo propertyInfo = localObjectType.GetProperty("deleted");
			
			// The object doesn't support soft deleted
			if (propertyInfo == null) {
                DispatchResponse(new MelsanorResponse { ErrorException = new ArgumentException("The object does not support soft deletes") }, callback);
                return melsanorReqHandle;
			}
			
			// set the deleted flag to true
			propertyInfo.SetValue(localObject, true, null);

            // A soft delete is an update of the flag with the same scope, so the row is kept and
            // the server learns about it through the normal update.
            Update<T>(localObject, updateResponse => {
                MelsanorResponse rs = new MelsanorResponse(updateResponse);
                DispatchResponse(rs, callback);
            }, scope);
            
			return melsanorReqHandle;
        }

		internal MelsanorRequestHandle HardDelete<T>(T localObject, Action<MelsanorResponse> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();
			
			if (localObject == null) { throw new ArgumentNullException(); }
			

			MelsanorResponse response = new MelsanorResponse { Status = MelsanorResponseStatus.Completed };
			// Only objects with a local row (localId > 0) are deleted from the cache. The cache
			// response replaces the default, completed one when its callback runs before Delete returns.
			if (scope.IsLocalOperation() && localObject.localId > 0) {
				cache.Delete<T>(melsanorReqHandle, localObject, cacheResponse => response = cacheResponse);
			}
			
			// If we still haven't got an id we'll return here
			if (localObject.id == null || !scope.IsRemoteOperation()) {
				DispatchResponse(response, callback);
				
				return melsanorReqHandle;
			}
			
			PendingRequests++;
			melsanor.Delete<T>(melsanorReqHandle, localObject, deleteResponse => {
			    PendingRequests--;
			    if (deleteResponse.Status != MelsanorResponseStatus.Completed) {
			        DispatchResponse(deleteResponse, callback,
			                         string.Format("Failed to delete {0}: {1}, ", typeof (T).Name,
			                                       deleteResponse.HttpStatusDescription));
			        return;
			    }
			    else {
			        DispatchResponse(deleteResponse, callback);
			        return;
			    }
			});
			
			return melsanorReqHandle;
		}
		
		public MelsanorRequestHandle Delete<T>(T localObject, Action<MelsanorResponse> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			if (localObject == null) {
                DispatchResponse(new MelsanorResponse { ErrorException = new ArgumentNullException() }, callback);
                return new MelsanorRequestHandle();
            }
			
			// Soft delete needs a server id. Unregistered objects are always hard-deleted, even
			// for soft-delete types.
			if (SupportsSoftDelete(localObject.GetType()) && localObject.id != null) {
				// Then we can just do a soft Delete, but that checks first for the ID
				return SoftDelete<T>(localObject, callback, scope);
			} 
			
			// Support the Hard Delete (This should come after the precondition check in the MelsanorClient)
			return HardDelete<T>(localObject, callback, scope);
        }

		public MelsanorRequestHandle DeleteUserData<T>(Action<MelsanorResponse> callback, OperationScope scope = OperationScope.AutomaticScope) where T : MelsanorObject, new() {
			MelsanorRequestHandle melsanorReqHandle = new MelsanorRequestHandle();

			// LocalDelete
			if (scope.IsLocalOperation()) {
				// Resetting the sync time to 0 makes the next Synchronize fetch everything again.
				melsanorSyncInfo.UpdateLastSyncTime<T>(UserId, 0);
                if (scope == OperationScope.LocalScope) {  // Only local, then we need to dispatch the callback.
                    cache.DeleteUserData<T>(melsanorReqHandle, callback);
                    return melsanorReqHandle;
                }
                else {
                    cache.DeleteUserData<T>(melsanorReqHandle);
				}
			}
			
			// RemoteDelete
			if (scope.IsRemoteOperation()) {
			    PendingRequests++;
			    melsanor.DeleteUserData<T>(melsanorReqHandle, response => {
			        PendingRequests--;
			        if (response.Status != MelsanorResponseStatus.Completed) {
			            DispatchResponse(response, callback,
			                             string.Format("Failed to delete all {0} objects: {1}",
			                                           MelsanorObject.MelsanorTypeName(typeof (T)), response.HttpStatusDescription));
			            return;
			        }
			        else {
			            DispatchResponse(response, callback);
			            return;
			        }
			    });
			}
			
			return melsanorReqHandle;
		}
		#endregion

		public T LocalMelsanorObject<T>(int localId) where T : MelsanorObject, new() {
			return cache.LocalMelsanorObject<T>(localId);
		}

		internal int Count<T>() where T : MelsanorObject, new() {
			FilterOptions filter = GetDefaultFilterForType(typeof(T));
			
			return cache.Count<T>(filter);
		}

        #region Utility

		private FilterOptions GetDefaultFilterForType(Type T) {
			FilterOptions filter = FilterOptions.None;
			if (SupportsSoftDelete(T)) {
				filter |= FilterOptions.Deleted;
			}
			return filter;
		}
		
		public static bool SupportsSoftDelete(Type type) {
			bool supportsSoftDelete = false;
			// Inherited attributes count too. The first MelsanorSoftDeleteAttribute found decides, and
			// without one the result is false.
			object[] attributes = type.GetCustomAttributes(typeof(MelsanorSoftDeleteAttribute), true);
			foreach (object attribute in attributes) {
				MelsanorSoftDeleteAttribute softDeleteAttribute = attribute as MelsanorSoftDeleteAttribute;
				if (softDeleteAttribute != null) {
					supportsSoftDelete = softDeleteAttribute.SupportsSoftDelete;
					break;
				}
			}
			return supportsSoftDelete;
		}
		
		private void SyncLocalObjectFromRemoteObject(MelsanorObject localObject, MelsanorObject remoteObject) {
			if (localObject == null || remoteObject == null) {
				throw new ArgumentNullException();
			}

			// Properties come from the local object's runtime type and are read from the remote
			// object, so the remote object must be of that type or derived from it. Every writable
			// public property is copied, including nulls, except those in PropertySyncBlacklist.
			Type type = localObject.GetType();
			var properties = type.GetProperties().Where(p => p.CanWrite).ToList();
			foreach (PropertyInfo propertyInfo in properties) {
				if (MelsanorClient.PropertySyncBlacklist.Contains(propertyInfo.Name) == false) {
					propertyInfo.SetValue(localObject, propertyInfo.GetValue(remoteObject, null), null);
				}
			}
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised before each web call and lowered at the start of its callback. Changes raise
        /// PropertyChanged so bindings can show activity.
        /// </summary>
        public int PendingRequests
        {
            get { return _pendingRequests; }
            internal set
            {
                if (_pendingRequests != value)
                {
                    _pendingRequests = value;
                    NotifyPropertyChanged("PendingRequests");
                }
            }
        }

        private int _pendingRequests;
        #endregion

		#region BackendParameters
        public string UserId {
            get { return melsanor.UserId; }
            set { 
                if (melsanor != null && melsanor.UserId != value) melsanor.UserId = value;
                // LocalStorageBackend.UserId is static, so this sets the user for all local
                // storage, not only this client.
                LocalStorageBackend.UserId = value;
            }
        }

        public string BearerToken {
            get { return melsanor.BearerToken; }
            set { if (melsanor != null && melsanor.BearerToken != value) melsanor.BearerToken = value; }
        }

        public string UserCountry {
            get { return melsanor.UserCountry; }
            set { if (melsanor != null && melsanor.UserCountry != value) melsanor.UserCountry = value; }
        }

		private static readonly IList<string> PropertySyncBlacklist;

		static MelsanorClient() {
			var baseList = new List<string>();
			// localId is the local row key and locallyModified the local change flag. Neither may
			// be overwritten by server data.
			baseList.Add("localId");
			baseList.Add("locallyModified");
			PropertySyncBlacklist = new System.Collections.ObjectModel.ReadOnlyCollection<string>(baseList);
		}
		#endregion
	}
}
