using System;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EvvoLor.DataModel
{
    /// <summary>
    /// Base for all synced objects. Setters raise PropertyChanging before and PropertyChanged after
    /// a change, and only when the value really differs. LINQ to SQL change tracking relies on that
    /// order.
    /// </summary>
    [DataContract]
    [EvvoLor.MelsanorType("melsanorObject")]
    [EvvoLor.MelsanorSoftDelete(false)]
    public abstract class MelsanorObject : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// localId, locallyModified and deleted have no DataMember, so they are never sent to or
        /// read from the service.
        /// </summary>
        private int _localId;
        public int localId
        {
            get { return _localId; }
            // Internal setter: the local key is assigned inside the library, not by callers.
            internal set
            {
                if (_localId != value)
                {
                    NotifyPropertyChanging("localId");
                    _localId = value;
                    NotifyPropertyChanged("localId");
                }
            }
        }

        private bool _locallyModified;
        public bool locallyModified
        {
            get { return _locallyModified; }
            set 
            {
                if (_locallyModified != value)
                {
                    NotifyPropertyChanging("locallyModified");
                    _locallyModified = value;
                    NotifyPropertyChanged("locallyModified");
                }
            }
        }
       

        private string _id;
        /// <summary>
        /// EmitDefaultValue false leaves a null id out of the payload, so an object the service has
        /// not stored yet is sent without one.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public virtual string id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    NotifyPropertyChanging("id");
                    _id = value;
                    NotifyPropertyChanged("id");
                }
            }
        }

        private string _clientId;
        [DataMember(EmitDefaultValue = false)]
        public string clientId
        {
            // Assigned a new GUID on first read, so every object has a client-side identity before
            // the service gives it an id.
            get 
            {
                // This lazy assignment raises no change notifications even though the stored value
                // changes.
                if (_clientId == null)
                    _clientId = Guid.NewGuid().ToString();   
                return _clientId; 
            }
            set
            {
                if (_clientId != value)
                {
                    NotifyPropertyChanging("clientId");
                    _clientId = value;
                    NotifyPropertyChanged("clientId");
                }
            }
        }

        private string _instanceId;
        [DataMember(EmitDefaultValue = false)]
        public string instanceId
        {
            get { return _instanceId; }
            set
            {
                if (_instanceId != value)
                {
                    NotifyPropertyChanging("instanceId");
                    _instanceId = value;
                    NotifyPropertyChanged("instanceId");
                }
            }
        }

        private bool _deleted;
        public virtual bool deleted
        {
            get { return _deleted; }
            set
            {
                if (_deleted != value)
                {
                    NotifyPropertyChanging("deleted");
                    _deleted = value;
                    NotifyPropertyChanged("deleted");
                }
            }
        }

        private string _creatorId;
        [DataMember(EmitDefaultValue = false)]
        public string creatorId
        {
            get { return _creatorId; }
            set
            {
                if (_creatorId != value)
                {
                    NotifyPropertyChanging("creatorId");
                    _creatorId = value;
                    NotifyPropertyChanged("creatorId");
                }
            }
        }

        private long  _createdTime;
        /// <summary>
        /// With EmitDefaultValue false, a zero time is left out of the payload rather than sent as
        /// 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long createdTime
        {
            get { return _createdTime; }
            set
            {
                if (_createdTime != value)
                {
                    NotifyPropertyChanging("createdTime");
                    _createdTime = value;
                    NotifyPropertyChanged("createdTime");
                }
            }
        }


        private long _updatedTime;
        [DataMember(EmitDefaultValue = false)]
        public long updatedTime
        {
            get { return _updatedTime; }
            set
            {
                if (_updatedTime != value)
                {
                    NotifyPropertyChanging("updatedTime");
                    _updatedTime = value;
                    NotifyPropertyChanged("updatedTime");
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Both notifiers do nothing while no handler is subscribed.
        /// </summary>
        internal void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;
        internal void NotifyPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the Name of the first MelsanorTypeAttribute found, or an empty string when there
        /// is none. The inherit flag is true, so base classes are searched as well.
        /// </summary>
        public static string MelsanorTypeName(System.Type type)
        {
            string name = "";
            foreach (var attr in type.GetCustomAttributes(typeof(MelsanorTypeAttribute), true))
            {
                var typeAttr = attr as MelsanorTypeAttribute;
                if (typeAttr != null)
                {
                    name = typeAttr.Name;
                    break;
                }
            }
            return name;
        }

        /// <summary>
        /// Same lookup against the runtime type, so a subclass resolves through its own attributes.
        /// </summary>
        public string MelsanorTypeName()
        {
            string name = "";
            foreach (var attr in this.GetType().GetCustomAttributes(typeof(MelsanorTypeAttribute), true))
            {
                var typeAttr = attr as MelsanorTypeAttribute;
                if (typeAttr != null)
                {
                    name = typeAttr.Name;
                    break;
                }
            }
            return name;
        }
    }


    [DataContract]
    [MelsanorType("favoritesUser")]
    public class FavoritesUser : MelsanorObject
    {
        /// <summary>
        /// Hides the base id only to carry the required marker. Storage, notifications and the
        /// DataMember all remain on the base property.
        /// </summary>
        [MelsanorRequiredProperty]
        public new string id
        {
            get { return base.id; }
            set { base.id = value; }
        }

        private long _lastSyncTime;
        [DataMember(EmitDefaultValue = false)]
        public long lastSyncTime
        {
            get { return _lastSyncTime; }
            set
            {
                if (_lastSyncTime != value)
                {
                    NotifyPropertyChanging("lastSyncTime");
                    _lastSyncTime = value;
                    NotifyPropertyChanged("lastSyncTime");
                }
            }
        }

     }
}

namespace EvvoLor
{
    #region Attributes

    /// <summary>
    /// MELSANOR types must be distinguished by a name. This attribute must be applied to every MelsanorObject subtype.
    /// <para>For example if you wish to create an Car object, then make the class Car derive from MelsanorObject, and put this attribute over the class declaration with the name parameter set to "car".
    /// Case is ignored.</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MelsanorTypeAttribute : Attribute
    {
        /// <summary>
        /// The name is stored exactly as given. The documented rule that case is ignored must be
        /// applied by whoever reads Name.
        /// </summary>
        private string _name;
        public MelsanorTypeAttribute(string name)
        {
            // Null or duplicate names are not checked here.
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }

    /// <summary>
    /// Applies on MelsanorObject-derived classes. If not specified, the class will support soft delete.
    /// Usage: to indicate that a class does NOT support soft delete - such that all MelsanorObjects of
    /// that class will be hard deleted from the backend. Specify the parameter as 'false'
    /// <para>[MelsanorSoftDelete(false)]</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MelsanorSoftDeleteAttribute : Attribute
    {
        /// <summary>
        /// Without this attribute a class supports soft delete. With [MelsanorSoftDelete(false)],
        /// objects of that class are hard deleted from the backend.
        /// </summary>
        private bool _softDelete;
        public MelsanorSoftDeleteAttribute(bool softDelete)
        {
            _softDelete = softDelete;
        }

        public bool SupportsSoftDelete
        {
            get { return _softDelete; }
        }
    }

    /// <summary>
    /// <para>Indicates that the Property attribute in JSON metadata is marked as  required.</para>
    /// Applies on public instance properties (non-ref non-primitives, those lists are automatically
    /// excluded from this requirement.
    /// <para>Usage:</para>
    /// <para>[MelsanorReferenceAttribute]
    /// [MelsanorRequiredProperty]
    /// public Account owner { get; set; }</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MelsanorRequiredPropertyAttribute : Attribute
    {
    }
    #endregion
}
