/*
 * Sets up one sprite in a dialog from its init arguments. It picks one of four atlases by name,
 * applies rotation, depth and size, and can add a collider so that clicks reach the
 * DialogEventHandler with the stored link.
 */
using UnityEngine;

public class DialogSpite : MonoBehaviour
{
	public UISprite Spite;

	public UIAtlas GameUI;

	public UIAtlas GameUI2;

	public UIAtlas GameUI3;

	public UIAtlas GameUI4;

	private string alname;

	private string spname;

	private int depth;

	private int width;

	private int height;

	private int Rx;

	private int Ry;

	private int Rz;

	private string event_link;

	public DialogEventHandler handler;

	private int spcolider;

	/// <summary>
	/// Rz comes before Ry in the parameter list, but each value is stored under its own name and
	/// applied as an x, y, z rotation.
	/// </summary>
	public void init(string alname, string spname, int depth, int width, int height, int Rx, int Rz, int Ry, DialogEventHandler handler, string event_link, int spcolider)
	{
		this.alname = alname;
		this.spname = spname;
		this.depth = depth;
		this.width = width;
		this.height = height;
		this.Rx = Rx;
		this.Ry = Ry;
		this.Rz = Rz;
		this.handler = handler;
		this.event_link = event_link;
		this.spcolider = spcolider;
		this.SpiteInit();
	}

	private void SpiteInit()
	{
		// With an empty atlas or sprite name, nothing is set up or activated.
		if (!string.IsNullOrEmpty(this.alname) && !string.IsNullOrEmpty(this.spname))
		{
			switch (this.alname)
			{
			case "GameUI":
				this.Spite.atlas = this.GameUI;
				this.Spite.spriteName = this.spname;
				break;
			case "GameUI2":
				this.Spite.atlas = this.GameUI2;
				this.Spite.spriteName = this.spname;
				break;
			case "GameUI3":
				this.Spite.atlas = this.GameUI3;
				this.Spite.spriteName = this.spname;
				break;
			case "GameUI4":
			// Both spellings select the fourth atlas. An unknown name leaves the atlas and sprite
			// name unchanged but still applies the rest.
			case "GmaeUI4":
				this.Spite.atlas = this.GameUI4;
				this.Spite.spriteName = this.spname;
				break;
			}
			this.Spite.transform.localEulerAngles = new Vector3((float)this.Rx, (float)this.Ry, (float)this.Rz);
			this.Spite.depth = this.depth;
			// A size of 0 by 0 means the sprite's native size is used.
			if (this.width == 0 && this.height == 0)
			{
				this.Spite.MakePixelPerfect();
			}
			else
			{
				this.Spite.width = this.width;
				this.Spite.height = this.height;
			}
			this.Spite.gameObject.SetActive(true);
			// A positive collider flag adds a BoxCollider and fits it to the sprite.
			if (this.spcolider > 0)
			{
				UISprite component = base.gameObject.GetComponent<UISprite>();
				base.gameObject.AddComponent<BoxCollider>();
				component.ResizeCollider();
			}
		}
	}

	public void OnClick()
	{
		this.handler.handle(this.event_link, this);
	}
}
