using System;
using System.Reflection;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using EvvoLor;
using EvvoLor.Dispatch;
using EvvoLor.JsonConverter;
using EvvoLor.DataModel;

using System.Globalization;

namespace EvvoLor.Backends
{
	/// <summary>
	/// This backend used webservices, accepts JSON objects and gets synchronous updates of new objects
	/// </summary>
	public class MelsanorWebServiceBackend : MelsanorBackend 
	{
		/// <summary>
		///  Needed for provision of objects between different reagions
		/// </summary>
		public string UserCountry 
		{
            get
            {
                return _userCountry;
            }
            set
            { 
                // The setter only has an effect once httpClient exists. Assignments made before
                // construction finishes are dropped, and a new value is stored only when it is
                // also pushed to the client.
                if (_userCountry != value && httpClient != null)
                {
                    _userCountry = value;
                    httpClient.UserCountry = _userCountry;
                }
            }
        }

		/// <summary>
		/// This is the User Identifier
		/// </summary>
		public string UserId 
		{
			get
			{
				return _userId;
			}
			set
			{ 
			    if (_userId != value && httpClient != null)
			    {
			        _userId = value;
					httpClient.UserId = _userId;
				}
			}
		}

		/// <summary>
		/// This is the bearer Token
		/// </summary>
		public string BearerToken 
		{
			get
			{
				return _bearerToken;
			}
			set
			{ 
			    // The stored token and the client's Authorization header are changed together.
			    // Setting a token replaces the header built from the environment configuration.
			    if (_bearerToken != value && httpClient != null)
			    {
			        _bearerToken = value;
					httpClient.AuthenticationHeader = "Bearer " + _bearerToken;
				}
			}
		}

		/// <summary>
		/// Page size used when retrieving list of objects from server
		/// </summary>
		public int RequestPageSize
		{
			get;
			set;
		}

		public int Timeout
		{
			get
			{
			    return _timeout;
			}
			set
			{
			    // The value is stored even when there is no client yet, and the constructor reads
			    // it when it creates the client.
			    if (_timeout != value) 
				{
			        _timeout = value;
			        if (httpClient != null)
			        {
			            httpClient.Timeout = value;
			        }
			    }
			}
		}

		#region Private members
		
		/// <summary>
		/// .NET ticks at 1970-01-01 00:00 UTC. It is shared by Timestamp and LastSyncTimeHttp so
		/// that both produce the same epoch-based millisecond values.
		/// </summary>
		private const long UnixEpochTicks = 621355968000000000L;

		private int _timeout = 30;

		private HttpClient httpClient;
        private ServiceConfiguration configuration;

		private string _userId;
		private string _bearerToken;
        private string _userCountry;

		#endregion
		
		/// <summary>
		/// Create a MelsanorWebServiceBackend object - connecting to server environment for requesting cloud services.
		/// </summary>
		/// <param name="environment">Server environment. </param>
		public MelsanorWebServiceBackend (MelsanorEnvironment environment)
		{
            // Construct the web requests client and standard headers 
			httpClient = new HttpClient() { Timeout = this.Timeout };
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName name = new AssemblyName(assembly.FullName);
            Version version = name.Version;

            httpClient.UserAgent = "EvvoLor " + version.ToString();            
            
            // set default values
            RequestPageSize = 50;    

            // set the service url and authentication headers
            configuration = ServiceConfigurationForEnvironment(environment);
            // The MELSANOR_SERVICE_URL setting, when given, points the chosen environment at another service.
            configuration.ServiceUrl = Environment.GetEnvironmentVariable("MELSANOR_SERVICE_URL") ?? configuration.ServiceUrl;
			httpClient.ServiceUrl = configuration.ServiceUrl;
			// At this point UserId and UserCountry are still null, because their setters ignore
			// values set before the client exists. They take effect only when set after
			// construction.
			httpClient.UserId = this.UserId;
            httpClient.UserCountry = this.UserCountry;
			httpClient.AuthenticationHeader = configuration.AuthenticationHeader;
		}
	
