/*
 * Cycles the effect sprite through five frame names in a loop, moving on one frame each time the
 * accumulated fixed-step time exceeds div.
 */
using UnityEngine;

public class FlyButtonEffect : MonoBehaviour {

	public UISprite effect;
	string[] spriteNames = { "feixie0", "feixie1", "feixie2", "feixie3", "feixie4",};
	
	int current = 0;
	
	public float div;
	
	float time = 0;
	
	void FixedUpdate () {
		time += Time.fixedDeltaTime;
		if (time > div) {
			time -= div;
			
			current ++;
			if (current == spriteNames.Length) {
				current = 0;
			}
			
			effect.spriteName = spriteNames[current];
		}
	}
}
