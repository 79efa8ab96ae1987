// Tests of the network layer (src/InterMsg) against the game-server stand-in: requests on the wire, server messages
// decoded into what their handlers cast to and applied to InterClient's state, and the connection events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using InterMsg;
using Xunit;

[Collection("EngineLoop")]
public class NetworkTests : IDisposable
{
    // Records every InterClientEvent raised (name, param), in order.
    class Recorder : IDisposable
    {
        readonly List<KeyValuePair<string, object>> events = new List<KeyValuePair<string, object>>();
        readonly List<KeyValuePair<EventInfo, Action<object>>> subscribed = new List<KeyValuePair<EventInfo, Action<object>>>();

        public Recorder()
        {
            foreach (EventInfo e in typeof(InterClientEvent).GetEvents(BindingFlags.Public | BindingFlags.Static))
            {
                string name = e.Name;
                Action<object> h = p => { lock (events) { events.Add(new KeyValuePair<string, object>(name, p)); Monitor.PulseAll(events); } };
                e.AddEventHandler(null, h);
                subscribed.Add(new KeyValuePair<EventInfo, Action<object>>(e, h));
            }
        }

        public List<string> Names { get { lock (events) return events.Select(e => e.Key).ToList(); } }

        // The param of the n-th (1-based) event of that name, waiting up to 5 s for it.
        public object WaitFor(string name, int n = 1)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            lock (events)
            {
                while (true)
                {
                    List<KeyValuePair<string, object>> found = events.Where(e => e.Key == name).ToList();
                    if (found.Count >= n)
                        return found[n - 1].Value;
                    TimeSpan left = end - DateTime.Now;
                    Assert.True(left > TimeSpan.Zero, "no " + name + " within 5 s; got " + string.Join(",", events.Select(e => e.Key)));
                    Monitor.Wait(events, left);
                }
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<EventInfo, Action<object>> s in subscribed)
                s.Key.RemoveEventHandler(null, s.Value);
        }
    }

    readonly Recorder recorder;
    readonly List<InterClient> clients = new List<InterClient>();
    readonly List<GameServer> servers = new List<GameServer>();

    public NetworkTests()
    {
        UnityEngine.EngineLoop.Reset();
        recorder = new Recorder();
    }

    public void Dispose()
    {
        foreach (InterClient c in clients) c.DestroyTheEnd();
        foreach (GameServer s in servers) s.Stop();
        recorder.Dispose();
        UnityEngine.EngineLoop.Reset();
    }

    GameServer Serve(string script)
    {
        GameServer server = GameServer.Start(script, 0, 0, null);
        servers.Add(server);
        return server;
    }

    InterClient Connect(int port, params IPAddress[] addresses)
    {
        InterClient client = new InterClient();
        clients.Add(client);
        client.TheInit("127.0.0.1", port, addresses);
        return client;
    }

    static int ClosedPort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void Requests_GoOutAsNameAndArgsInOrder_NotQueuedWhileUnconnected()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log)); // the server prints each request it reads
        try
        {
            GameServer server = Serve(@"{""on"": {""LeaveGuild"": [ {""event"": ""INTER_ERROR"", ""data"": 0} ]}}");
            InterClient client = new InterClient();
            clients.Add(client);
            client.Walk(1, 2, 3);
            client.TheInit("127.0.0.1", server.Port, null);
            Assert.Equal(0, recorder.WaitFor("INTER_NOTIFY_CONNECT"));

            client.CreateCharacter("爱丽丝 \"A\"", 101, 201, 3, "");
            client.UseSkill(7, 10, 12, 4000000000u);
            client.BatchNpcSell(9, new int[] { 5, 0, 7 });
            client.UpdateChinaLimit("Bob", "x1", true);
            client.LeaveGuild();
            recorder.WaitFor("INTER_ERROR");
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] mine = { "Walk", "CreateCharacter", "UseSkill", "BatchNpcSell", "UpdateChinaLimit", "LeaveGuild" };
        string[] requests = log.ToString().Split('\n').Select(l => l.Trim())
            .Where(l => l.StartsWith("request ") && mine.Contains(l.Split(' ')[1])).ToArray();
        Assert.Equal(new string[] {
            @"request CreateCharacter [""爱丽丝 \""A\"""",101,201,3,""""]",
            "request UseSkill [7,10,12,4000000000,0]",
            "request BatchNpcSell [9,[5,0,7]]",
            @"request UpdateChinaLimit [""Bob"",""x1"",true]",
            "request LeaveGuild []" }, requests);
    }

    [Fact]
    public void CharacterListAndHeroLoad_DecodeIntoTypedStateAndNumberKeyedTables_UnknownEventDropped()
    {
        GameServer server = Serve(@"{
          ""onConnect"": [
            {""event"": ""NO_SUCH_EVENT"", ""data"": {""x"": 1}},
            {""event"": ""INTER_LIST_CHARACTER"", ""data"": [ {""mName"": ""Alice"", ""mJob"": 101, ""mLevel"": 12}, {""mName"": ""Bob"", ""mGender"": 201} ]} ],
          ""on"": { ""EnterGame"": [
            {""event"": ""INTER_CHARACTER_LOAD"", ""data"": {""mID"": 5, ""mName"": ""Alice"", ""mHp"": 100,
               ""mItems"": {""-4"": {""mTypeID"": 20001}, ""3"": {""mTypeID"": 30001}}, ""mSkills"": {""101"": {""mTypeID"": 101, ""mLevel"": 2}}}},
            {""event"": ""INTER_ENTER_GAME"", ""data"": 0} ] } }");
        InterClient client = Connect(server.Port);

        List<InterChar> list = Assert.IsType<List<InterChar>>(recorder.WaitFor("INTER_LIST_CHARACTER"));
        Assert.Same(client.mCharList, list);
        Assert.Equal(new[] { "Alice:101:12", "Bob:0:0" }, list.Select(c => c.mName + ":" + c.mJob + ":" + c.mLevel));
        Assert.Equal(201, list[1].mGender);

        client.EnterGame("Alice");
        Assert.Equal(0, recorder.WaitFor("INTER_ENTER_GAME"));
        Assert.Equal(new[] { "INTER_NOTIFY_CONNECT", "INTER_LIST_CHARACTER", "INTER_CHARACTER_LOAD", "INTER_ENTER_GAME" }, recorder.Names);
        InterChar hero = client.mMainCharacter;
        Assert.Same(hero, recorder.WaitFor("INTER_CHARACTER_LOAD"));
        Assert.Equal("Alice:5:100", hero.mName + ":" + hero.mID + ":" + hero.mHp);
        Assert.Equal(new object[] { -4, 3 }, hero.mItems.Keys.OrderBy(k => (int)k));
        Assert.Equal(20001, hero.mItems[-4].mTypeID);
        Assert.Equal(2, hero.mSkills[101].mLevel);
    }

    [Fact]
    public void PartialUpdates_ChangeOnlyTheFieldsSent_BadMessageSkipped()
    {
        GameServer server = Serve(@"{ ""onConnect"": [
            {""event"": ""INTER_CHARACTER_LOAD"", ""data"": {""mID"": 5, ""mName"": ""Alice"", ""mHp"": 100, ""mMaxHp"": 100, ""mLevel"": 12, ""mX"": 20, ""mY"": 30,
               ""mItems"": {""-4"": {""mTypeID"": 20001}, ""3"": {""mTypeID"": 30001}}}},
            {""event"": ""INTER_ITEM_CHANGE"", ""data"": {""show_flags"": 1}},
            {""event"": ""INTER_ATTRIBUTE_CHANGE"", ""data"": {""mHp"": 60, ""mLevel"": 13}},
            {""event"": ""INTER_ITEM_CHANGE"", ""data"": {""position"": 3, ""show_flags"": 1, ""item"": null}},
            {""event"": ""INTER_ITEM_CHANGE"", ""data"": {""position"": 7, ""show_flags"": 2, ""item"": {""mTypeID"": 40001}}},
            {""event"": ""INTER_MAP_MEET"", ""data"": {""mID"": 9, ""mName"": ""Wolf"", ""mHp"": 30, ""mX"": 1}},
            {""event"": ""INTER_HPMP_CHANGE"", ""data"": {""mID"": 9, ""mHp"": 12}},
            {""event"": ""INTER_WALK"", ""data"": {""mX"": 21, ""mDir"": 2}} ] }");
        InterClient client = Connect(server.Port);

        Assert.IsType<InterChar>(recorder.WaitFor("INTER_WALK"));
        Assert.Equal(new[] { "INTER_NOTIFY_CONNECT", "INTER_CHARACTER_LOAD", "INTER_ATTRIBUTE_CHANGE", "INTER_ITEM_CHANGE",
            "INTER_ITEM_CHANGE", "INTER_MAP_MEET", "INTER_HPMP_CHANGE", "INTER_WALK" }, recorder.Names);
        InterChar hero = client.mMainCharacter;
        Assert.Same(hero, recorder.WaitFor("INTER_ATTRIBUTE_CHANGE"));
        Assert.Same(hero, recorder.WaitFor("INTER_WALK"));
        Assert.Equal("Alice 60/100 lv13 (21,30) dir2", hero.mName + " " + hero.mHp + "/" + hero.mMaxHp + " lv" + hero.mLevel + " (" + hero.mX + "," + hero.mY + ") dir" + hero.mDir);

        Dictionary<string, int> change = Assert.IsType<Dictionary<string, int>>(recorder.WaitFor("INTER_ITEM_CHANGE", 2));
        Assert.Equal(7, change["position"]);
        Assert.Equal(2, change["show_flags"]);
        Assert.Equal(new object[] { -4, 7 }, hero.mItems.Keys.OrderBy(k => (int)k));
        Assert.Equal(40001, hero.mItems[7].mTypeID);
        Assert.Equal(7, hero.mItems[7].mPosition);

        InterGhost wolf = client.mMap.mGhosts["9"];
        Assert.Same(wolf, recorder.WaitFor("INTER_HPMP_CHANGE"));
        Assert.Equal("Wolf 12 1", wolf.mName + " " + wolf.mHp + " " + wolf.mX);
    }

    [Fact]
    public void ConnectionEvents_FailureToClosedPort_FirstAnsweringAddress_ServerClosing_NotAfterOwnClose()
    {
        Connect(ClosedPort());
        Assert.Equal(1, recorder.WaitFor("INTER_NOTIFY_CONNECT"));

        GameServer server = Serve(@"{}");
        Connect(server.Port, IPAddress.IPv6Loopback, IPAddress.Loopback); // "localhost" resolves to ::1 first; the server is on 127.0.0.1
        Assert.Equal(0, recorder.WaitFor("INTER_NOTIFY_CONNECT", 2));
        InterClient closedByUs = Connect(server.Port);
        Assert.Equal(0, recorder.WaitFor("INTER_NOTIFY_CONNECT", 3));
        closedByUs.DestroyTheEnd();
        Thread.Sleep(200);

        server.Stop();
        Assert.IsType<string>(recorder.WaitFor("INTER_NOTIFY_DISCONNECT"));
        Thread.Sleep(200);
        Assert.Equal(1, recorder.Names.Count(n => n == "INTER_NOTIFY_DISCONNECT"));
    }
}