		/// <summary>
		/// Retrieve environment congifuration for a servcies environment
		/// </summary>
		private ServiceConfiguration ServiceConfigurationForEnvironment(MelsanorEnvironment environment)
		{
		    ServiceConfiguration configData = new ServiceConfiguration();
		    if (environment == MelsanorEnvironment.InternalDevelopmentEnvironment)
		    {
		        configData.ServiceUrl = "http://203.0.113.10/melsanor/v20";
		        String username = "<username>";
		        String password = "<password>";
		        // This needs httpClient to exist already, which is why the constructor creates the
		        // client before calling this method.
		        configData.AuthenticationHeader = httpClient.EncodeBasicAuthenticationCredentials(username, password);
		    }
		    else if (environment == MelsanorEnvironment.ExternalTestingEnvironment)
		    {
		        configData.ServiceUrl = "https://test.backend.example/melsanor/v20";
		    }
		    else if (environment == MelsanorEnvironment.ExternalStagingEnvironment)
		    {
		        configData.ServiceUrl = "https://staging.backend.example/melsanor/v20";
		    }
		    else if (environment == MelsanorEnvironment.ExternalProductionEnvironment)
		    {
		        configData.ServiceUrl = "https://api.backend.example/melsanor/v20";
		    }
		    else
		    {
		        // Any environment without a URL here fails during construction, so no backend is
		        // created for it.
		        throw new NotImplementedException("The server environment specified has not yet been implemented");
		    }
			
			return configData;			
		}

		#region Overrides of MelsanorBackend

