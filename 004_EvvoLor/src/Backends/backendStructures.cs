/*
 * Serializable data-contract shapes for backend exchanges: a list wrapped in data for multi-create
 * requests, a response that pairs created items with errors, a list page carrying counts, and an
 * error carrying a message and a code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EvvoLor.Backends
{
    [DataContract]
    public class MelsanorMultiCreateRequestStructure<T>
    {
        /// <summary>
        /// No DataMember sets a Name, so each member is serialized under its property name exactly
        /// as written, lower case included.
        /// </summary>
        [DataMember]
        public List<T> data { get;set; }
    }

    // represents a list create result
    [DataContract]
    public class MelsanorMultiCreateResponseStructure<T>
    {
        [DataMember]
        public List<T> data { get; set; }
        [DataMember]
        public List<MelsanorMultiCreateError> errors { get; set; }
    }

    [DataContract]
    public class MelsanorListStructure<T>
    {
        [DataMember]
        public int total { get; set; }
        [DataMember]
        public int startIndex {get;set;}

        [DataMember]
        public int count { get; set; }

        [DataMember]
        public List<T> data { get; set; }
    }

    [DataContract]
    public class MelsanorErrorStructure
    {
        [DataMember]
        public string errorMessage { get;set; }

        [DataMember]
        public string errorCode { get; set; }
    }
}
