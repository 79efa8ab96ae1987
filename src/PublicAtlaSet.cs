/*
 * On Start, points each non-null sprite in the public list at the AfMenu atlas loaded from
 * Resources, and skips null entries.
 */
using UnityEngine;

public class PublicAtlaSet : UnityEngine.MonoBehaviour
{
	public System.Collections.Generic.List<UISprite> sprites = new System.Collections.Generic.List<UISprite>();

	private void Start()
	{
		for (int i = 0; i < this.sprites.Count; i++)
		{
			UISprite sprite = this.sprites[i];
			if (sprite != null)
			{
				sprite.atlas = (UIAtlas)Resources.Load("AfMenu/AfMenu", typeof(UIAtlas));
			}
		}
	}
}
