using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using EvvoLor.DataModel;
namespace EvvoLor.DataContext.Version1
{
    /// <summary>
    /// LINQ to SQL table row for the DataObjects table
    /// (a wrapper around MelsanorObject).
    /// </summary>
    [Table]
    public class MelsanorDataObject
    {
        /// <summary>
        /// LINQ to SQL needs a parameterless constructor to build rows it reads from the table.
        /// </summary>
        public MelsanorDataObject()
        {
        }

        /// <summary>
        /// Constructor used during migration
        /// </summary>
        /// <param name="localId"></param>
        /// <param name="creatorId"></param>
        /// <param name="type"></param>
        /// <param name="melsanorObject"></param>
        /// <param name="locallyModified"></param>
        /// <param name="id"></param>
        /// <param name="deleted"></param>
        /// <param name="data"></param>
        public MelsanorDataObject(int localId, string creatorId, string type, bool locallyModified, string id, bool deleted, string data, MelsanorObject melsanorObject)
        {
            // Copies every field from the old row as it is. localId is database-generated and
            // refreshed on insert, so the stored key comes from the identity column.
            this.localId = localId;
            // Null is allowed here; the column has no NOT NULL type.
            this.creatorId = creatorId;
            this.type = type;
            this.locallyModified = locallyModified;
            this.id = id;
            this.deleted = deleted;
            this.data = data;
            this.melsanorObject = melsanorObject;
        }


        /// <summary>
        /// Local generated ID for the MelsanorObject.
        /// </summary>
        private int _localId;

        /// <summary>
        /// Local generated ID for the MelsanorObject.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity",
                 CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int localId
        {
            // localId is the identity primary key. AutoSync.OnInsert reads the generated value
            // back into this object after an insert.
            get
            {
                return this._localId;
            }
            // Only code in this assembly can set the key; LINQ to SQL fills it when it loads or
            // inserts a row.
            internal set
            {
                // These setters raise no change notifications, so the equality check only skips a
                // redundant assignment.
                if ((this._localId != value))
                {
                    this._localId = value;
                }
            }
        }

        /// <summary>
        /// the creators user id..
        /// </summary>
        private string _creatorId;

        /// <summary>
        /// Plain Column mapping. The type is inferred from string and stays nullable, unlike data.
        /// </summary>
        [Column]
        public string creatorId
        {
            get
            {
                return this._creatorId;
            }
            set
            {
                if ((this._creatorId != value))
                {
                    this._creatorId = value;
                }
            }
        }

        /// <summary>
        /// The type, derived from the MelsanorObject.
        /// </summary>
        private string _type;

        /// <summary>
        /// The type, derived from the MelsanorObject.
        /// </summary>
        [Column]
        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                if ((this._type != value))
                {
                    this._type = value;
                }
            }
        }

        /// <summary>
        /// <para>To track if the object has been modified</para>
        /// locally.
        /// </summary>
        private bool _locallyModified;

        /// <summary>
        /// To track if the object has been modified locally.
        /// </summary>
        [Column]
        public bool locallyModified
        {
            get
            {
                return this._locallyModified;
            }
            internal set
            {
                if ((this._locallyModified != value))
                {
                    this._locallyModified = value;
                }
            }
        }

        /// <summary>
        /// Remote assigned ID, this should be synced with the
        /// corresponding MelsanorObject.
        /// </summary>
        private string _id;

        /// <summary>
        /// Remote assigned ID, this should be synced with the
        /// corresponding MelsanorObject.
        /// </summary>
        [Column]
        public string id
        {
            get
            {
                return this._id;
            }
            internal set
            {
                if ((this._id != value))
                {
                    this._id = value;
                }
            }
        }

        /// <summary>
        /// To track the remote status of the MelsanorObject.
        /// </summary>
        private bool _deleted;

        /// <summary>
        /// To track the remote status of the MelsanorObject.
        /// </summary>
        [Column]
        public bool deleted
        {
            get
            {
                return this._deleted;
            }
            internal set
            {
                if ((this._deleted != value))
                {
                    this._deleted = value;
                }
            }
        }

        /// <summary>
        /// The data of the MelsanorObject in string format (i.e. serialized).
        /// </summary>
        private string _data;

        /// <summary>
        /// The data of the MelsanorObject in string format (i.e. serialized).
        /// </summary>
        [Column(DbType = "NTEXT NOT NULL", UpdateCheck = UpdateCheck.Never)]
        internal string data
        {
            get
            {
                return this._data;
            }
            set
            {
                if ((this._data != value))
                {
                    this._data = value;
                }
            }
        }

        /// <summary>
        /// melsanorObject has no Column attribute. It is never stored and only lives in memory with the
        /// loaded row.
        /// </summary>
        private MelsanorObject _melsanorObject;

        /// <summary>
        /// The MELSANOR object that this instance wraps in datbase.
        /// </summary>
        public MelsanorObject melsanorObject
        {
            get
            {
                return this._melsanorObject;
            }
            set
            {
                if ((this._melsanorObject != value))
                {
                    this._melsanorObject = value;
                }
            }
        }
    }
}
