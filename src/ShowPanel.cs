/*
 * Builds and drives a framed item tip panel. Start makes a background 400 wide and as tall as the
 * gap between two anchors, then places the edge and corner sprites, clip region, close button and
 * item icon around it. SetEffect must run before Start, because Start reads the anchors from the
 * receiver that SetEffect stores. SetEffect looks up the item's quality and may turn on an effect
 * sprite, which Update then animates. SetBindingSprite picks the bound or unbound badge, and
 * ClosePanel and ClickPanel raise flags or destroy the panel.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;

public class ShowPanel : MonoBehaviour 
{


    public UISprite bgSprite;
	private Transform DownAnchor;
	private Transform TopAnchor;
	private Transform LeftAnchor;

    public UISprite DSprite;
    public UISprite LDSprite;
    public UISprite LSprite;
    public UISprite LTSprite;
    public UISprite RDSprite;
    public UISprite RSprite;
    public UISprite RTSprite;
    public UISprite TSprite;
	public UISprite Close;
    public UISprite EffectSP;
    public UIPanel panel;
    public UITexture texture;
    public UITexture bdTexture;
    public UITexture cube;
    public UILabel label;

    public Texture Res_Binding;
    public Texture Res_UnBinding;
    private int width;
    private int height;
	private Vector3 MoveVec;
	public bool isClosePanel;
	public bool isClickPanel;
    /// <summary>
    /// Retry counter for item-description lookups. SetEffect and UpdateData stop requesting once it
    /// reaches 10, and nothing resets it, so the limit covers the panel's whole lifetime.
    /// </summary>
    private int mIndex = 0;
    private UIMsgReceive _uiMsgRec;
    /// <summary>
    /// Set by SetEffect when an effect is shown; while true, Update cycles the effect sprite's
    /// frames.
    /// </summary>
    private bool mShowEffect = false;
    private float mEffectTime = 0;
    /// <summary>
    /// Seconds of real time between effect frames.
    /// </summary>
    private float mEffectUpdateTime = 0.25f;

	// Use this for initialization
	void Start () 
    {
		isClosePanel = false;
		isClickPanel = false;
        width = 400;
        DownAnchor = _uiMsgRec.DownAnchor.transform;
        TopAnchor = _uiMsgRec.TopAnchor.transform;
        // Height is the vertical distance between the anchors; for example, a top at 300 and a
        // bottom at -300 give 600.
        height = Mathf.Abs((int)(TopAnchor.localPosition.y - DownAnchor.localPosition.y));


        // The layout treats bgSprite's local position as the panel's top-left corner. Left items
        // sit at its x, right items at x + width, top items at its y and bottom items at y -
        // height.
        Transform trans = bgSprite.transform;
        bgSprite.transform.localScale = new Vector3(width, height, 1);
        cube.transform.localScale = new Vector3(width, height, 1);
        LSprite.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y - height / 2,-2);
        // Side edges are centred vertically, 50 units wide and height - 50 tall.
        LSprite.transform.localScale = new Vector3(50,height-50,1);

        LDSprite.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y - height,-2);
        LTSprite.transform.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y ,-2);



        RSprite.transform.localScale = new Vector3(50,height-50,1);
		RSprite.transform.localPosition = new Vector3(trans.localPosition.x + width, trans.localPosition.y - height / 2,-1);
        RDSprite.transform.localPosition = new Vector3(trans.localPosition.x + width, trans.localPosition.y - height,-2);
        RTSprite.transform.localPosition = new Vector3(trans.localPosition.x + width, trans.localPosition.y ,-2);


        // The binding badge starts at the bottom-right corner in world space and is then moved 60
        // left and 65 up in local space.
        bdTexture.transform.position = RDSprite.transform.position;
        bdTexture.transform.localPosition += new Vector3(-60,65,0);

        TSprite.transform.localPosition = new Vector3(trans.localPosition.x + width/2, trans.localPosition.y,-1);

        // Top and bottom edges are width - 50 long, which is 350 for the 400-wide panel.
        TSprite.transform.localScale = new Vector3(width-50, 50, 0);

        DSprite.transform.localPosition = new Vector3(trans.localPosition.x + width / 2, trans.localPosition.y - height,-1);

        DSprite.transform.localScale = new Vector3(width-50, 50, 0);

        // The clip region is given as a centre and a size. The centre is at x + 200 and y -
        // height/2, and the size is 400 by height - 11.
        panel.baseClipRegion = new Vector4(width/2f+trans.localPosition.x, -(height/2f - trans.localPosition.y), width,height-11);



        // Close keeps its own x less 5 and sits 5 below the panel top; MoveVec records this
        // position for Update.
        Close.transform.localPosition = new Vector3(Close.transform.localPosition.x - 5,trans.localPosition.y - 5,-5);
		MoveVec=Close.transform.localPosition;
        // The item icon sits on the same row as Close, to its left by Close's x scale plus 235,
        // and is 90 by 90.
        texture.transform.localPosition = new Vector3(Close.transform.localPosition.x - Close.transform.localScale.x-235, Close.transform.localPosition.y, -5);
        texture.transform.localScale = new Vector3(90,90,1);

        // The effect sprite overlays the icon, one step nearer on z.
        EffectSP.transform.localPosition = new Vector3(texture.transform.localPosition.x, texture.transform.localPosition.y, -6);
	}


	
	// Update is called once per frame
	void Update () 
    {
		// Close and the icon are re-aligned whenever MoveVec's y differs from the top anchor's y
		// minus this panel's y minus 10. Close goes 5 below the background top, and the icon keeps
		// its offset from Close.
		if(MoveVec.y!=(TopAnchor.transform.localPosition.y-this.gameObject.transform.localPosition.y-10))
		{
			Close.transform.localPosition=new Vector3(Close.transform.localPosition.x,bgSprite.transform.localPosition.y-5,-5);
			texture.transform.localPosition = new Vector3(Close.transform.localPosition.x - Close.transform.localScale.x-235, Close.transform.localPosition.y, -5);

		}

        if (mShowEffect)
        {
            if (mEffectTime < mEffectUpdateTime)
            {
                // Dividing by timeScale counts real time, so the animation keeps its pace when the
                // game is slowed.
                mEffectTime += Time.deltaTime/Time.timeScale;
            }
            else
            {
                mEffectTime = 0;
                int mIndex = 0;
                // The frame number is read from the text after the first underscore. It is
                // advanced by one, wrapped from above 3 back to 0, and appended to the text before
                // the underscore.
                string[] effectNames = EffectSP.spriteName.Split('_');

                if (effectNames.Length > 1)
                {
                    int.TryParse(effectNames[1], out mIndex);
                }
                mIndex += 1;
                if (mIndex > 3)
                {
                    mIndex = 0;
                }
                EffectSP.spriteName = effectNames[0] + mIndex;
            }
        }

	}

    public void SetEffect(string item_name)
    {
        // The effect starts hidden and reappears only when the item's quality and the matching
        // display flag allow it.
        EffectSP.gameObject.SetActive(false);
        // Stores the receiver that Start later reads the anchors from.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();

        bool isFind = false;
        int quality = 0;
        bool showEffect = false;
        // Item definitions are shared with the network client, so the search holds their lock. The
        // first definition whose name matches supplies the quality.
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterMsg.InterItemDef itemDef in Global.mInterClient.mItemDesp2.Values)
            {
                if (itemDef.mName == item_name)
                {
                    quality = itemDef.mQuality;
                    isFind = true;
                    break;
                }
            }
        }

        // If no definition matched, this asks the client for it and retries half a second later in
        // UpdateData, up to 10 requests in all. Once the limit is reached, quality stays 0 and no
        // effect is shown.
        if (!isFind && mIndex<10)
        {
            mIndex++;
            Global.mInterClient.GetItemDesp(0, item_name);
            this.StopCoroutine("UpdateData");
            this.StartCoroutine(UpdateData(item_name));
            return;
        }

        // Qualities 1 to 5 each map to one DisplayMap flag; any other value shows nothing.
        switch (quality)
        {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                {
                    showEffect = true;
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    showEffect = true;
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    showEffect = true;
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    showEffect = true;
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    showEffect = true;
                }
                break;
        }

        if (showEffect)
        {
            EffectSP.gameObject.SetActive(true);
            EffectSP.atlas = _uiMsgRec.Res_ItemEffect;
            // EquipUtil supplies the starting sprite name for this quality, and Update animates it
            // from there.
            EffectSP.spriteName = EquipUtil.GetEffectColor(quality);
        }
        mShowEffect = showEffect;
    }



    /// <summary>
    /// Waits half a second for the requested definition and then repeats the lookup. A miss while
    /// still under the limit sends another request and starts another retry.
    /// </summary>
    IEnumerator UpdateData(string item_name)
    {
        yield return new WaitForSeconds(0.5f);
        bool isFind = false;
        int quality = 0;
        bool showEffect = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterMsg.InterItemDef itemDef in Global.mInterClient.mItemDesp2.Values)
            {
                if (itemDef.mName == item_name)
                {
                    quality = itemDef.mQuality;
                    isFind = true;
                    break;
                }
            }
        }
        if (!isFind && mIndex < 10)
        {
            mIndex++;
            Global.mInterClient.GetItemDesp(0, item_name);
            this.StopCoroutine("UpdateData");
            this.StartCoroutine(UpdateData(item_name));
        }

        // Only a found definition can turn the effect on here.
        if (isFind)
        {
            switch (quality)
            {
                case 1:
                    if (DisplayMap.mBlueEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 2:
                    if (DisplayMap.mPurpleEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 3:
                    if (DisplayMap.mGoldenEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 4:
                    if (DisplayMap.mOrangeEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
                case 5:
                    if (DisplayMap.mRedEffectFlag)
                    {
                        showEffect = true;
                    }
                    break;
            }

            if (showEffect)
            {
                EffectSP.gameObject.SetActive(true);
                EffectSP.atlas = _uiMsgRec.Res_ItemEffect;
                EffectSP.spriteName = EquipUtil.GetEffectColor(quality);
            }
        }
    }

	public void Init(float y)
	{



	}

    /// <summary>
    /// Bit 1 of mItemFlags always shows the bound badge. Without it, a non-dissipative item shows
    /// bound when bit 2 is set, and a dissipative item always shows unbound.
    /// </summary>
    public void SetBindingSprite(InterItem item)
    {
        if ((item.mItemFlags & 1) != 0 || !InterItemDef.IsDissipative(item.mTypeID))
        {
            if ((item.mItemFlags & 1) != 0)
            {
                bdTexture.mainTexture = Res_Binding;
            }
            else if ((item.mItemFlags & 2) != 0)
            {
                bdTexture.mainTexture = Res_Binding;
            }
            else
            {
                bdTexture.mainTexture = Res_UnBinding;
            }
        }
        else
        {
            bdTexture.mainTexture = Res_UnBinding;
        }
    }

	/// <summary>
	/// With DisplayMap.mShowXunzhang set, this clears the flag and destroys the panel directly.
	/// Otherwise it only raises isClosePanel, which nothing in this class reads.
	/// </summary>
	void ClosePanel()
	{
        if (DisplayMap.mShowXunzhang)
        {
            DisplayMap.mShowXunzhang = false;
            Destroy(this.gameObject);
        }
        else
        {
            isClosePanel = true;
        }
	}

	void ClickPanel()
	{
		isClickPanel=true;
	}
}
