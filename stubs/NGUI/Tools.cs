// Stand-in for NGUI's helpers: EventDelegate (a callback list entry), BetterList<T> and NGUITools (hierarchy helpers).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// An argument the view gives the method: an object (a GameObject stands for its component a parameter asks for).
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
	}

	[SerializeField] private MonoBehaviour mTarget;
	[SerializeField] private string mMethodName;
	[SerializeField] private Parameter[] mParameters;
	private Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	private bool isValid
	{
		get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	// Calls the held callback, or the target's method of that name (any visibility) with the parameters.
	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		int count = mParameters == null ? 0 : mParameters.Length;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != mMethodName || ps.Length != count) continue;
				object[] args = new object[count];
				for (int i = 0; i < count; i++)
				{
					UnityEngine.Object o = mParameters[i].obj;
					args[i] = o is GameObject && typeof(Component).IsAssignableFrom(ps[i].ParameterType) ? ((GameObject)o).GetComponent(ps[i].ParameterType) : o;
				}
				m.Invoke(mTarget, args);
				return;
			}
		}
		Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return mCallback == d.mCallback;
		return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
	}

	public override int GetHashCode()
	{
		return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
	}

	// Runs every entry of the list; the list may change while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate d in list)
			if (d != null && d.isValid) return true;
		return false;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}

	public static void Set(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return;
		list.Clear();
		Add(list, ev);
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		return list != null && list.Remove(ev);
	}
}

public class BetterList<T>
{
	private readonly List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }

	public T this[int i]
	{
		get { return mList[i]; }
	}

	public void Add(T item) { mList.Add(item); }
	public bool Remove(T item) { return mList.Remove(item); }
	public void Clear() { mList.Clear(); }
}

public static class NGUITools
{
	// Instantiates the prefab under the parent, at its origin, on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) Place(go, parent);
		return go;
	}

	// Makes an empty child under the parent, at its origin, on its layer.
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Place(go, parent);
		return go;
	}

	private static void Place(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// Destroys the object; a GameObject leaves its parent at once, so grids and child counts see it gone.
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		UnityEngine.Object.Destroy(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
			Destroy(t.GetChild(i).gameObject);
	}

	// The nearest T on the object or its parents, active or not.
	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = Own<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	// The object's own T if it has one (never adds one, even to a placeholder).
	internal static T Own<T>(GameObject go) where T : Component
	{
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}
}
