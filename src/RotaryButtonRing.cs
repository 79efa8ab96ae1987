/*
 * Passes one render queue value on to each SortingLayerController in a public list, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotaryButtonRing : MonoBehaviour {
	public List<SortingLayerController> mRingList = new List<SortingLayerController>();
	
	public void SetRenderQueue(int renderQueue){
		// An empty list leaves everything unchanged.
		for(int index = 0; index < mRingList.Count; index++){
			mRingList[index].SetRenderQueue(renderQueue);
		}
	}
}
