/*
 * Maps one locally stored record to a LINQ to SQL table and keeps it in step with change tracking.
 * Each mapped setter compares the incoming value with its backing field. Only when they differ
 * does it raise PropertyChanging, store the value, then raise PropertyChanged, so a tracking
 * context can capture the old value before it is overwritten. The database assigns localId on
 * insert, while data holds a serialized form of the model in an NTEXT column. The melsanorObject
 * reference is not stored in the table, so it stays null on rows the context loads.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using EvvoLor.DataModel;


namespace EvvoLor.DataContext
{
    /// <summary>
    /// With no Name given, the mapped table takes the class name.
    /// </summary>
    [Table()]
    public class MelsanorDataObject : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// LINQ to SQL creates loaded rows through this constructor and then fills the mapped
        /// members, so melsanorObject is left at its default.
        /// </summary>
        public MelsanorDataObject() { }

        /// <summary>
        /// clientId is not among the parameters and remains null; because the events have no
        /// subscribers yet, the setters called below raise nothing.
        /// </summary>
        public MelsanorDataObject(int localId, string creatorId, string type, bool locallyModified,
            string id, bool deleted, string data, MelsanorObject melsanorObject)
        {
            this.localId = localId;
            this.creatorId = creatorId;
            this.type = type;
            this.locallyModified = locallyModified;
            this.id = id;
            this.deleted = deleted;
            this.data = data;
            this.melsanorObject = melsanorObject;
        }

        // Implement INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised after each changed value is stored; with no handlers attached the call does
        /// nothing.
        /// </summary>
        internal void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        // Implement INotifyPropertyChanging interface
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Must run before the backing field changes so a tracking context can record the old
        /// value.
        /// </summary>
        internal void NotifyPropertyChanging(string propertyName)
        {
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        // Pk
        private int _localId;
        /// <summary>
        /// Identity column: the database fills the value, and AutoSync.OnInsert reads it back into
        /// the object after the insert is submitted, so a value set beforehand is replaced.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int localId
        {
            get { return _localId; }
            internal set
            {
                // Assigning the current value again raises no events, so it does not mark the row
                // as changed; every setter here follows the same pattern.
                if (_localId != value)
                {
                    NotifyPropertyChanging("localId");
                    _localId = value;
                    NotifyPropertyChanged("localId");
                }
            }
        }

        // The user who created the first local instance of this object
        private string _creatorId;
        [Column]
        public string creatorId
        {
            get { return _creatorId; }
            set
            {
                // String inequality compares contents, so assigning an equal string built
                // elsewhere is not counted as a change.
                if (_creatorId != value)
                {
                    NotifyPropertyChanging("creatorId");
                    _creatorId = value;
                    NotifyPropertyChanged("creatorId");
                }
            }
        }

        // The branch/type of this item
        private string _type;
        [Column]
        public string type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    NotifyPropertyChanging("type");
                    _type = value;
                    NotifyPropertyChanged("type");
                }
            }
        }

        // Has this data been modified locally?
        private bool _locallyModified;
        [Column]
        public bool locallyModified
        {
            get { return _locallyModified; }
            // The setter is internal, so code outside the assembly can read this flag but not
            // change it.
            internal set
            {
                if (_locallyModified != value)
                {
                    NotifyPropertyChanging("locallyModified");
                    _locallyModified = value;
                    NotifyPropertyChanged("locallyModified");
                }
            }
        }

        // The current id of the data
        private string _id;
        [Column]
        public string id
        {
            get { return _id; }
            internal set
            {
                if (_id != value)
                {
                    NotifyPropertyChanging("id");
                    _id = value;
                    NotifyPropertyChanged("id");
                }
            }
        }

        // The id of the file before being uploaded online
        private string _clientId;
        [Column]
        public string clientId
        {
            get { return _clientId; }
            internal set
            {
                if (_clientId != value)
                {
                    NotifyPropertyChanging("clientId");
                    _clientId = value;
                    NotifyPropertyChanged("clientId");
                }
            }
        }

        // Marks this item for deletion locally and on other devices
        private bool _deleted;
        [Column]
        public bool deleted
        {
            get { return _deleted; }
            internal set
            {
                if (_deleted != value)
                {
                    NotifyPropertyChanging("deleted");
                    _deleted = value;
                    NotifyPropertyChanged("deleted");
                }
            }
        }

        // Internal data used to serialize the datamodel
        private String _data;
        /// <summary>
        /// UpdateCheck.Never keeps this large text column out of the concurrency check on updates;
        /// the attribute still maps it although the property is internal.
        /// </summary>
        [Column(DbType = "NTEXT NOT NULL", UpdateCheck = UpdateCheck.Never)]
        internal String data
        {
            get { return _data; }
            set
            {
                if (_data != value)
                {
                    NotifyPropertyChanging("data");
                    _data = value;
                    NotifyPropertyChanged("data");
                }
            }
        }

        // Reference to the actual datamodel
        private MelsanorObject _melsanorObject;
        /// <summary>
        /// Without a Column attribute this reference lives only in memory; only data reaches the
        /// table.
        /// </summary>
        public MelsanorObject melsanorObject
        {
            get { return _melsanorObject; }
            set
            {
                // The casts force a reference comparison, so any overloaded == on MelsanorObject
                // is bypassed and a different but equal instance still raises both events.
                if (_melsanorObject != value)
                {
                    NotifyPropertyChanging("melsanorObject");
                    _melsanorObject = value;
                    NotifyPropertyChanged("melsanorObject");
                }
            }
        }
    }
}
