/*
 * Defines the two stored types used by the EvvoLor tests and the Local helper that every test goes
 * through. Local starts the in-process service, selects a database file and builds clients. Note
 * and Tag differ in their MelsanorSoftDelete marking, which decides whether Delete keeps a flagged
 * row or removes it.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using EvvoLor;
using EvvoLor.DataContext;
using EvvoLor.DataModel;
using MelsanorService;
using Xunit;

namespace Tests.Melsanor
{
    [DataContract]
    [MelsanorType("note")]
    [MelsanorSoftDelete(true)]
    public class Note : MelsanorObject
    {
        [DataMember]
        public string text { get; set; }

        /// <summary>
        /// Redeclares the base deleted flag with DataMember so it is part of Note's data contract;
        /// get and set pass straight through to the base property.
        /// </summary>
        [DataMember]
        public new bool deleted { get { return base.deleted; } set { base.deleted = value; } }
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
        /// <summary>The service stand-in, in this process; every client of the tests talks to it.</summary>
        public static readonly MelsanorServiceHost Service;

        /// <summary>
        /// Runs once, before the first use of any member of Local.
        /// </summary>
        static Local()
        {
            // Port 0 asks the OS for a free loopback port. The listener is stopped again so the
            // host can bind that port number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Service = new MelsanorServiceHost(port);
            // Sets MELSANOR_SERVICE_URL to the host's URL before any test creates a client.
            Environment.SetEnvironmentVariable("MELSANOR_SERVICE_URL", Service.Url);
        }

        /// <summary>Makes the call and waits for its callback to have answered the given number of times; returns the last answer.</summary>
        public static T Wait<T>(Action<Action<T>> call, int answers = 1)
        {
            var received = new List<T>();
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                // The lock covers callbacks arriving on other threads. done is set only when the
                // count reaches answers exactly, and a missing answer fails the test after 20
                // seconds.
                call(r => { lock (received) { received.Add(r); if (received.Count == answers) done.Set(); } });
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)), "no answer");
            }
            return received.Last();
        }

        /// <summary>Points the library at a database file of its own, removed first.</summary>
        public static void UseDatabase(string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // DBTempFile is removed as well, so nothing left from an earlier test carries into
                // this one.
                foreach (var name in new[] { file, MelsanorDataContextBase.DBTempFile })
                    if (store.FileExists(name))
                        store.DeleteFile(name);
            }
            // DBFile is static, so every client created afterwards, including later Local.Client
            // calls, opens this file.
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
