using System;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using EvvoLor.Sync;
using EvvoLor.DataModel;

namespace EvvoLor.DataContext.Version0
{
    /// <summary>
    /// LINQ to SQL implementation of the MelsanorDataObject.
    /// This class acts as the connection to the datbase for the
    /// DataObjects (wrappers around MelsanorObject) and the
    /// MelsanorSyncRecord as a part of the MelsanorDataContext.
    /// </summary>
    internal class MelsanorDataContextVersion0 : MigrateDataContextBase, IMigrationDataContext
    {
        /// <summary>
        /// Table MelsanorDataObjects, to store MELSANOR objects from the backend.
        /// </summary>
        public Table<MelsanorDataObject> DataObjects;

        /// <summary>
        /// Table MelsanorSyncRecords, to keep track of data changes on the backend.
        /// </summary>
        public Table<MelsanorSyncRecord> SyncRecords;

        /// <summary>
        /// A basic constructor for the data context to the SQL CE database.
        /// </summary>
        /// <param name="connectionString">the connection string to use for the connection.</param>
        public MelsanorDataContextVersion0(string connectionString)
            : base(connectionString)
        {
            
        }

        /// <summary>
        /// Version0 is the original schema version so migrate will always do nothing.
        /// </summary>
        /// <param name="NextSchemaVersion"></param>
        /// <returns></returns>
        public bool Migrate(int NextSchemaVersion)
        {
            // Version 0 is the first schema, so there is nothing to migrate from. The context only
            // records version 0 and always reports success.
            CurrentSchemaVersion = 0;
            
            return true;
        }

        /// <summary>
        /// Version1.Migrate calls this to decide whether old data must be copied. Any row in either
        /// table counts, whatever its deleted flag.
        /// </summary>
        public override bool CheckTablesAndData()
        {
            // Selects a constant because only the row count matters, not the contents.
            var dataQuery = from MelsanorDataObject o in DataObjects select true;
            var syncQuery = from MelsanorSyncRecord o in SyncRecords select true;
            // if any rows in the tables then we must migrate the schema.
            if (dataQuery.Count() > 0 || 
                syncQuery.Count() > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// LINQ to SQL table row of the original schema for the DataObjects table
    /// (a wrapper around MelsanorObject).
    /// </summary>
    [Table]
    public class MelsanorDataObject
    {
        /// <summary>
        /// Local generated ID for the MelsanorObject.
        /// </summary>
        private int _localId;

        /// <summary>
        /// The type, derived from the MelsanorObject.
        /// </summary>
        private string _type;

        /// <summary>
        /// To track if the object has been modified locally.
        /// </summary>
        private bool _locallyModified;

        /// <summary>
        /// Remote assigned ID.
        /// </summary>
        private string _id;

        /// <summary>
        /// To track the remote status of the MelsanorObject.
        /// </summary>
        private bool _deleted;

        /// <summary>
        /// The data of the MelsanorObject in string format (i.e. serialized).
        /// </summary>
        private string _data;

        /// <summary>
        /// Not mapped to a column. It is null on every row read from the database, so the migration
        /// copies whatever this field holds.
        /// </summary>
        private MelsanorObject _melsanorObject;

        /// <summary>
        /// Same identity key as Version 1. This schema has no creatorId column, which is the
        /// difference the migration fills with null.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity",
                 CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int localId
        {
            get
            {
                return this._localId;
            }
            internal set
            {
                if ((this._localId != value))
                {
                    this._localId = value;
                }
            }
        }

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
        /// Unlike Version 1, data has no explicit NTEXT NOT NULL type here, so the column type
        /// comes from the default string mapping.
        /// </summary>
        [Column]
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

        public MelsanorDataObject()
        {
        }
    }
}
