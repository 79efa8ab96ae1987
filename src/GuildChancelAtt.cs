/*
 * Lights level sprites one index at a time and switches from the inactive to the active button
 * once five distinct indices are lit. Awake hides every level, Start wires both buttons to the
 * callback set through SetAction, and each SetPosState call updates the list of lit indices that
 * decides which button shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildChancelAtt : MonoBehaviour 
{
    public BoxCollider NoActivite;
    public UISprite Activite;
    public UISprite[] AttLevels;

	public System.Action<object> ChancelAttClick;
	public int Type;
    public GameObject ShowEffect =null;



    /// <summary>
    /// Indices currently lit, kept free of duplicates so its count equals the number of distinct
    /// lit levels.
    /// </summary>
    private List<int> PosLight = new List<int>();


    private void Awake()
    {
        Reset();
    }


    private void Start()
    {
        // Both buttons report the same Type, so the receiver cannot tell from the argument which
        // button was clicked.
        UIEventListener.Get(NoActivite.gameObject).onClick = NoActiviteClick;
        UIEventListener.Get(Activite.gameObject).onClick = ActiviteClick;
    }
	
	public void SetAction(System.Action<object> click,int type)
	{
		ChancelAttClick = click;
		Type = type;
	}
	private void NoActiviteClick (GameObject obj) {
		
		if (ChancelAttClick != null)
		{
			ChancelAttClick (Type);
		}
	}


    private void ActiviteClick(GameObject obj)
    {
		if (ChancelAttClick != null)
		{
			ChancelAttClick (Type);
		}
    }

    private void Reset()
    {
        // Runs from Awake, so every level sprite starts hidden and only the inactive button shows.
        for (int i = 0, count = AttLevels.Length; i < count;i++ )
        {
            AttLevels[i].gameObject.SetActive(false);
        }

        NoActivite.gameObject.SetActive(true);
        Activite.gameObject.SetActive(false);
    }

    public void SetPosState(int index, bool state = true, bool playAni = true)
    {
        AttLevels[index].gameObject.SetActive(state);
        if (state)
        {
            // Only a newly lit index is recorded and animated; lighting an index already in the
            // list just keeps it visible.
            if(!PosLight.Contains(index))
            {
                PosLight.Add(index);
                if(playAni)
                {
                    //一级一级弹出来----特效表现;
                    TweenScale tScale = AttLevels[index].gameObject.AddComponent<TweenScale>();
                    // The sprite grows from 1 to 3 times its size while fading out over 0.3
                    // seconds, and ignores time scale so it also runs when the time scale is zero.
                    tScale.duration = 0.3f;
                    tScale.from = Vector3.one;
                    tScale.to = new Vector3(3, 3, 1);
                    tScale.ignoreTimeScale = true;
                    tScale.style = UITweener.Style.Once;

                    TweenAlpha tAlpha = AttLevels[index].gameObject.AddComponent<TweenAlpha>();
                    tAlpha.duration = 0.3f;
                    tAlpha.from = 1;
                    tAlpha.to = 0;
                    tAlpha.ignoreTimeScale = true;
                    tAlpha.style = UITweener.Style.Once;

                    //放大到原状态
                    TweenScale delayTScale = AttLevels[index].gameObject.AddComponent<TweenScale>();
                    // With zero duration and a 0.32 second delay, this snaps the scale back to 1
                    // just after the grow tween ends at 0.3 seconds.
                    delayTScale.duration = 0f;
                    delayTScale.delay = 0.32f;
                    delayTScale.from = new Vector3(3, 3, 1);
                    delayTScale.to = Vector3.one;
                    delayTScale.ignoreTimeScale = true;
                    delayTScale.style = UITweener.Style.Once;

                    TweenAlpha delayTAlpha = AttLevels[index].gameObject.AddComponent<TweenAlpha>();
                    // Alpha goes from 0 back to 1 between 0.4 and 0.42 seconds, after the scale is
                    // restored, so the sprite reappears at normal size.
                    delayTAlpha.duration = 0.02f;
                    delayTAlpha.delay = 0.4f;
                    delayTAlpha.from = 0;
                    delayTAlpha.to = 1;
                    delayTAlpha.ignoreTimeScale = true;
                    delayTAlpha.style = UITweener.Style.Once;
                }
                
            }
            
        }
        else
        {
            if(PosLight.Contains(index))
            {
                PosLight.Remove(index);
            }
        }

        // Lighting indices 0 to 4 gives a count of 5 and shows the active button and its effect;
        // turning off index 2 leaves four and hides them again.
        if (PosLight.Count >= 5)
        {
            Activite.gameObject.SetActive(true);
            if (ShowEffect != null)
            {
                if (!ShowEffect.activeSelf)
                {
                    ShowEffect.SetActive(true);
                }
            }
        }
        else
        {
            Activite.gameObject.SetActive(false);
            if (ShowEffect != null)
            {
                if (ShowEffect.activeSelf)
                {
                    ShowEffect.SetActive(false);
                }
            }
            
        }
    }
}
