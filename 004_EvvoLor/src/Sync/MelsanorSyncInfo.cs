/*
 * Reads and writes one sync record per user and MELSANOR type name, holding the last sync time as
 * a long. Both public methods go through Find; UpdateLastSyncTime inserts a record only when Find
 * returns none, so repeated updates for the same pair change that one record.
 */
using System.Linq;
using EvvoLor.DataContext;
using EvvoLor.DataModel;

namespace EvvoLor.Sync
{
    /// <summary>
    /// The last sync time per user and MELSANOR type, kept in SyncRecords.
    /// </summary>
    internal class MelsanorSyncInfo
    {
        private readonly MelsanorDataContext melsanorDB;

        public MelsanorSyncInfo(MelsanorDataContext melsanorDB)
        {
            this.melsanorDB = melsanorDB;
        }

        /// <summary>
        /// 0 when nothing was recorded for this user and type.
        /// </summary>
        public long RetrieveLastSyncTime<T>(string userId) where T : MelsanorObject
        {
            MelsanorSyncRecord record = Find<T>(userId);
            return record == null ? 0 : record.lastSyncTime;
        }

        public void UpdateLastSyncTime<T>(string userId, long lastSyncTime) where T : MelsanorObject
        {
            MelsanorSyncRecord record = Find<T>(userId);
            if (record == null)
            {
                // Only the key fields are set here; lastSyncTime is set below for new and existing
                // records alike, and one SubmitChanges saves either.
                record = new MelsanorSyncRecord { creatorId = userId, type = MelsanorObject.MelsanorTypeName(typeof(T)) };
                melsanorDB.SyncRecords.InsertOnSubmit(record);
            }
            record.lastSyncTime = lastSyncTime;
            melsanorDB.SubmitChanges();
        }

        private MelsanorSyncRecord Find<T>(string userId) where T : MelsanorObject
        {
            string type = MelsanorObject.MelsanorTypeName(typeof(T));
            return melsanorDB.SyncRecords.FirstOrDefault(r => r.creatorId == userId && r.type == type);
        }
    }
}
