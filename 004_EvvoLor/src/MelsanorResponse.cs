using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;



namespace EvvoLor
{
    /// <summary>
    /// <para>Base class for MelsanorResponses.</para> 
    /// MelsanorResponses encapsulates Melsanor system responses and errors.
    /// </summary>
    public abstract class MelsanorResponseBase
    {
        /// <summary>
        /// The default is the first MelsanorResponseStatus member until a status is assigned.
        /// </summary>
        private MelsanorResponseStatus _responseStatus;

        /// <summary>
        /// Status of the response. If it is Completed, then the response is comppletely successful.
        /// If it is Error, then there was a problem completing the response.
        /// </summary>
        public MelsanorResponseStatus Status
        {
            get { return _responseStatus; }
            set { _responseStatus = value; }
        }

        /// <summary>
        /// Error message of the response if Status is Error.
        /// </summary>
        public String ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Exception that caused the problem of the response if Status is Error.
        /// </summary>
        public Exception ErrorException
        {
            get;
            set;
        }

        /// <summary>
        /// HTTP status of the response if Status is Error.
        /// </summary>
        public System.Net.HttpStatusCode HttpStatusCode
        {
            get;
            set;
        }

        /// <summary>
        /// HTTP status description of the response if Status is Error.
        /// </summary>
        public string HttpStatusDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Error message from the server if Status is Error.
        /// </summary>
        public String ServerErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// The MELSANOR error code. If the request failed, this is an indicator of the reason.
        /// </summary>
        public String ServerErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// The handle of the request that this response was sent to
        /// </summary>
        public MelsanorRequestHandle RequestHandle
        {
            get;
            set;
        }

        /// <summary>
        /// Internal, so callers outside the assembly cannot see it. The copy constructor carries it
        /// over with the other fields.
        /// </summary>
        internal Int64 Timestamp
        {
            get;
            set;
        }

        /// <summary>
        /// Only acts when Status is not Completed; a completed response returns at once.
        /// </summary>
        internal void PrettyPrintError()
        {
            if (this.Status != MelsanorResponseStatus.Completed)
            {
                try { Assembly currentAssembly = Assembly.GetExecutingAssembly(); var assemblyName = currentAssembly.FullName.Split(',')[0]; }
                catch (Exception) { }

                System.Exception e = this.ErrorException;
                String error = this.ServerErrorCode;
            }
        }
    }

    /// <summary>
    /// <para>MelsanorResponse: the basic response.</para> 
    /// Used for runtime responses that do not return data.
    /// </summary>
    public class MelsanorResponse : MelsanorResponseBase
    {
        public MelsanorResponse()
        {
            
        }

        /// <summary>
        /// With a null other, every field keeps its default. Otherwise fields are copied by
        /// reference, so the exception and request handle are shared with the source.
        /// </summary>
        public MelsanorResponse(MelsanorResponse other)
        {
            if(other != null)
            {
                this.Status = other.Status;
                this.ErrorMessage = other.ErrorMessage;
                this.ErrorException = other.ErrorException;
                this.HttpStatusCode = other.HttpStatusCode;
                this.HttpStatusDescription = other.HttpStatusDescription;
                this.ServerErrorMessage = other.ServerErrorMessage;
                this.ServerErrorCode = other.ServerErrorCode;
                this.RequestHandle = other.RequestHandle;
                this.Timestamp = other.Timestamp;
            }
            
		}
    }

    /// <summary>
    /// <para>MelsanorResponse<T>: to hold a MelsanorObject (or a subtype)</para> 
    /// Used for runtime responses that return a single MelsanorObject instance.
    /// </summary>
    public class MelsanorResponse<T> : MelsanorResponse
    {
        /// <summary>
        /// The data field of the response.
        /// </summary>
        public T Data
        {
            get;
            set;
        }

        /// <summary>
        /// Data starts as default(T), which is null for reference types, until it is assigned.
        /// </summary>
        public MelsanorResponse()
        {
        }
    }

    /// <summary>
    /// <para>MelsanorListResponse<T>: to hold a list of MelsanorObjects.</para> 
    /// Used for runtime responses that return lists of MelsanorObject.
    /// </summary>
    public class MelsanorListResponse<T> : MelsanorResponse
    {
        /// <summary>
        /// Data starts as an empty list, so callers can enumerate it without a null check even when
        /// nothing was returned.
        /// </summary>
        public MelsanorListResponse()
        {
            this.Data = new List<T>();
        }

        /// <summary>
        /// Total number of objects, contained in the List.
        /// </summary>
        public Int32 Total
        {
            get;
            set;
        }

        /// <summary>
        /// Starting index of the objects, contained in the List.
        /// </summary>
        public Int32 StartIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Number of objects, contained in the List.
        /// </summary>
        public Int32 Count
        {
            get;
            set;
        }

