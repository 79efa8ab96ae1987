// Stand-in for NGUI's controls: UIProgressBar, UISlider, UIScrollBar, UIInput, UIToggle, UIPopupList, UIButton,
// UIButtonMessage and UIEventListener. They keep their values, raise their callbacks, and react to the events
// UICamera.Notify sends (OnClick, OnPress, OnSelect, OnSubmit) through their own handlers.
using System.Collections.Generic;
using UnityEngine;

// A value in 0..1, shown by the foreground widget; a change runs onChange, and so does its start.
public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private float mValue = 1f;

	void Start()
	{
		EventDelegate.Execute(onChange);
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

// A progress bar the player drags: a drag moves the value by its share of the foreground's width (a UI unit is a
// screen pixel), as dragging NGUI's thumb does; letting go runs onDragFinished.
public class UISlider : UIProgressBar
{
	public delegate void OnDragFinished();

	public OnDragFinished onDragFinished;

	void OnPress(bool pressed)
	{
		if (!pressed && onDragFinished != null) onDragFinished();
	}

	void OnDrag(Vector2 delta)
	{
		if (foregroundWidget != null && foregroundWidget.width > 0) value += delta.x / foregroundWidget.width;
	}
}

public class UIScrollBar : UISlider
{
	public bool Karl_IsChange;
	public bool Velvovan_IsChange;

	private float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

// A text field: value (shown on its label), onChange when it changes, onSubmit when submitted.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public Color activeTextColor = Color.white;
	public bool selectAllTextOnFocus = true;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue = "";
	private bool mSelected;

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (mValue == v) return;
			mValue = v;
			if (label != null) label.text = v;
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected
	{
		get { return mSelected; }
	}

	void OnSelect(bool selected)
	{
		mSelected = selected;
	}

	void OnSubmit()
	{
		if (enabled) EventDelegate.Execute(onSubmit);
	}
}

// A check box; toggles of the same group (not 0) keep one of them on. A change runs onChange.
public class UIToggle : MonoBehaviour
{
	private static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mValue;

	public bool value
	{
		get { return mValue; }
		set { Set(value); }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	public void Set(bool state)
	{
		if (mValue == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != null && t != this && t.group == group && t.mValue) t.Set(false);
		}
		mValue = state;
		EventDelegate.Execute(onChange);
	}

	// A click turns a box over; a grouped box stays on.
	void OnClick()
	{
		if (enabled) Set(group != 0 || !mValue);
	}
}

// A list of choices (AddItem) and the chosen one (value); a change of choice runs onChange.
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public int fontSize = 16;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private UnityEngine.Object mFont;
	private string mSelected;

	public UnityEngine.Object ambigiousFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void AddItem(string text, object data)
	{
		items.Add(text);
	}

	public void Clear()
	{
		items.Clear();
	}
}

// A click runs onClick, while the button is enabled.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

// A click sends functionName (with this object) to target, or to this object when there is none.
public class UIButtonMessage : MonoBehaviour
{
	[HideInInspector] public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

// Delegates on any object: a click calls onClick with the object.
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = NGUITools.Own<UIEventListener>(go);
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
