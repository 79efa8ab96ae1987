/*
 * Loops a nine-frame paralysis sprite animation on a tk2dSprite. Start takes the shared map loader
 * and loads the animation that supplies the frame atlas. Each Update then advances one frame for
 * every 0.08 seconds of elapsed time.
 */
using UnityEngine;
using InterMsg;
using AF;
using InterSource;

public class DisplayParalysis : MonoBehaviour {
	public NetLoaderAnimation mLoader;
	public tk2dSprite mParalysisEffect;	
	private int ParalysisFrame = 1;
	private DisplayAnim 	ParalysisAnim;

	private float mGap = 0.08f;
	private float Sp_time = 0;
	private float mTick;
	// Use this for initialization
	void Start () {
		mLoader = DisplayMap.mAnimLoader;	
		Init ();
	}

	private void Init(){
		ParalysisAnim = null;
		ParalysisAnim = mLoader.LoadAnim("m/0/0",false, false);
	}
	// Update is called once per frame
	void Update ()
	{
		// Dividing by timeScale cancels game time scaling, so the effect plays at the same speed
		// during slow motion.
		Sp_time += (Time.deltaTime / Time.timeScale);
		// Catches up on long frames: if Sp_time is 0.2, mTick steps through 0, 0.08 and 0.16,
		// giving three sprite changes and ending at 0.24.
		while (mTick < Sp_time) {

			if(ParalysisAnim!= null)
			{

				tk2dSpriteCollectionData resData = ParalysisAnim.GetGameObject();
				if(resData != null)
				{
					mParalysisEffect.SetSprite(resData, ParalysisFrame);
					ParalysisFrame++;
					// Frames cycle from 1 to 9, then wrap back to 1.
					if(ParalysisFrame>9){
						ParalysisFrame = 1;
					}
				}
			}
			mTick = mTick + mGap;
		}
	}

}
