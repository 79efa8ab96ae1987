/*
 * Shows an item texture in a dialog and opens item tips for its type id when clicked. init stores
 * the id and depth and shows the texture. AutoRotation swaps in the loading texture while isEmpty
 * is set, and Update spins one named texture.
 */
using UnityEngine;

public class DialogTexture : MonoBehaviour
{
	public UITexture mTexture;

	public UIMsgReceive uimsgReceive;

	private int typeid;

	private int depth;

	public Texture LoadingTexture;

	public bool isEmpty = true;

	public void init(int typeid, int depth)
	{
		this.typeid = typeid;
		this.depth = depth;
		this.TextureInit();
	}

	private void Update()
	{
		if (this.mTexture != null && this.mTexture.mainTexture != null && this.mTexture.mainTexture.name == "yuanl")
		{
			// Turns five degrees per frame, so the spin speed depends on the frame rate.
			this.mTexture.transform.localEulerAngles -= new Vector3(0f, 0f, 5f);
		}
	}

	public void doAutoRotation()
	{
		this.AutoRotation();
	}

	private void AutoRotation()
	{
		if (this.isEmpty)
		{
			this.mTexture.mainTexture = this.LoadingTexture;
		}
	}

	private void OnClick()
	{
		this.uimsgReceive._xmlDataParse._ItemTipsPanel.Init(null, this.typeid, string.Empty, true, true, -1);
	}

	private void TextureInit()
	{
		this.mTexture.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		// A depth of zero or less leaves the widget's existing depth unchanged.
		if (this.depth > 0)
		{
			this.mTexture.GetComponent<UIWidget>().depth = this.depth;
		}
		this.mTexture.gameObject.SetActive(true);
	}
}
