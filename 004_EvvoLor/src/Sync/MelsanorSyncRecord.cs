/*
 * Maps one LINQ to SQL table row holding a creatorId, a type and a lastSyncTime, keyed by a
 * database-generated id. Each setter ignores a value equal to the current one. Otherwise it raises
 * PropertyChanging before storing the value and PropertyChanged after, which lets a DataContext
 * see edits as they happen.
 */
using System.ComponentModel;
using System.Data;
using System.Data.Linq.Mapping;

namespace EvvoLor.Sync
{
    [Table]
    public class MelsanorSyncRecord : INotifyPropertyChanged, INotifyPropertyChanging
    {
        private int _id;
        /// <summary>
        /// The database generates id on insert, and AutoSync.OnInsert copies that value back into
        /// this property afterwards; before the record is submitted, id holds its default of 0.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true,
                DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int id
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

        private string _creatorId;
        [Column]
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

        private string _type;
        [Column(CanBeNull = true)]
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

        private long _lastSyncTime;
        [Column(CanBeNull = true)]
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

        public event PropertyChangedEventHandler PropertyChanged;

        internal void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check keeps the call from failing if
            // the last subscriber detaches between the check and the invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised before each field write, so a LINQ to SQL DataContext listening here can record
        /// an object's original state before the edit.
        /// </summary>
        internal void NotifyPropertyChanging(string propertyName)
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (null != handler)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
