// Tests of the game's core (src/AFEngine, src/Core, src/UIMsgReceive.Handlers.cs): message dispatch and the UI queue across
// frames and threads, the loader and its cache, settings-driven addresses, chat/dialog links.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using AFEngine;
using InterMsg;
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class CoreTests : IDisposable
{
	private readonly string temp = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
	private readonly List<object> got = new List<object>();

	public CoreTests()
	{
		EngineLoop.Reset();
		Directory.CreateDirectory(temp);
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Loader.Instance.Init(string.Empty, false);
		Directory.Delete(temp, true);
	}

	private void Removed(object param) { got.Add("removed " + param); }

	private static void FramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void MsgDispatch_QueuedComeNextFrameInOrder_ImmediateAtOnce_RemovedListenerGetsNothing()
	{
		int id = GE_C_DISPATCH_INTERSOURCE.NOTIFY_ACHIEVE_CHANGE;
		Action<object> listener = p =>
		{
			got.Add(p);
			if ("a".Equals(p)) MsgDispatch.SendMsg(id, "c", false);   // queued while dispatching: the frame after
		};
		MsgDispatch.AddListener(UITYPE.ACHIEVE, listener);              // an enum id hears its int value
		MsgDispatch.AddListener(id, Removed);
		MsgDispatch.AddListener("ui" + id, Removed);
		MsgDispatch.RemoveListener(id, Removed);                        // another delegate of the same method
		MsgDispatch.RemoveListener("ui" + id, Removed);
		try
		{
			MsgDispatch.SendMsg(id, "a", false);
			Thread net = new Thread(() => MsgDispatch.SendMsg(id, "b", false));   // as BasicRecver, on the network thread
			net.Start();
			net.Join();
			MsgDispatch.SendMsg(id, "now");
			Assert.Equal(new object[] { "now" }, got);
			EngineLoop.RunFrame();
			Assert.Equal(new object[] { "now", "a", "b" }, got);
			EngineLoop.RunFrame();
			Assert.Equal(new object[] { "now", "a", "b", "c" }, got);
		}
		finally
		{
			MsgDispatch.RemoveListener(id, listener);
		}
	}

	[Fact]
	public void Loader_CallsBackNextFrame_KeepsTaggedResults_ClearQueueCancels_MissingFileGivesNull()
	{
		string file = Path.Combine(temp, "a.txt");
		File.WriteAllText(file, "hello");
		List<string> calls = new List<string>();
		LoadCallback cb = (ret, param) => calls.Add(param + "=" + (ret is byte[] ? Encoding.UTF8.GetString((byte[])ret) : ret ?? "null"));

		Assert.Null(Loader.Instance.Load(new LoadInfo(file, WWWEnum.LOADTEXT, 5) { Callback = cb, Param = "text", ManageTag = "t" }));
		Loader.Instance.Load(new LoadInfo(file, WWWEnum.BYTES, 5) { Callback = cb, Param = "bytes" });
		Loader.Instance.Load(new LoadInfo(Path.Combine(temp, "missing.txt"), WWWEnum.BYTES, 5) { Callback = cb, Param = "missing" });
		Loader.Instance.Load(new LoadInfo(file, WWWEnum.BYTES, 1) { Callback = cb, Param = "cleared" });
		Loader.Instance.Load(new LoadInfo(file, WWWEnum.BYTES, 1) { Callback = cb, Param = "kept", ClearStillCallback = true });
		Loader.Instance.ClearQueue(1);
		Assert.Empty(calls);
		EngineLoop.RunFrame();
		Assert.Equal(new[] { "text=hello", "bytes=hello", "missing=null", "kept=hello" }, calls);

		// a tagged result is handed back at once, without another callback (UIMsgReceive.loadAssetBundle calls back itself)
		Assert.Equal("hello", Loader.Instance.Load(new LoadInfo(file, WWWEnum.LOADTEXT, 5) { Callback = cb, ManageTag = "t" }));
		EngineLoop.RunFrame();
		Assert.Equal(4, calls.Count);
	}

	[Fact]
	public void Loader_SavesDownloadsWhereAsked_AndReadsThemBackFromTheCache()
	{
		string data = Path.Combine(temp, "www");
		Directory.CreateDirectory(Path.Combine(data, "asset"));
		File.WriteAllText(Path.Combine(data, "asset", "a.txt"), "v1");
		GameServer server = GameServer.Start("{}", 0, 0, data);
		try
		{
			string url = "http://127.0.0.1:" + server.HttpPort + "/asset/a.txt";
			string cache = Path.Combine(temp, "cache1");
			Loader.Instance.Init(cache, true);
			List<string> calls = new List<string>();
			LoadCallback cb = (ret, param) => calls.Add(param + "=" + (ret == null ? "null" : Encoding.UTF8.GetString((byte[])ret)));

			Loader.Instance.Load(new LoadInfo(url, WWWEnum.BYTES, 1) { Callback = cb, Param = "save", IsSaveFile = true });
			Loader.Instance.Load(new LoadInfo(url + ".missing", WWWEnum.BYTES, 1) { Callback = cb, Param = "404", IsSaveFile = true });
			FramesUntil(() => calls.Count == 2);
			Assert.Equal("v1", File.ReadAllText(Path.Combine(cache, "asset", "a.txt")));
			Assert.False(File.Exists(Path.Combine(cache, "asset", "a.txt.missing")));

			File.WriteAllText(Path.Combine(data, "asset", "a.txt"), "v2");
			Loader.Instance.Load(new LoadInfo(url, WWWEnum.BYTES, 1) { Callback = cb, Param = "cached", IsSaveFile = true });
			Loader.Instance.Load(new LoadInfo(url, WWWEnum.BYTES, 1) { Callback = cb, Param = "plain" });
			FramesUntil(() => calls.Count == 4);
			calls.Sort(StringComparer.Ordinal);   // downloads finish in any order
			Assert.Equal(new[] { "404=null", "cached=v1", "plain=v2", "save=v1" }, calls);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void Settings_FileGivesEveryAddress()
	{
		File.WriteAllText(Path.Combine(temp, "settings.json"), @"{""PHPIP"": ""10.0.0.5:8080;;php.example;"", ""server"": ""http://10.0.0.5:8080/s.php"",
			""serverIP"": ""10.0.0.6"", ""serverPort"": 7345, ""serverRes"": ""http://10.0.0.5:8080/res/"", ""SongShen"": true}");
		FreshStart start = new FreshStart();
		try
		{
			start.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Resources").GetProperty("DataPath").SetValue(null, temp);
			Assembly game = start.LoadFromAssemblyName(new AssemblyName("Game"));
			Type global = game.GetType("Global");
			Func<string, object> value = name => global.GetField(name).GetValue(null);
			Assert.Equal(new object[] { "10.0.0.6", 7345, "http://10.0.0.5:8080/s.php", "http://10.0.0.5:8080/res/", true },
				new[] { value("serverIP"), value("serverPort"), value("server"), value("serverRes"), game.GetType("config").GetField("SongShen").GetValue(null) });
			Assert.Equal("10.0.0.5:8080", global.GetMethod("GetBestIP").Invoke(null, null));
			object initializer = game.GetType("Initializer").GetMethod("GetInstance").Invoke(null, null);
			Array ips = (Array)initializer.GetType().GetMethod("GetAllIps").Invoke(initializer, null);
			Func<int, string> ip = i => { object a = ips.GetValue(i); return a.GetType().GetField("ip").GetValue(a) + ":" + a.GetType().GetField("port").GetValue(a); };
			Assert.Equal(2, ips.Length);
			Assert.Equal("10.0.0.5:8080", ip(0));
			Assert.Equal("php.example:80", ip(1));
		}
		finally
		{
			start.Unload();
		}
	}

	[Fact]
	public void ParseLinkText_LocalLinksStayInTheClient_OthersGoToTheNpcOrAsPlayerTalk()
	{
		const string script = @"{ ""onConnect"": [] }";
		GameServer server = GameServer.Start(script, 0, 0, null);
		StringWriter log = new StringWriter();
		TextWriter stdout = Console.Out;
		ManualResetEventSlim connected = new ManualResetEventSlim();
		Action<object> onConnect = p => connected.Set();
		InterClientEvent.INTER_NOTIFY_CONNECT += onConnect;
		Console.SetOut(TextWriter.Synchronized(log));
		try
		{
			Global.mInterClient = new InterClient();
			Global.mInterClient.TheInit("127.0.0.1", server.Port, null);
			Assert.True(connected.Wait(5000));
			XmlDataParse xml = new GameObject("Game").AddComponent<XmlDataParse>();

			xml.ParseLinkText(null, string.Empty, false);                          // DialogController: no link under the click
			xml.ParseLinkText("event:local_tipitm_屠龙_刀", string.Empty, false);   // ChatMessage's item link
			xml.ParseLinkText("event:local_name_小_明", string.Empty, false);       // ChatMessage's name link
			xml.mCurNpcID = 7;
			xml.ParseLinkText("event:buy_12||3", string.Empty, false, 0);          // DialogController.BuyItem
			xml.ParseLinkText("event:jyl_ok", string.Empty, false, 12);            // JYLItem: the seed wins over the NPC
			xml.mCurNpcID = 0;
			xml.ParseLinkText("event:clienttalk_cancel10112", string.Empty, false, 0);

			Assert.Equal("屠龙_刀", xml.ItemAttr);
			Assert.True(xml.isShowItem);
			Assert.Equal("小_明", xml.NameStr);
			Assert.True(xml.isShowName);
			string[] expected =
			{
				@"request NpcTalk [7,""event:buy_12||3""]",
				@"request PlayerTalk [12,""event:jyl_ok""]",
				@"request PlayerTalk [0,""event:clienttalk_cancel10112""]",
			};
			List<string> requests = new List<string>();
			for (int i = 0; i < 500 && requests.Count < expected.Length; i++)
			{
				Thread.Sleep(10);
				requests = new List<string>(log.ToString().Split('\n')).FindAll(l => l.StartsWith("request NpcTalk") || l.StartsWith("request PlayerTalk"));
			}
			Assert.Equal(expected, requests.ConvertAll(l => l.TrimEnd('\r')));
		}
		finally
		{
			Console.SetOut(stdout);
			InterClientEvent.INTER_NOTIFY_CONNECT -= onConnect;
			if (Global.mInterClient != null) Global.mInterClient.DestroyTheEnd();
			Global.mInterClient = null;
			server.Stop();
		}
	}

	[Fact]
	public void UIMsgReceive_HandlesWhatTheNetworkThreadQueuesOnTheNextFrame()
	{
		DisplayMap.mTarget = null;          // not in the game world
		Global.mInterClient = null;
		UIMsgReceive ui = new GameObject("UI").AddComponent<UIMsgReceive>();
		EngineLoop.RunFrame();
		Thread net = new Thread(() =>       // as BasicRecver does on the network thread
		{
			ui.interToui(new InterSource.Msgparam(GE_C_DISPATCH_MSGNET.X_C_SLAVE_DIE, null));
			ui.interToui(new InterSource.Msgparam(GE_C_DISPATCH_MSGNET.X_C_NOTIFY_DISCONNECT, "closed by server"));
		});
		net.Start();
		net.Join();
		Assert.Empty(ui.TipsNum);
		Assert.Equal(0, ui.mLoginUIState);

		EngineLoop.RunFrame();
		Assert.Equal(new[] { UIMsgReceive.TSTIPS }, ui.TipsNum);            // inter2UIMap: OnSlaveDie alerts
		Assert.Equal(UIMsgReceive.NONETWORKTIPS, ui.mLoginUIState);         // Update's switch: no network outside the game
		FramesUntil(() => ui.noNetworkTipsPanel != null && ui.mTSTIPSList.Count == 1);
		Assert.NotNull(ui.noNetworkTipsPanel);
		Assert.Single(ui.mTSTIPSList);

		// a uiMsgFunMap deal, as ChatMessage puts a system message on screen
		Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam(MsgType.M_WINDOW_MASK, "系统消息"));
		Assert.Equal(new[] { UIMsgReceive.TSTIPS, UIMsgReceive.TSTIPS }, ui.TipsNum);
	}
}
