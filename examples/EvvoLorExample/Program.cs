// Keeps shopping items in the local database and the MELSANOR service in sync.
// Needs the service: MELSANOR_SERVICE_URL=http://127.0.0.1:5080 (see README).
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using EvvoLor;
using EvvoLor.DataModel;

/// <summary>A MelsanorObject type of our own: named "shoppingItem", soft deleted.</summary>
[DataContract]
[MelsanorType("shoppingItem")]
[MelsanorSoftDelete(true)]
public class ShoppingItem : MelsanorObject
{
    [DataMember]
    public string name { get; set; }

    /// <summary>Sent to the service, so other devices learn of a soft delete.</summary>
    [DataMember]
    public new bool deleted { get { return base.deleted; } set { base.deleted = value; } }
}

static class Program
{
    /// <summary>The library's local database file in the isolated store.</summary>
    const string DatabaseFile = "melsanor.sdf";

    static void Main()
    {
        if (Environment.GetEnvironmentVariable("MELSANOR_SERVICE_URL") == null)
        {
            Console.WriteLine("Set MELSANOR_SERVICE_URL to the service's address, e.g. http://127.0.0.1:5080");
            return;
        }
        string userId = "example-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        FreshDatabase();
        var client = new MelsanorClient(MelsanorEnvironment.ExternalTestingEnvironment) { UserId = userId };

        var milk = Call<MelsanorResponse<ShoppingItem>>(cb => client.Register(new ShoppingItem { name = "milk" }, cb));
        Console.WriteLine($"registered {milk.Data.name}: id {milk.Data.id}, local id {milk.Data.localId}");
        var items = Enumerable.Range(1, 35).Select(i => new ShoppingItem { name = "item " + i }).ToList();
        var list = Call<MelsanorMultiCreateResponse<ShoppingItem>>(cb => client.Register(items, cb));
        Console.WriteLine($"registered a list: {list.Status}, {list.Data.Count(i => i.id != null)} of {items.Count} got ids");

        // With both scopes the callback answers twice: from the local database, then from the service.
        var all = Call<MelsanorListResponse<ShoppingItem>>(cb => client.RetrieveAll(cb), answers: 2);
        Console.WriteLine($"retrieved {all.Data.Count} items");

        milk.Data.name = "oat milk";
        Console.WriteLine($"updated: {Call<MelsanorResponse<ShoppingItem>>(cb => client.Update(milk.Data, cb)).Data.name}");
        Console.WriteLine($"deleted {items[0].name}: {Call<MelsanorResponse>(cb => client.Delete(items[0], cb)).Status}");

        var mistake = Call<MelsanorResponse<ShoppingItem>>(cb => client.RetrieveById<ShoppingItem>("", cb));
        Console.WriteLine($"retrieving by an empty id: {mistake.Status}, {mistake.ErrorException.GetType().Name}: {mistake.ErrorMessage}");

        // A second device: a fresh local database for the same user.
        FreshDatabase();
        var second = new MelsanorClient(MelsanorEnvironment.ExternalTestingEnvironment) { UserId = userId };
        Print("second client, first sync", Call<MelsanorSynchronizeResponse<ShoppingItem>>(cb => second.Synchronize<ShoppingItem>(cb)));

        // Changes made on the service only, then seen by the next sync.
        var known = Call<MelsanorListResponse<ShoppingItem>>(cb => second.RetrieveAll(cb, OperationScope.LocalScope)).Data;
        var bread = known.First(i => i.name == "item 2");
        bread.name = "bread";
        Call<MelsanorResponse<ShoppingItem>>(cb => second.Update(bread, cb, OperationScope.RemoteScope));
        Call<MelsanorResponse>(cb => second.Delete(known.First(i => i.name == "item 3"), cb, OperationScope.RemoteScope));
        second.Register(new ShoppingItem { name = "eggs" }, r => { }, OperationScope.LocalScope);
        Print("second client, next sync", Call<MelsanorSynchronizeResponse<ShoppingItem>>(cb => second.Synchronize<ShoppingItem>(cb)));
    }

    static void Print(string title, MelsanorSynchronizeResponse<ShoppingItem> sync)
    {
        Func<List<ShoppingItem>, string> names = l => string.Join(", ", l.Select(i => i.name).Take(5)) + (l.Count > 5 ? ", ..." : "");
        Console.WriteLine($"{title}: {sync.Status}");
        Console.WriteLine($"  new ({sync.New.Count}): {names(sync.New)}");
        Console.WriteLine($"  updated ({sync.Updated.Count}): {names(sync.Updated)}");
        Console.WriteLine($"  deleted ({sync.Deleted.Count}): {names(sync.Deleted)}");
    }

    static void FreshDatabase()
    {
        using (var store = IsolatedStorageFile.GetUserStoreForApplication())
        {
            if (store.FileExists(DatabaseFile))
                store.DeleteFile(DatabaseFile);
        }
    }

    /// <summary>Makes the call and waits for its callback to have answered the given number of times.</summary>
    static T Call<T>(Action<Action<T>> call, int answers = 1) where T : MelsanorResponse
    {
        var received = new List<T>();
        using (var done = new ManualResetEventSlim())
        {
            call(r => { lock (received) { received.Add(r); if (received.Count == answers) done.Set(); } });
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The service did not answer.");
        }
        T last = received.Last();
        if (last.Status != MelsanorResponseStatus.Completed && !string.IsNullOrEmpty(last.ServerErrorCode))
            Console.WriteLine($"  service error {last.ServerErrorCode}: {last.ServerErrorMessage}");
        return last;
    }
}
