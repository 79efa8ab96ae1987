/*
 * Points the Safe sprite at the atlas entry named by the id's text, then scales it to 100 by 100.
 */
using UnityEngine;
using AF;



public class MapUni2D : MonoBehaviour {
	public tk2dSprite Safe;
	public void SetTexture(tk2dSpriteCollectionData atlasData,int id) {
		if(Safe != null)
		{
			// The id is checked as a sprite index, but the lookup is by name; the scale is applied
			// even when the id is invalid.
			if(atlasData.IsValidSpriteId(id))
			{
				Safe.SetSprite(atlasData, id.ToString());
			}
			Safe.gameObject.transform.localScale =new Vector3(100,100,1);
		}

	}


}
