/*
 * Runs a mount toggle button made of two overlapping sprites whose alphas are crossfaded. Start
 * restores the visible sprite from a per-character PlayerPrefs key. ChangeMountStatus checks the
 * map flag and a 3-second cooldown, starts the fade, then flips both that key and
 * DisplayMap.mTarget.mMountClose.
 */
using UnityEngine;
using System.Collections;
using AFEngine;
using InterMsg;
using System.Collections.Generic;
using InterSource;
using LitJson;

public class Ride : MonoBehaviour {

    public UISprite mMountLaunchedButtonBG;
    public UISprite mMountLaunchedButtonBG2;
    bool mMountLaunchedCD = false;

    void Start() {
		// The key is "LaunchedMountStatus_" plus the character name. A saved 0, or a map with
		// mNotmount set, shows the first sprite.
		int mMountSetting = PlayerPrefs.GetInt("LaunchedMountStatus_"+((InterGhost)Global.mInterClient.mMainCharacter).mName);
        if (mMountSetting == 0||Global.mInterClient.mMap.mNotmount==1)
        {
            mMountLaunchedButtonBG.alpha = 1;
            mMountLaunchedButtonBG2.alpha = 0;
        }
        else
        {
            mMountLaunchedButtonBG.alpha = 0;
            mMountLaunchedButtonBG2.alpha = 1;
        }
    }

    public void ChangeMountStatus()
    {
        if (Global.mInterClient.mMap.mNotmount==1)
        {
            Global.Alert("该地图无法骑乘坐骑！");
            return;
        }
        if (mMountLaunchedCD)
        {
            Global.Alert("坐骑技能冷却中,请稍后...");
            return;
        }
        
        // The fade and the cooldown start only when the sprite for the current state is fully
        // visible; the saved state below flips either way.
        if (DisplayMap.mTarget.mMountClose==true)
        {
            if (mMountLaunchedButtonBG.alpha >= 1)
            {
                mMountLaunchedCD = true;
                StartCoroutine(LaunchedMountHander("xiama"));
                StartCoroutine(LaunchedMountCD());
            }
        }
        else
        {
            if (mMountLaunchedButtonBG2.alpha >= 1)
            {
                mMountLaunchedCD = true;
                StartCoroutine(LaunchedMountHander("qicheng"));
                StartCoroutine(LaunchedMountCD());
            }
        }

		// The saved value, not mMountClose, decides the new state. A 0 becomes 1 with mMountClose
		// false; anything else becomes 0 with mMountClose true.
		int mMountSetting = PlayerPrefs.GetInt("LaunchedMountStatus_"+((InterGhost)Global.mInterClient.mMainCharacter).mName);
        if (mMountSetting == 0)
        {
            DisplayMap.mTarget.mMountClose = false;
			PlayerPrefs.SetInt("LaunchedMountStatus_"+((InterGhost)Global.mInterClient.mMainCharacter).mName, 1);
        }
        else
        {
            DisplayMap.mTarget.mMountClose = true;
			PlayerPrefs.SetInt("LaunchedMountStatus_"+((InterGhost)Global.mInterClient.mMainCharacter).mName, 0);

        }
    }

    private IEnumerator LaunchedMountHander(string spriteName)
    {
        bool _handing = true;
        // "xiama" fades the first sprite out and the second in; any other name fades the other
        // way.
        bool alphaUp = spriteName == "xiama" ? false : true;
        while (_handing)
        {
            if (!alphaUp)
            {
                // At 0.08 per frame, a fade takes 13 frames, then both alphas are clamped to
                // exactly 0 and 1.
                mMountLaunchedButtonBG.alpha -= 0.08f;
                mMountLaunchedButtonBG2.alpha += 0.08f;
                if (mMountLaunchedButtonBG.alpha <= 0)
                {
                    mMountLaunchedButtonBG.alpha = 0;
                    mMountLaunchedButtonBG2.alpha = 1;
                    _handing = false;
                }
            }
            else
            {
                mMountLaunchedButtonBG.alpha += 0.08f;
                mMountLaunchedButtonBG2.alpha -= 0.08f;
                if (mMountLaunchedButtonBG.alpha >= 1)
                {
                    mMountLaunchedButtonBG.alpha = 1;
                    mMountLaunchedButtonBG2.alpha = 0;
                    _handing = false;
                }
            }
            yield return false;
        }
        yield return false;
    }

    private IEnumerator LaunchedMountCD()
    {
        // The cooldown is a fixed 3 seconds from the click, independent of how long the fade
        // takes.
        yield return new WaitForSeconds(3f);
        mMountLaunchedCD = false;
    }
}
