/*
 * Sets the render queue of every Renderer under this object, inactive ones included and gathered
 * once in Awake. The queue is either the fixed renderQueue value, when auto is on, or the queue of
 * centerSprite's draw call. With runOnlyOnce it is applied once after delayTime and the component
 * then disables itself. Otherwise it is reapplied in every LateUpdate.
 */
using UnityEngine;
using System.Collections;

public class ShaderQueue : MonoBehaviour {

	/// <summary>
	/// Render Queue
	/// </summary>
	public int renderQueue = 3000;
	
	/// <summary>
	/// The delay time.
	/// </summary>
	public float delayTime = 1.0f;
	
	/// <summary>
	/// Use Shared Material Or Current Material
	/// </summary>
	public bool UseSharedMaterial = true;

	public bool runOnlyOnce = false;


	Renderer[] rendererList;

	public UISprite centerSprite;
	public bool auto;
	void Awake()
	{
		rendererList = GetComponentsInChildren<Renderer>(true);
	}

	void Start()
	{
		if (runOnlyOnce == true)
		{
			Invoke("UpdateState", delayTime);
		}
	}

	/// <summary>
	/// Update Render State
	/// </summary>
	
	void UpdateState()
	{
		// When auto is off and the sprite has no draw call yet, nothing is applied; with
		// runOnlyOnce there is no second attempt.
		if(!auto)
		{
			if(centerSprite!=null&&centerSprite.drawCall!=null)
			{
				renderQueue=centerSprite.drawCall.renderQueue;
				// sharedMaterial edits the material asset used by every renderer that shares it,
				// while material gives this renderer its own instance.
				if (UseSharedMaterial)
				{
					foreach (Renderer r in rendererList)
					{
						if (r != null && r.sharedMaterial != null)
							r.sharedMaterial.renderQueue = renderQueue;
					}
				}
				else
				{
					foreach (Renderer r in rendererList)
					{
						if (r != null && r.material != null)
							r.material.renderQueue = renderQueue;
					}
				}
				
				if (runOnlyOnce == true && Application.isPlaying) 
					enabled = false;
			}
		}
		else
		{
			if (UseSharedMaterial)
			{
				foreach (Renderer r in rendererList)
				{
					if (r != null && r.sharedMaterial != null)
						r.sharedMaterial.renderQueue = renderQueue;
				}
			}
			else
			{
				foreach (Renderer r in rendererList)
				{
					if (r != null && r.material != null)
						r.material.renderQueue = renderQueue;
				}
			}
			
			if (runOnlyOnce == true && Application.isPlaying) 
				enabled = false;
		}

	}

	void LateUpdate()
	{
		if(!runOnlyOnce)
			UpdateState();
	}

}