        /// <summary>
        /// The list of objects of the response.
        /// </summary>
        public List<T> Data
        {
            get;
            set;
        }
    }

    /// <summary>
    /// <para>MelsanorSynchronizeResponse: used when requesting sync operation.</para> 
    /// Used only for the MelsanorBackend.Synchronize call.
    /// </summary>
    public class MelsanorSynchronizeResponse<T> : MelsanorResponse
    {
        /// <summary>
        /// Chains to this(null), which gives a default status and three empty lists.
        /// </summary>
        public MelsanorSynchronizeResponse() : this(null)
        {

        }

        public MelsanorSynchronizeResponse(MelsanorResponse other) : base(other)
        {
            // The as cast yields null when other is only a plain MelsanorResponse; that case falls
            // back to new empty lists.
            MelsanorSynchronizeResponse<T> sync = other as MelsanorSynchronizeResponse<T>;

            if(sync == null)
            {
                this.New = new List<T>();
                this.Updated = new List<T>();
                this.Deleted = new List<T>();
            }
            else
            {
                // The lists are shared, not copied. Adding to New here also changes sync.New.
                this.New = sync.New;
                this.Updated = sync.Updated;
                this.Deleted = sync.Deleted;
            }
        }

        /// <summary>
        /// List of objects that have been added since last Synchronize call.
        /// </summary>
        public List<T> New
        {
            get;
            set;
        }

        /// <summary>
        /// List of objects that have been modified since last Synchronize call.
        /// </summary>
        public List<T> Updated
        {
            get;
            set;
        }

        /// <summary>
        /// List of objects that have been removed since last Synchronize call.
        /// </summary>
        public List<T> Deleted
        {
            get;
            set;
        }
    }

    /// <summary>
    /// <para>MelsanorMultiCreateAggrError: Indicates aggregate error during MelsanorMultiCreateError.</para> 
    /// </summary>
    [DataContractAttribute]
    public class MelsanorMultiCreateAggrError
    {
        /// <summary>
        /// Attribute Name. This corresponds to the attributeName from the Input(JSON) JSON object passed as part of the request.
        /// </summary>
        [DataMember]
        public string attributeName { get; set; }


        /// <summary>
        /// Description of error.
        /// </summary>
        [DataMember]
        public string description { get; set; }

        /// <summary>
        /// Property Name.    This corresponds to the propertyName from the Input(JSON) JSON object passed as part of the request.
        /// </summary>
        [DataMember]
        public string offendingPropertyName { get; set; }
    }

    /// <summary>
    /// <para>MelsanorMultiCreateError: Indicates Error which may have occured while trying to create an instance of an primary managed object during MultiCreate operation.</para> 
    /// </summary>
    [DataContractAttribute]
    public class MelsanorMultiCreateError
    {
        /// <summary>
        /// Error for the current object. The responseCode corresponds to the same code which would have otherwise been sent if the single create operation was executed
        /// </summary>
        [DataMember]
        public int responseCode { get; set; }

        /// <summary>
        /// Update Instance Id for this request. This corresponds to the same unique object Id which could have been provided in the Input(JSON) JSON object passed as part of the request.
        /// </summary>
        [DataMember]
        public string instanceId { get; set; }

        /// <summary>
        /// This indicates the error code corresponding to the same error which would have otherwise been sent if the single create operation was executed.
        /// </summary>
        [DataMember]
        public string errorCode { get; set; }


        /// <summary>
        /// Optional aggregateErrors created with details of errors associated with a set of ManagedObject instances.This error may have occured while creating an aggregate instance of a subordinated managed object as part of separate MultiCreate operation.
        /// </summary>
        [DataMember]
        public List<MelsanorMultiCreateAggrError> aggregateErrors { get; set; }
    }


    /// <summary>
    /// <para>MelsanorMultiResponse: Used when requesting multi-create operation</para> 
    /// Used only for the MelsanorBackend.MultiCreate call.
    /// </summary>
    public class MelsanorMultiCreateResponse<T> : MelsanorResponse
    {
        /// <summary>
        /// Both lists start empty. A response with errors but no created objects still has a
        /// non-null Data.
        /// </summary>
        public MelsanorMultiCreateResponse()
        {
            this.Data = new List<T>();
            this.Errors = new List<MelsanorMultiCreateError>();
        }

        /// <summary>
        /// List of successfully added primary instances MultiCreate. A successful addition of child objects is no indication that their corresponding update operation on the parent has resulted in our original relationship value to be successfully updated on the parent.
        /// </summary>
        public List<T> Data { get; set; }
        
        /// <summary>
        /// List of errors which may have occured while inserting related objects.
        /// </summary>
        public List<MelsanorMultiCreateError> Errors { get; set; }
    }
}
