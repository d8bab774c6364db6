using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using EvvoLor;
using EvvoLor.DataContext;
using EvvoLor.DataModel;

namespace Tests.Melsanor
{
    [DataContract]
    [MelsanorType("note")]
    [MelsanorSoftDelete(true)]
    public class Note : MelsanorObject
    {
        [DataMember]
        public string text { get; set; }
    }

    [DataContract]
    [MelsanorType("tag")]
    [MelsanorSoftDelete(false)]
    public class Tag : MelsanorObject
    {
        [DataMember]
        public string name { get; set; }
    }

    public static class Local
    {
        /// <summary>Points the library at a database file of its own, removed first.</summary>
        public static void UseDatabase(string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                foreach (var name in new[] { file, MelsanorDataContextBase.DBTempFile })
                    if (store.FileExists(name))
                        store.DeleteFile(name);
            }
            MelsanorDataContextBase.DBFile = file;
        }

        public static MelsanorClient Client(string userId = "user-1")
        {
            return new MelsanorClient(MelsanorEnvironment.InternalDevelopmentEnvironment) { UserId = userId };
        }

        public static MelsanorClient NewClient(string file, string userId = "user-1")
        {
            UseDatabase(file);
            return Client(userId);
        }
    }
}
