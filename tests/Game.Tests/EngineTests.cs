// Tests of the engine stand-in (stubs/UnityEngine): lifecycle and Destroy timing, coroutines and Invoke on the game
// clock, SendMessage, Instantiate, the auto-wiring of fields and placeholder prefabs, Resources and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("EngineLoop")]
public class EngineTests : IDisposable
{
	public class Probe : MonoBehaviour
	{
		public List<string> log = new List<string>();
		public GameObject target;
		public Probe other;
		public int value;
		private List<int> scratch = new List<int>();

		void Awake() { log.Add("Awake"); }
		void OnEnable() { log.Add("OnEnable"); }
		void Start() { log.Add("Start"); }
		void Update() { log.Add("Update"); }
		void LateUpdate() { log.Add("LateUpdate"); }
		void OnDisable() { log.Add("OnDisable"); }
		void OnDestroy() { log.Add("OnDestroy"); }
		void Hit(int n) { log.Add("Hit" + n); }
		void Ping() { log.Add("Ping"); }

		public int ScratchCount { get { return scratch.Count; } }
		public void AddScratch() { scratch.Add(1); }

		public IEnumerator Steps()
		{
			log.Add("c0");
			yield return null;
			log.Add("c1");
			yield return new WaitForSeconds(0.5f);
			log.Add("c2");
			yield return Inner();
			log.Add("c4");
		}

		IEnumerator Inner()
		{
			yield return new WaitForEndOfFrame();
			log.Add("c3");
		}
	}

	public class Panel : MonoBehaviour
	{
		public GameObject root;
		public Probe probe;
		public Panel nested;
		public Transform[] slots;
		[HideInInspector] public Probe hidden;
		private Probe notSerialized = null;

		public Probe NotSerialized { get { return notSerialized; } }
	}

	private readonly string temp = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
	private readonly string dataPath = Resources.DataPath;
	private readonly string savePath = Application.persistentDataPath;

	public EngineTests() { EngineLoop.Reset(); }

	public void Dispose()
	{
		EngineLoop.Reset();
		Resources.DataPath = dataPath;
		Application.persistentDataPath = savePath;
		if (Directory.Exists(temp)) Directory.Delete(temp, true);
	}

	[Fact]
	public void Lifecycle_FollowsActiveState_AndDestroyWaitsForEndOfFrame()
	{
		GameObject parent = new GameObject("parent");
		GameObject child = new GameObject("child");
		child.transform.parent = parent.transform;
		parent.SetActive(false);
		Probe p = child.AddComponent<Probe>();
		Assert.Empty(p.log);

		parent.SetActive(true);
		Assert.Equal(new[] { "Awake", "OnEnable" }, p.log);
		Assert.Same(child, GameObject.Find("parent/child"));
		EngineLoop.RunFrame();
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate" }, p.log);

		p.log.Clear();
		p.enabled = false;
		EngineLoop.RunFrame();
		parent.SetActive(false);
		p.enabled = true;
		Assert.Null(GameObject.Find("child"));
		parent.SetActive(true);
		Assert.Equal(new[] { "OnDisable", "OnEnable" }, p.log);

		p.log.Clear();
		Object.Destroy(parent);
		Assert.True(child != null);
		EngineLoop.RunFrame();
		Assert.Equal(new[] { "Update", "LateUpdate", "OnDisable", "OnDestroy" }, p.log);
		Assert.True(child == null && p == null);
		Assert.Null(GameObject.Find("parent"));
	}

	[Fact]
	public void Coroutines_AndInvoke_RunOnTheScaledGameClock()
	{
		Probe p = new GameObject("p").AddComponent<Probe>();
		p.StartCoroutine(p.Steps());
		Assert.Equal("c0", p.log[p.log.Count - 1]);
		p.Invoke("Ping", 0.25f);
		p.InvokeRepeating("Update", 0.5f, 0.5f);
		p.log.Clear();
		Time.timeScale = 0.5f;

		List<string> frames = new List<string>();
		for (int i = 0; i < 14; i++)
		{
			EngineLoop.RunFrame(0.125f);
			frames.Add(string.Join(",", p.log.FindAll(s => s != "LateUpdate" && s != "Start")));
			p.log.Clear();
		}
		// 1/16 s of game time a frame: yield null resumes on frame 1, Ping comes at 0.25 s (frame 4), the repeating
		// Update at 0.5 s (frame 8), the 0.5 s wait started on frame 1 ends on frame 9, where the nested
		// coroutine's end-of-frame step and the caller's tail follow.
		Assert.Equal("Update,c1", frames[0]);
		Assert.Equal("Update", frames[2]);
		Assert.Equal("Update,Ping", frames[3]);
		Assert.Equal("Update,Update", frames[7]);
		Assert.Equal("Update,c2,c3,c4", frames[8]);
		Assert.Equal("Update", frames[9]);
		Assert.True(p.IsInvoking("Update"));
		Assert.False(p.IsInvoking("Ping"));

		p.CancelInvoke();
		Assert.False(p.IsInvoking());
		p.StartCoroutine("Steps");
		p.StopCoroutine("Steps");
		p.gameObject.SetActive(false);
		Assert.Null(p.StartCoroutine(p.Steps()));
		p.gameObject.SetActive(true);
		p.log.Clear();
		EngineLoop.RunFrame(0.125f);
		Assert.DoesNotContain("c1", p.log);
	}

