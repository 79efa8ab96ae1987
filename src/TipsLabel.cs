/*
 * Shows a tip label that fades in, stays for three seconds, fades out and then destroys itself.
 * mStatus drives the sequence: Init starts the step for the current state, and the fade coroutines
 * and Update move it forward. At the end, moveOver removes the object and tells the linked
 * ChatMessage to recount its tips.
 */
using UnityEngine;
using System.Collections;

public class TipsLabel : MonoBehaviour 
{
    public LabelStat mStatus = LabelStat.In;
    public float WaitTime = 0;

    public UILabel Label;
    public UISprite LabelBg;
    public float FadeInSp = 0.01f;

	// Use this for initialization
	void Start () 
    {
        Init();
        // Shortly after start, refreshes the label text and shifts the tip 8 units right.
        this.Invoke("BgInit", 0.01f);
	}

    void BgInit()
    {
        Label.UpdateNGUIText();
		transform.localPosition=new Vector3(transform.localPosition.x+8 ,transform.localPosition.y,transform.localPosition.z);
    }

	// Update is called once per frame
	void Update () 
    {
        if (mStatus == LabelStat.Wait)
        {
            // Counts real time; after 3 seconds Init switches Wait to Out, so this fires only
            // once.
            WaitTime += Time.deltaTime/Time.timeScale;
            if (WaitTime >= 3)
            {
                Init();
            }
        }
        else if (mStatus == LabelStat.Die)
        {
            moveOver();
        }
	}

    /// <summary>
    /// Acts only on In, Wait and MoveOut. MoveOut slides the tip to local (0, 130, 0) over 0.3
    /// seconds and then calls moveOver.
    /// </summary>
    public void Init()
    {
        switch (mStatus)
        {
            case LabelStat.In:
                this.StartCoroutine(FadeIn());              
                break;
            case LabelStat.Wait:
                mStatus = LabelStat.Out;
                this.StartCoroutine(FadeOut());
                break;
            case LabelStat.MoveOut:
                iTween.MoveTo(this.gameObject, iTween.Hash(
                    "position", new Vector3(0, 130, 0), "time", 0.3f, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "moveOver", "oncompleteTarget", this.gameObject));
                break;
        }
    }

    void moveOver()
    {
        Destroy(this.gameObject);
        // Notifies the chat message, if one is set, after the destroy request, which Unity carries
        // out at the end of the frame.
        if (msg != null)
            msg.CheckTipsNum();
    }

    IEnumerator FadeIn()
    {
        float FadeTime = 0;
        bool Fadeing = true;
        while (Fadeing)
        {
			FadeTime += Time.deltaTime/Time.timeScale;
            if (FadeTime >= FadeInSp)
            {
                FadeTime = 0;

                // Each step adds 0.04 to both alphas, so starting from 0 it takes 25 steps to
                // reach 1. The alpha is then clamped to 1 and the state becomes Wait.
                Label.alpha += 0.04f;
                LabelBg.alpha += 0.04f;
                if (Label.alpha >= 1)
                {
                    Fadeing = false;
                    mStatus = LabelStat.Wait;
                    Label.alpha = 1;
                    LabelBg.alpha = 1;
                    yield return false;
                }
                yield return true;
            }
        }
    }

    IEnumerator FadeOut()
    {
        float FadeTime = 0;
        bool Fadeing = true;
        while (Fadeing)
        {
			FadeTime += Time.deltaTime/Time.timeScale;
            if (FadeTime >= 0.008f)
            {
                FadeTime = 0;

                Label.alpha -= 0.04f;
                LabelBg.alpha -= 0.04f;
                // Reaching zero sets Die, after which Update calls moveOver every frame until the
                // object is gone.
                if (Label.alpha <= 0)
                {
                    Fadeing = false;
                    mStatus = LabelStat.Die;
                    yield return false;
                }
                yield return true;
            }
        }
    }

    void OnDestroy()
    {
        iTween.Stop(this.gameObject);
    }

    public enum LabelStat
    {
        In,
        Wait,
        Out,
        MoveOut,
        Die
    }

    public ChatMessage msg;
}
