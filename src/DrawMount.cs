/*
 * Plays a looping four-frame tk2d animation, loaded by URL, on a target sprite, either as a mount
 * or, when isDrawMount is false, in a wing layout with a fixed scale and position tweaks for some
 * IDs. StartDraw stores the target and parameters, takes the loader and default collection from
 * DisplayMap, and raises both load flags. Update then calls Draw every frame, which advances the
 * animation in fixed 0.12 s steps.
 */
using InterSource;
using UnityEngine;

public class DrawMount : MonoBehaviour
{
	private void Update()
	{
		this.Draw();
	}

	private void Draw()
	{
		if (!this._loadMount || this._tk2dSpriteDefault == null)
		{
			return;
		}
		// Dividing by timeScale undoes time scaling. The loop then runs one step per elapsed _gap
		// and catches up after long frames: with _tick at 0 and 0.3 s accumulated, steps run at
		// 0.0, 0.12 and 0.24.
		this._sp_time += Time.deltaTime / Time.timeScale;
		while (this._tick < this._sp_time)
		{
			// The reload runs once per SetLoadParam call. It shows the default collection while
			// the new animation loads, then applies _scale, which ScaleForWing sets to 120 in wing
			// mode.
			if (this._reLoadMount)
			{
				this._targetMount.SetSprite(this._tk2dSpriteDefault, "default");
				this._mountAnim = null;
				string url = this._url;
				this._reLoadMount = false;
				this._mountAnim = this._mLoader.LoadAnim(url, false, false);
				this.ScaleForWing();
				this._targetMount.transform.localScale = this._scale;
			}
			if (this._mountAnim != null)
			{
				tk2dSpriteCollectionData spriteCollection = this._mountAnim.GetGameObject();
				if (spriteCollection != null)
				{
					Global.uiMsgReceive.HideLoadingTip();
					this._targetMount.SetSprite(spriteCollection, this._mountFrame.ToString());
					int offsetX = 0;
					int offsetY = 0;
					if (this._isDrawMount)
					{
						int px = this._mountAnim.mVDD.getPX(this._mountFrame);
						int py = this._mountAnim.mVDD.getPy(this._mountFrame);
						// Both expressions reduce to the frame's own px and py, which are added on
						// top of _offset.
						offsetX = 24 - (24 - px);
						offsetY = 16 - (16 - py);
					}
					this._targetMount.gameObject.transform.localPosition = new Vector3(this._offset.x + (float)offsetX, this._offset.y + (float)offsetY, this._offset.z);
					if (!this._isDrawMount && this._selectMountID == 310005)
					{
						this._targetMount.gameObject.transform.localPosition += new Vector3(0f, -80f, 0f);
					}
					if (!this._isDrawMount && this._selectMountID == 310008)
					{
						this._targetMount.transform.localPosition += new Vector3(15f, -60f, 0f);
					}
					if (!this._isDrawMount && this._selectMountID == 310009)
					{
						this._targetMount.transform.localPosition += new Vector3(0f, -60f, 0f);
					}
					if (!this._isDrawMount && this._selectMountID == 310012)
					{
						this._targetMount.transform.localPosition = new Vector3(8f, -107f, 0f);
					}
					// The frame index starts at 1 and cycles 1, 2, 3, 0, 1. It advances only on
					// steps where a collection is available.
					this._mountFrame++;
					if (this._mountFrame > 3)
					{
						this._mountFrame = 0;
					}
				}
			}
			this._tick += this._gap;
		}
	}

	private void ScaleForWing()
	{
		if (this._isDrawMount)
		{
			return;
		}
		this._scale = new Vector3(120f, 120f, 1f);
	}

	/// <summary>
	/// Writes the transform scale straight from the mount ID, with 100 for unlisted IDs. It does
	/// nothing in wing mode.
	/// </summary>
	private void ScaleForMount()
	{
		if (!this._isDrawMount)
		{
			return;
		}
		switch (this._selectMountID)
		{
		case 1:
		case 3:
		case 6:
			this._targetMount.transform.localScale = new Vector3(100f, 100f, 1f);
			break;
		case 2:
			this._targetMount.transform.localScale = new Vector3(80f, 80f, 1f);
			break;
		case 4:
			this._targetMount.transform.localScale = new Vector3(66f, 66f, 1f);
			break;
		case 5:
			this._targetMount.transform.localScale = new Vector3(95f, 95f, 1f);
			break;
		default:
			this._targetMount.transform.localScale = new Vector3(100f, 100f, 1f);
			break;
		}
	}

	public void SetLoadParam()
	{
		this._reLoadMount = true;
		this._loadMount = true;
	}

	public void AnimateLoadeinit()
	{
		this._mLoader = DisplayMap.mAnimLoader;
		this._tk2dSpriteDefault = DisplayMap.GameItem;
	}

	public void StartDraw(string url, tk2dSprite target, int id, Vector3 offset, bool isDrawMount = true)
	{
		this._url = url;
		this._targetMount = target;
		this._selectMountID = id;
		this._offset = offset;
		this._isDrawMount = isDrawMount;
		this.AnimateLoadeinit();
		this.SetLoadParam();
	}

	/// <summary>
	/// The value lasts only in mount mode, because a reload in wing mode replaces it with 120.
	/// </summary>
	public void SetScale(Vector3 localScale)
	{
		this._scale = localScale;
	}

	private bool _isDrawMount;

	private bool _loadMount;

	private bool _reLoadMount;

	private int _mountFrame = 1;

	private float _sp_time;

	private float _tick;

	private float _gap = 0.12f;

	private DisplayAnim _mountAnim;

	private tk2dSpriteCollectionData _tk2dSpriteDefault;

	private NetLoaderAnimation _mLoader;

	private tk2dSprite _targetMount;

	private Vector3 _scale = new Vector3(100f, 100f, 1f);

	private string _url;

	private int _selectMountID;

	private Vector3 _offset;
}