	[Fact]
	public void SendMessage_ReachesActiveReceivers_AndHonoursOptions()
	{
		Probe p = new GameObject("p").AddComponent<Probe>();
		Probe kid = new GameObject("kid").AddComponent<Probe>();
		kid.transform.parent = p.transform;
		p.log.Clear();
		kid.log.Clear();
		StringWriter errors = new StringWriter();
		TextWriter old = Console.Error;
		Console.SetError(errors);
		try
		{
			p.gameObject.SendMessage("Hit", 3);
			p.SendMessage("Ping");
			p.SendMessage("Missing", SendMessageOptions.DontRequireReceiver);
			Assert.Equal("", errors.ToString());
			p.SendMessage("Missing");
			Assert.Contains("Missing", errors.ToString());

			p.BroadcastMessage("Hit", 7);
			kid.gameObject.SetActive(false);
			kid.log.Clear();
			kid.SendMessage("Ping", SendMessageOptions.DontRequireReceiver);
			p.BroadcastMessage("Ping");
		}
		finally
		{
			Console.SetError(old);
		}
		Assert.Equal(new[] { "Hit3", "Ping", "Hit7", "Ping" }, p.log);
		Assert.Empty(kid.log);
	}

	[Fact]
	public void Instantiate_CopiesSerializedState_AndRemapsInnerReferences()
	{
		GameObject outside = new GameObject("outside");
		Probe original = new GameObject("item").AddComponent<Probe>();
		Probe inner = new GameObject("inner").AddComponent<Probe>();
		inner.transform.parent = original.transform;
		inner.transform.localPosition = new Vector3(1f, 2f, 3f);
		inner.gameObject.SetActive(false);
		original.other = inner;
		original.target = outside;
		original.value = 42;
		original.AddScratch();
		original.log.Clear();
		inner.log.Clear();

		Probe copy = Object.Instantiate(original);

		Assert.Equal("item(Clone)", copy.name);
		Assert.Equal(42, copy.value);
		Assert.Same(outside, copy.target);
		Assert.NotSame(inner, copy.other);
		Assert.Same(copy.transform.Find("inner"), copy.other.transform);
		Assert.Equal(new Vector3(1f, 2f, 3f), copy.other.transform.localPosition);
		Assert.False(copy.other.gameObject.activeSelf);
		Assert.Equal(0, copy.ScratchCount);
		Assert.Equal(new[] { "Awake", "OnEnable" }, copy.log);
		Assert.Empty(copy.other.log);
	}

	[Fact]
	public void AutoWiring_FillsSerializedFields_AndPlaceholderPrefabsGrowComponents()
	{
		Panel panel = new GameObject("panel").AddComponent<Panel>();

		Assert.Same(panel.transform, panel.root.transform.parent);
		Assert.Equal("probe", panel.probe.name);
		Assert.Equal(new[] { "Awake", "OnEnable" }, panel.probe.log);
		Assert.Same(panel.probe.transform.Find("target").gameObject, panel.probe.target);
		Assert.Null(panel.probe.other);
		Assert.Null(panel.nested);
		Assert.Empty(panel.slots);
		Assert.Null(panel.hidden);
		Assert.Null(panel.NotSerialized);

		GameObject prefab = Resources.Load("UI/Prefab/LoginPanel") as GameObject;
		Assert.Same(prefab, Resources.Load("UI/Prefab/LoginPanel", typeof(GameObject)));
		Assert.Null(GameObject.Find("LoginPanel"));
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Panel fromClone = go.GetComponent<Panel>();
		Assert.NotNull(fromClone);
		Assert.NotNull(fromClone.probe);
		Assert.Same(panel, fromClone.nested);	// the scene's one root Panel, as the scene links it
		Assert.Null(new GameObject("plain").GetComponent<Panel>());
	}

	[Fact]
	public void ResourcesLoad_ReadsTextFiles_AndPlayerPrefsPersist()
	{
		Directory.CreateDirectory(Path.Combine(temp, "data", "Conf"));
		File.WriteAllText(Path.Combine(temp, "data", "Conf", "items.xml"), "<items/>");
		File.WriteAllBytes(Path.Combine(temp, "data", "map.bytes"), new byte[] { 1, 2, 3 });
		Resources.DataPath = Path.Combine(temp, "data");

		Assert.Equal("<items/>", ((TextAsset)Resources.Load("conf/items")).text);
		Assert.Equal(new byte[] { 1, 2, 3 }, Resources.Load<TextAsset>("map").bytes);
		Assert.Null(Resources.Load("nothing", typeof(TextAsset)));

		Application.persistentDataPath = Path.Combine(temp, "save");
		PlayerPrefs.SetInt("level", 7);
		PlayerPrefs.SetFloat("volume", 0.25f);
		PlayerPrefs.SetString("name", "Ann \"A\"");
		Application.persistentDataPath = Path.Combine(temp, "other");
		Assert.False(PlayerPrefs.HasKey("level"));
		Application.persistentDataPath = Path.Combine(temp, "save");
		Assert.Equal(7, PlayerPrefs.GetInt("level"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("volume"));
		Assert.Equal("Ann \"A\"", PlayerPrefs.GetString("name"));
		Assert.Equal(5, PlayerPrefs.GetInt("volume", 5));
	}
}
