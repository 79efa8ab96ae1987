/*
 * Applies a sorting layer name and a render queue to this object's Renderer. This happens at Start
 * when mInitData is set, or on the next frame after mUpdate is set. Each entry point looks up the
 * Renderer lazily, so the setters also work before Start has run.
 */
using UnityEngine;
public class SortingLayerController : MonoBehaviour
{
	public string mLayer = "default";
	public int mRenderQueue = 3000;
	public bool mInitData = true;
	public bool mUpdate = false;
	private Renderer mRend;
	
	// Use this for initialization
	void Start ()
	{
		if (mInitData)
		{
			Init();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mUpdate)
		{
			// Cleared before Init so that a single set of the flag applies the values exactly
			// once.
			mUpdate = false;
			Init();
		}
	}
	
	private void Init()
	{
		if (mRend == null)
		{
			mRend = GetComponent<Renderer>();
		}
		if (mRend != null)
		{
			mRend.sortingLayerName = mLayer;
			if (mRend.sharedMaterial != null)
			{
				// sharedMaterial is the asset shared by every renderer that uses it, so this queue
				// change reaches all of them.
				mRend.sharedMaterial.renderQueue = mRenderQueue;
			}
		}
	}
	
	/// <summary>
	/// Neither setter stores its argument in mLayer or mRenderQueue. A later Init therefore
	/// restores the field values.
	/// </summary>
	public void SetRenderQueue(int renderQueue)
	{
		if (mRend == null)
		{
			mRend = GetComponent<Renderer>();
		}
		
		if (mRend != null)
		{
			if (mRend.sharedMaterial != null)
			{
				mRend.sharedMaterial.renderQueue = renderQueue;
			}
		}
	}
	
	public void SetRenderLayer(string layer)
	{
		if (mRend == null)
		{
			mRend = GetComponent<Renderer>();
		}

		if (mRend != null) 
		{
			mRend.sortingLayerName = layer;
		}
	}
}
