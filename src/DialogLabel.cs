/*
 * Sets up one NGUI label of a dialog from the values passed to init, and forwards clicks to a
 * DialogEventHandler with the stored event link.
 */
using UnityEngine;

public class DialogLabel : MonoBehaviour
{
	private const int letftop = 11;

	public UILabel Label;

	private string text;

	private int depth;

	private int width;

	private int height;

	private int align;

	public DialogEventHandler handler;

	private string event_link;

	private int mCollider;

	public void init(string text, int depth, int width, int height, int align, DialogEventHandler handler, string event_link, int collider)
	{
		this.text = text;
		this.depth = depth;
		this.width = width;
		this.height = height;
		this.align = align;
		this.handler = handler;
		this.event_link = event_link;
		this.mCollider = collider;
		this.LabelInit();
	}

	private void LabelInit()
	{
		if (!string.IsNullOrEmpty(this.text))
		{
			this.Label.text = this.text;
		}
		// An align of 11, the value of letftop, pins the label's pivot to the top left; other
		// values keep the prefab's pivot.
		if (this.align == 11)
		{
			this.Label.pivot = UIWidget.Pivot.TopLeft;
		}
		this.Label.depth = this.depth;
		this.Label.width = this.width;
		this.Label.height = this.height;
		this.Label.gameObject.SetActive(true);
		this.Label.ResizeCollider();
		// A positive collider flag enables the BoxCollider on this object and fits it to the text,
		// so that OnClick can receive touches.
		if (this.mCollider > 0)
		{
			UILabel label = base.gameObject.GetComponent<UILabel>();
			BoxCollider boxCollider = base.gameObject.GetComponent<BoxCollider>();
			boxCollider.enabled = true;
			label.ResizeCollider();
		}
	}

	public void OnClick()
	{
		this.handler.handle(this.event_link, this);
	}
}