		/// <summary>
		/// Register a new object with the server
		/// </summary>
		/// <typeparam name="T">Type of objects which will be registered</typeparam>		
		/// <param name="melsanorReqHandle">Handle to identify this request.</param>		
		/// <param name="localObject">Local object to register.</param>
		/// <param name="callback">method to call back once server has responded</param>
		public override void Register<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse<T>> callback)
		{
			// Where the type marks id as required, the caller supplies the id, so a non-null id is
			// allowed. Otherwise a non-null id means the object was already registered and no
			// request is sent.
			if (!IsRequiredProperty(typeof(T), "id") && localObject.id != null)
			{
				var response = new MelsanorResponse<T>();
                response.ErrorException = new ArgumentException("Attemping to register already registered object");
				MelsanorResponseDispatcher.DispatchResponse(response, callback);
				return;
			}

            // Construct the URL for this request, e.g.: http://host.example/melsanor/v20/resource?clientTime=123456
            string requestUrl = String.Format("{0}/{1}?clientTime={2}", httpClient.ServiceUrl, EvvoLor.DataModel.MelsanorObject.MelsanorTypeName(typeof(T)), Timestamp());	

            // Build out this request
            HttpRequest request = new HttpRequest(Method.POST, requestUrl);
            // The full object is serialized as the POST body. The server assigns the id for types
            // where id is not required.
            request.Payload = MelsanorJsonConverter.Serialize(localObject);
            
			// Make the request and wait for a response

			melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, (HttpResponse response) => 
			{
				// Every response, including failures, goes back through the dispatcher carrying
				// the request handle, so the caller can match it to its request.
				var melsanorResponse = HttpResponseToMelsanorResponse<T>(response);
				melsanorResponse.RequestHandle = melsanorReqHandle;
				MelsanorResponseDispatcher.DispatchResponse<T>(melsanorResponse, callback);
			});
		}

		/// <summary>
		/// Register a new object with the server
		/// </summary>
		/// <typeparam name="T">Type of objects which will be registered</typeparam>	
		/// <param name="melsanorReqHandle">Handle to identify this request.</param>		
		/// <param name="localObjects">List of local objects to create add.</param>
		/// <param name="callback">method to call back once server has responded</param>
		public override void Register<T>(MelsanorRequestHandle melsanorReqHandle, List<T> localObjects, Action<MelsanorMultiCreateResponse<T>> callback)
		{

			// Every object is checked before any request is sent, so a single already-registered
			// object stops the whole batch and nothing is posted.
			foreach (T localObject in localObjects)
			{
				if (!IsRequiredProperty(typeof(T), "id") && localObject.id != null)
				{
					var response = new MelsanorMultiCreateResponse<T>();
                    response.ErrorException = new ArgumentException("Attemping to register already registered object");
                    response.Status = MelsanorResponseStatus.Error;
					MelsanorResponseDispatcher.DispatchResponse(response, callback);
					return;
				}
				// Copies clientId into instanceId before sending. This happens for every object
				// checked so far, even if a later object fails the id check and the whole call
				// returns early.
				localObject.instanceId = localObject.clientId;
			}

			// the Melsanor Service only allows 30 objects to be registered at a time.
			MelsanorMultiCreateResponse<T> melsanorResponse = new MelsanorMultiCreateResponse<T>();
			int index = 0;
			// First batch is at most 30 objects; later batch sizes are computed in
			// MultiRegisterHelper. If the list is empty, range is 0 and one request still goes out
			// with an empty data list.
			int range = (localObjects.Count()> 30)? 30 : localObjects.Count();
			// A single response object accumulates the results of all batches, and the caller
			// receives it once, after the last batch.
			this.MultiRegisterHelper(melsanorReqHandle, localObjects, (mcResp) => {
				MelsanorResponseDispatcher.DispatchResponse(mcResp, callback);
				}, melsanorResponse, index, range);
		}

		
		/// <summary>
		/// Retrieve all object from the server
		/// </summary>
		/// <typeparam name="T">Type of objects to be retrieved</typeparam>
		/// <param name="melsanorReqHandle">Handle to identify this request.</param>
		/// <param name="callback">callback to make once server has responded</param>
		/// <param name="filter">Any filters to apply to this request</param>
		/// <remarks>MelsanorObject.LastSynctime should be used to synchronize with server since different objects will have different sync times,
		/// e.g. a beacon object will typically have a longer sync time than a premise object.</remarks>
		public void RetrieveAllSince<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorListResponse<T>> callback, FilterOptions filter, Int64 since) 
			where T : MelsanorObject, new()
		{
			Int32 runcount = 0;
			Int32 startIndex = 0;
			List<T> remainingObjects = new List<T>();
						
			RetrieveAllHelper<T>(melsanorReqHandle, 
				(MelsanorListResponse<T> response) => 
				{ 
					MelsanorResponseDispatcher.DispatchResponse<T>(response, callback); 
				}, 
				filter, 
				runcount, 
				startIndex, 
				remainingObjects,
				since);	
		}
		
		/// <summary>
		/// Retrieve all object from the server
		/// </summary>
		/// <typeparam name="T">Type of objects to be retrieved</typeparam>
		/// <param name="melsanorReqHandle">Handle to identify this request.</param>
		/// <param name="callback">callback to make once server has responded</param>
		/// <param name="filter">Any filters to apply to this request</param>
		/// <remarks>MelsanorObject.LastSynctime should be used to synchronize with server since different objects will have different sync times,
		/// e.g. a beacon object will typically have a longer sync time than a premise object.</remarks>
		public override void RetrieveAll<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorListResponse<T>> callback, FilterOptions filter)
		{
			Int32 runcount = 0;
			Int32 startIndex = 0;
			List<T> remainingObjects = new List<T>();
						
			RetrieveAllHelper<T>(melsanorReqHandle, 
				(MelsanorListResponse<T> response) => 
				{ 
					MelsanorResponseDispatcher.DispatchResponse<T>(response, callback); 
				}, 
				filter, 
				runcount, 
				startIndex, 
				remainingObjects,
				-1);	
		}
		
		/// <summary>
		/// This will return the object based on the Identifier given.
		/// </summary>
		public override void RetrieveById<T>(MelsanorRequestHandle melsanorReqHandle, string id, Action<MelsanorResponse<T>> callback)
		{
			string requestUrl = String.Format("{0}/{1}/{2}?clientTime={3}", httpClient.ServiceUrl, EvvoLor.DataModel.MelsanorObject.MelsanorTypeName(typeof(T)), id, Timestamp());

			// Build out this request
			HttpRequest request = new HttpRequest(Method.GET, requestUrl);
			
			melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, (HttpResponse response) => 
			{
				var melsanorResponse = HttpResponseToMelsanorResponse<T>(response);
				melsanorResponse.RequestHandle = melsanorReqHandle;
				MelsanorResponseDispatcher.DispatchResponse<T>(melsanorResponse, callback);
			});
		}

		/// <summary>
		/// Update the Object using the local updated Object.
		/// </summary>
		/// <typeparam name="T">The type of object being updated</typeparam>
		/// <param name="localObject">The local Object to update</param>
		/// <param name="callback">Callback method to call when request is completed</param>
		public override void Update<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse<T>> callback)
		{
            // Construct the URL for this request, e.g.: http://host.example/melsanor/v20/beacon/id?clientTime=123456
            string requestUrl = String.Format("{0}/{1}/{2}?clientTime={3}", httpClient.ServiceUrl, EvvoLor.DataModel.MelsanorObject.MelsanorTypeName(typeof(T)), localObject.id, Timestamp());	

            // Build out this request
            HttpRequest request = new HttpRequest(Method.PUT, requestUrl);
            request.Payload = MelsanorJsonConverter.Serialize(localObject);

            // Make the request and wait for a response
			melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, (HttpResponse response) => 
			{ 
				var melsanorResponse = HttpResponseToMelsanorResponse<T>(response);
				melsanorResponse.RequestHandle = melsanorReqHandle;
				MelsanorResponseDispatcher.DispatchResponse<T>(melsanorResponse, callback); 
			});
		}

		/// <summary>
		/// Deletes the specified Melsanor object locally and on server.
		/// </summary>
		/// <typeparam name="T">The type of object being deleted</typeparam>
		/// <param name="localObject">The local MelsanorObject to delete</param>
		/// <param name="callback">Callback method to call when request is completed</param>
		public override void Delete<T>(MelsanorRequestHandle melsanorReqHandle, T localObject, Action<MelsanorResponse> callback)
		{
			// Construct the URL for this request, e.g.: http://host.example/melsanor/v20/beacon/id?clientTime=123456
            string requestUrl = String.Format("{0}/{1}/{2}?clientTime={3}", httpClient.ServiceUrl, EvvoLor.DataModel.MelsanorObject.MelsanorTypeName(typeof(T)), localObject.id, Timestamp());   

			// Build out this request
			HttpRequest request = new HttpRequest(Method.DELETE, requestUrl);

			// Make the request and wait for a response
			melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, (HttpResponse response) =>
			{
				// The non-generic conversion is used because a delete response carries no object
				// to deserialize.
				var melsanorResponse = HttpResponseToMelsanorResponse(response);
				melsanorResponse.RequestHandle = melsanorReqHandle;
				MelsanorResponseDispatcher.DispatchResponse(melsanorResponse, callback);
			});
		}

        /// <summary>
        /// Deletes all the Melsanor objects for the user. This DOES NOT delete the U/P user.
        /// </summary>
        /// <typeparam name="T">The MelsanorObject type to remove all user owned objects of this type. T.DisplayName -> example "beacon"</typeparam>
        public override void DeleteUserData<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorResponse> callback)
        {
            string requestUrl = String.Format("{0}/userData/{1}?clientTime={2}", this.httpClient.ServiceUrl, MelsanorObject.MelsanorTypeName(typeof(T)), Timestamp());

            // Build out this request
            HttpRequest request = new HttpRequest(Method.DELETE, requestUrl);

            // Make the request and wait for a response           
            melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, 
                (HttpResponse response) => 
                { 
                    var melsanorResponse = HttpResponseToMelsanorResponse(response);
					melsanorResponse.RequestHandle = melsanorReqHandle;
                    MelsanorResponseDispatcher.DispatchResponse(melsanorResponse, callback);
                }
                );
        }
        #endregion Overrides of MelsanorBackend

		#region Helper methods
        
        /// <summary>
        /// Check to see if a property on an object has a RequiredPropertyAttribute set
        /// </summary>
        /// <param name="type">Type of the object</param>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>True if property has a RequiredPropertyAttribute set</returns>
        private static bool IsRequiredProperty(Type type, string propertyName)
        {
            bool isRequired = false;
            // GetProperty returns null when the type has no property with this name. Register
            // calls this with "id", so T needs a public property named id.
            PropertyInfo propertyInfo = type.GetProperty(propertyName);
            foreach (var attribute in propertyInfo.GetCustomAttributes(typeof(MelsanorRequiredPropertyAttribute), true))
            {
                MelsanorRequiredPropertyAttribute requiredAttribute = attribute as MelsanorRequiredPropertyAttribute;
                if (requiredAttribute != null)
                {
                    isRequired = true;
                    break;
                }
            }

            return isRequired;
        }

		/// <summary>
		/// Helper method to convert a HttpResponse to a MelsanorResponse when there is no data in the response
		/// </summary>
		/// <param name="httpResponse">Http response to convert</param>
		/// <param name="melsanorResponse">Melsanor response to populate with values</param>
		internal static void HttpResponseStatusToMelsanorResponse(HttpResponse httpResponse, MelsanorResponse melsanorResponse)
		{
			melsanorResponse.Status = httpResponse.Status;
			melsanorResponse.ErrorException = httpResponse.ErrorException;
			melsanorResponse.ErrorMessage = httpResponse.ErrorMessage;
			melsanorResponse.ServerErrorCode = httpResponse.ServerErrorCode;
			melsanorResponse.ServerErrorMessage = httpResponse.ServerErrorMessage;
			melsanorResponse.HttpStatusCode = httpResponse.HttpStatusCode;
			melsanorResponse.HttpStatusDescription = httpResponse.HttpStatusDescription;
		}

		/// <summary>
		/// Helper method to convert a HttpResponse to a MelsanorResponse when there is no data in the response
		/// </summary>
		/// <param name="httpResponse">Http response to convert</param>
		/// <returns>Newly created MelsanorResponse which represents the http response.</returns>
		private static MelsanorResponse HttpResponseToMelsanorResponse(HttpResponse httpResponse)
		{
			MelsanorResponse melsanorResponse = new MelsanorResponse();
			HttpResponseStatusToMelsanorResponse(httpResponse, melsanorResponse);
			return melsanorResponse;
		}
		
		/// <summary>
		/// Helper method to convert a HttpResponse to a MelsanorResponse when there is data in the response
		/// </summary>
		/// <param name="httpResponse">Http response to convert</param>
        /// <returns>Newly created MelsanorResponse which represents the http response.</returns>
        private static MelsanorResponse<T> HttpResponseToMelsanorResponse<T>(HttpResponse httpResponse) where T : MelsanorObject, new()
		{
            MelsanorResponse<T> melsanorResponse = new MelsanorResponse<T>();
            HttpResponseStatusToMelsanorResponse(httpResponse, melsanorResponse);

            // Only a completed response has its body deserialized. A parse failure turns the
            // response into an Error carrying the exception, rather than throwing on the callback
            // thread.
            if (melsanorResponse.Status == MelsanorResponseStatus.Completed)
            {
                try
                {
                    melsanorResponse.Data = MelsanorJsonConverter.Deserialize<T>(httpResponse.ResponseData);
                }
                catch (Exception e)
                {
                    melsanorResponse.Status = MelsanorResponseStatus.Error;
                    melsanorResponse.ErrorException = e;
                    melsanorResponse.ErrorMessage = e.Message;
                }
            }
			return melsanorResponse;
		}

		/// <summary>
		/// Helper method to convert a HttpResponse to a MelsanorListResponse by extracting list wrapper values
		/// </summary>
		/// <param name="httpResponse">Json response string received from server</param>
		/// <returns>Newly created MelsanorListResponse which represents the http response.</returns>
		private static MelsanorListResponse<T> HttpResponseToMelsanorListResponse<T>(HttpResponse httpResponse) where T : MelsanorObject, new()
		{
            MelsanorListStructure<T> listData = null;
            MelsanorListResponse<T> melsanorResponse = new MelsanorListResponse<T>();
            
            HttpResponseStatusToMelsanorResponse(httpResponse, melsanorResponse);
            if (melsanorResponse.Status == MelsanorResponseStatus.Completed)
            {
                try 
                {
                    // Copies paging counters along with the data. RetrieveAllHelper relies on
                    // Total to decide whether to fetch more pages.
                    listData = MelsanorJsonConverter.Deserialize<MelsanorListStructure<T>>(httpResponse.ResponseData);
                    melsanorResponse.Count = listData.count;
                    melsanorResponse.StartIndex = listData.startIndex;
                    melsanorResponse.Total = listData.total;
                    // A page without data, as for an empty collection, keeps the empty list.
                    melsanorResponse.Data = listData.data ?? melsanorResponse.Data;
                }
                catch (Exception e)
                {
                    melsanorResponse.Status = MelsanorResponseStatus.Error;
                    melsanorResponse.ErrorException = e;
                    melsanorResponse.ErrorMessage = e.Message;
                }
            }
			return melsanorResponse;
		}

		private static MelsanorMultiCreateResponse<T> HttpResponseToMelsanorMultiPostListResponse<T>(HttpResponse httpResponse) where T : MelsanorObject, new()
		{
            MelsanorMultiCreateResponseStructure<T> multiCreateResponseStructure = null;
            MelsanorMultiCreateResponse<T> melsanorResponse = new MelsanorMultiCreateResponse<T>();
            
            HttpResponseStatusToMelsanorResponse(httpResponse, melsanorResponse);
            if (melsanorResponse.Status == MelsanorResponseStatus.Completed)
            {
                try 
                {
                    multiCreateResponseStructure = MelsanorJsonConverter.Deserialize<MelsanorMultiCreateResponseStructure<T>>(httpResponse.ResponseData);
                    melsanorResponse.Data = multiCreateResponseStructure.data;
                    melsanorResponse.Errors = multiCreateResponseStructure.errors;
                }
                catch (Exception e)
                {
                    melsanorResponse.Status = MelsanorResponseStatus.Error;
                    melsanorResponse.ErrorException = e;
                    melsanorResponse.ErrorMessage = e.Message;
                }
            }
			return melsanorResponse;
		}
		
		
		/// <summary>
		/// This method will allow to get a time stamp according to the server. (i.e. milliseconds since 01-01-1970)
		/// </summary>
		/// <returns> Long containing number of milliseconds since 01-01-1970</returns>
		private Int64 Timestamp()
		{
		    DateTime unixTime = DateTime.UtcNow;
		    // Milliseconds since the Unix epoch. UnixEpochTicks is 1970-01-01 expressed in .NET
		    // ticks, which count 100 ns units from year 1, and each millisecond is 10,000 ticks.
		    return ((unixTime.Ticks - UnixEpochTicks) / TimeSpan.TicksPerMillisecond);
		}
		
		/// <summary>
		/// This method will return an escaped version of the query string passed in.
		/// </summary>
		/// <param name="query"> The query to be encoded </param>
		/// <returns> The encoded query </returns>
	    private string EscapeQueryString(string query)
	    {	
			// Escape the query
            return Uri.EscapeDataString(query);
	    }

		
		
		/// <summary>
		/// Retrieves all individual objects of given Id from the webservice and sends response to Notify to dispatch to app that initiated the request.
		/// </summary>
		/// <param name="melsanorReqHandle">Handle to identify this request.</param>
		/// <param name="callback">Notify report back to initiating app</param>
		private void RetrieveAllHelper<T>(MelsanorRequestHandle melsanorReqHandle, Action<MelsanorListResponse<T>> callback, FilterOptions filter, Int32 runCount, Int32 startIndex, List<T> remObjs, Int64 sinceTime) where T : MelsanorObject, new()
		{					
			// Construct the URL for this request, e.g.: http://host.example/melsanor/v20/beacon?q=query&startIndex=0&count=100&clientTime=123456789
            string requestUrl = String.Format("{0}/{1}", httpClient.ServiceUrl, MelsanorObject.MelsanorTypeName(typeof(T)));
            string queryString = "creatorId=" + UserId;
            // The Deleted flag adds deleted=false to the query, which limits results to objects
            // not marked deleted.
            if ((filter & FilterOptions.Deleted) != 0)
            {
                queryString += "&deleted=false";
            }

            // The q value is escaped as a whole, so the '&' and '=' inside it do not split into
            // separate URL parameters.
            requestUrl = String.Format("{0}?q={1}", requestUrl, EscapeQueryString(queryString));
            requestUrl = String.Format("{0}&startIndex={1}&count={2}&clientTime={3}", requestUrl, startIndex, RequestPageSize, Timestamp());
			// Only positive values add the since parameter, so RetrieveAll's -1, or 0, fetches the
			// full list.
			if(sinceTime > 0){
				requestUrl = String.Format("{0}&since={1}", requestUrl, sinceTime);
			}
			
			Uri uriWithParams = new Uri(requestUrl, UriKind.Absolute);
								
			// Build out this request
			HttpRequest request = new HttpRequest(Method.GET, uriWithParams);

			melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, (HttpResponse response) => 
				{ 

					var melsanorResponse = HttpResponseToMelsanorListResponse<T>(response);
					melsanorResponse.RequestHandle = melsanorReqHandle;
					// A failed page ends the whole retrieval. Pages already collected in remObjs
					// are not passed on, and the caller gets only this page's error.
					if (melsanorResponse.Status != MelsanorResponseStatus.Completed)
					{
						melsanorResponse.ErrorMessage = String.Format("Failed to retrieve {0} list : {1}, ",typeof(T).Name, melsanorResponse.HttpStatusDescription);
						callback(melsanorResponse);
						return;

					}
					// A completed page always has Data: a page the server sent without data is empty.
					if (melsanorResponse.Data != null)
					{
                        remObjs.AddRange(melsanorResponse.Data);
						// Both counters advance by the requested page size, not by the number of
						// items actually returned. Example: with a page size of 50 and a total of
						// 120, the requests use startIndex 0, 50 and 100, and the third page ends
						// the loop.
						startIndex = startIndex + RequestPageSize;
						runCount = runCount + RequestPageSize;
						// Keeps fetching pages until the requested count reaches the server's
						// Total, accumulating every page into remObjs. The final callback carries
						// the combined list in place of the last page.
						if (runCount < melsanorResponse.Total)
						{
							this.RetrieveAllHelper<T>(melsanorReqHandle, callback, filter, runCount, startIndex, remObjs, sinceTime);
							return;

						}
						else if(callback != null)
						{
							melsanorResponse.Status = MelsanorResponseStatus.Completed;
							// The sync time comes from the Date header of the last page's
							// response. It is -1 when that header is absent, which
							// RetrieveAllSince treats as "no since filter".
							melsanorResponse.Timestamp = LastSyncTimeHttp(response);
							melsanorResponse.Data = remObjs;
							callback(melsanorResponse);
						}
					}
				}
				);
		}
		
		/// <summary>
		/// Get the last sync time for the collection.
		/// </summary>
		/// <param name="response">Httpresponse object which contains the lastupdatetime as a header</param>
		/// <returns>Integer containing the last sync time</returns>
		private Int64 LastSyncTimeHttp(HttpResponse response)
		{
			Int64 lastSyncTimeInt = -1;

			if (!String.IsNullOrEmpty(response.DateHeader))
			{
				IFormatProvider culture = new CultureInfo("en-US");
				// Parsed with the en-US culture so the date header reads the same whatever the
				// phone's current culture is.
				DateTime lastSyncTime = DateTime.Parse(response.DateHeader, culture);

				// Converts to UTC before subtracting the epoch. Example: a header of 1970-01-01
				// 00:00:01 GMT gives 1000 ms.
				lastSyncTimeInt = ((lastSyncTime.ToUniversalTime().Ticks - UnixEpochTicks) / TimeSpan.TicksPerMillisecond);
			}
			return lastSyncTimeInt;
		}


		private void MultiRegisterHelper<T>(MelsanorRequestHandle melsanorReqHandle, 
									List<T> localObjects, 
                                    Action<MelsanorMultiCreateResponse<T>> callback, 
									MelsanorMultiCreateResponse<T> melsanorMCResponse, 
									Int32 index,
									Int32 range) 
			where T : MelsanorObject, new()
		{

			// Construct the URL for this request, e.g.: http://host.example/melsanor/v20/beacon?clientTime=123456789
			string requestUrl = String.Format("{0}/{1}?clientTime={2}", httpClient.ServiceUrl, MelsanorObject.MelsanorTypeName(typeof(T)), Timestamp());

			// Build out this request
			HttpRequest request = new HttpRequest(Method.POST, requestUrl);

			var multiCreateRequest = new MelsanorMultiCreateRequestStructure<T>();
			multiCreateRequest.data = localObjects.GetRange(index, range);

            request.Payload = MelsanorJsonConverter.Serialize(multiCreateRequest);

			melsanorReqHandle.WebRequest = httpClient.ExecuteAsync(request, (HttpResponse response) =>
			{
				var melsanorResponse = HttpResponseToMelsanorMultiPostListResponse<T>(response);
				// Status and error fields are copied from whichever batch response is current.
				// Data and Errors are appended, so the running response keeps growing across the
				// recursive calls.
				melsanorMCResponse.RequestHandle = melsanorReqHandle;
				// Folds each batch's status into the running response. The first condition copies
				// the batch status only while the running status is still None. The
				// second overwrites it whenever a batch did not complete, so the result reports
				// the last failing batch. A batch that completes after an earlier failure leaves
				// the earlier failure in place.
				if ((melsanorMCResponse.Status != melsanorResponse.Status && melsanorMCResponse.Status == MelsanorResponseStatus.None)
						|| melsanorResponse.Status != MelsanorResponseStatus.Completed)
				{
					melsanorMCResponse.Status = melsanorResponse.Status;
					melsanorMCResponse.ErrorException = melsanorResponse.ErrorException;
					melsanorMCResponse.ErrorMessage = melsanorResponse.ErrorMessage;
					melsanorMCResponse.ServerErrorCode = melsanorResponse.ServerErrorCode;
					melsanorMCResponse.ServerErrorMessage = melsanorResponse.ServerErrorMessage;
					melsanorMCResponse.HttpStatusCode = melsanorResponse.HttpStatusCode;
					melsanorMCResponse.HttpStatusDescription = melsanorResponse.HttpStatusDescription;
				}
				if(melsanorResponse.Data != null)
					melsanorMCResponse.Data.AddRange(melsanorResponse.Data);
				if (melsanorResponse.Errors != null)
					melsanorMCResponse.Errors.AddRange(melsanorResponse.Errors);

				index = index + range;
				// Size of the next batch is whatever remains, capped at 30. Example: with 70
				// objects the batches are index 0 range 30, index 30 range 30, then index 60 range
				// 10. When index reaches the count the range becomes 0, but no further request is
				// made.
				range = (localObjects.Count() - index <= 30 )? (localObjects.Count() - index) : 30;
				// Each batch is sent only after the previous response arrives, so batches go out
				// strictly in order and their Data and Errors append in that order.
				if (index < localObjects.Count())
				{
					this.MultiRegisterHelper(melsanorReqHandle, localObjects, callback, melsanorMCResponse, index, range);
					return;
				}
				else if(callback != null)
				{
					callback(melsanorMCResponse);
				}

			});
		}

		#endregion Helper methods
	}
}
