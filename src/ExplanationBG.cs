/*
 * Sizes and lays out an NGUI detail popup around a background sprite of width by height. Update
 * spins ItemLoading over the icon until ItemIcon has both a material and a texture. ScaleHander
 * puts a supplied texture on the icon and then calls Init, which sizes the backgrounds and places
 * the corner sprites, close button, icon and clip region from BgSprite's position. posHander
 * shifts DatePanel or littlePanel back inside RightAnchor and DownAnchor when the popup would
 * spill past them.
 */
using UnityEngine;

public class ExplanationBG : MonoBehaviour {

	public	UILabel	Label;			//装备描述文字
	public	int		width;			//背景宽度           
	public	int		height;			//背景高度
	public	UISprite	BgSprite;		//背景
	public	UISprite	LTSprite;		//左下角背景
	public	UISprite	RTSprite;		//右下角背景
	public	UISprite	TSprite;
	public UISprite mBG;

	public	Transform	DownAnchor;		//Down锚点
	public		Transform	RightAnchor;	//Right锚点

	public	bool isPosHander = true;	//是否自动修正位置

	public GameObject DatePanel = null;
	public GameObject Panel = null;
	public GameObject mPanelObj = null;
	
	public	UIPanel	MaskPanel;
	public GameObject littlePanel = null;
	public string IconUrl=string.Empty;
	public GameObject OutButton = null;
	public UITexture ItemIcon = null;//物品图标
	public GameObject ItemLoading = null;//Loading图标
	public Shader Shader_ItemIcon ;
	private float LoadingTime=0;
	public int mTypeID;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(ItemIcon != null && ItemLoading != null)
		{
			if(ItemIcon.material == null || ItemIcon.mainTexture == null)
			{
				// Dividing by timeScale keeps the spin rate independent of game speed. At 60 fps
				// deltaTime is about 0.0167, above the 0.01 threshold, so the spinner turns 8
				// degrees clockwise almost every frame.
				LoadingTime += Time.deltaTime/Time.timeScale;
				if(LoadingTime >= 0.01f)
				{
					if(!ItemLoading.activeSelf)
					{
						ItemLoading.SetActive(true);
					}
					LoadingTime = 0;
					ItemLoading.transform.Rotate(new Vector3(0f,0f,-8f));
					// Keeps the spinner over the icon even after Init moves the icon.
					ItemLoading.transform.localPosition = ItemIcon.transform.localPosition;
				}
			}
			else
			{
				ItemLoading.SetActive(false);
			}
		}
	}
	Vector3 v3 = new Vector3();
	public void ScaleHander(Texture2D des)
	{
		if(ItemIcon != null && des != null)
		{
			// Each call makes a new material from Shader_ItemIcon, and the icon is set to 90 by 90
			// whatever the texture size.
			Material mat = new Material(Shader_ItemIcon);
			mat.mainTexture = des;
			ItemIcon.material = mat;
			ItemIcon.gameObject.SetActive(true);
			ItemIcon.width =ItemIcon.height = 90;
		}
		// Init runs even when no texture was given, so the layout is refreshed either way.
		Init ();
	}

	public void Init()
	{
		Transform tran = BgSprite.transform;
		BgSprite.width = width;
		BgSprite.height = height;
		mBG.width = width;
		// The inner background is 90% of the full height, e.g. height 400 gives 360.
		mBG.height = (int)(height*0.9f);

        LTSprite.transform.localPosition = new Vector3(tran.localPosition.x, tran.localPosition.y, 0);
        RTSprite.transform.localPosition = new Vector3(tran.localPosition.x + width, tran.localPosition.y, 0);
        // Corner sprites sit at the background's left edge and at left plus width, the top sprite
        // at the midpoint; width/2 is integer division, so width 301 puts it 150 to the right.
        TSprite.transform.localPosition = new Vector3(tran.localPosition.x + width/2, tran.localPosition.y, 0);
		
		//关闭按钮
		if(OutButton != null)
		{
			// The close button sits 38 units in from the right corner and 38 down from the top
			// row.
			OutButton.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - 38f,TSprite.transform.localPosition.y - 38f,-4f);
		}
		
		//物品图标
		if(ItemIcon != null)
		{
			ItemIcon.transform.localPosition = new Vector3(LTSprite.transform.localPosition.x + 76,TSprite.transform.localPosition.y - 131,-5f);
			ItemIcon.width = ItemIcon.height = 90;
		}
		
		//多行装备描述裁剪限制区域
		if(MaskPanel != null)
		{
            // Only the clip height changes, e.g. height 400 gives 400*0.85-45 = 295; centre and
            // width keep their current values.
            MaskPanel.baseClipRegion = new Vector4(MaskPanel.baseClipRegion.x, MaskPanel.baseClipRegion.y, MaskPanel.baseClipRegion.z, height * 0.85f - 45f);
		}
	}


	private void posHander()
	{
        // The right edge is the sum of the nested local x offsets plus width plus a 183 margin,
        // with mPanelObj's offset added when it exists. DatePanel moves left by exactly the
        // excess, e.g. an edge at 1000 against an anchor at 960 moves it 40 left.
        if (mPanelObj == null)
        {
            if (BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183 > RightAnchor.localPosition.x)
            {
                float x = BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183 - RightAnchor.localPosition.x;
				DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x-x,DatePanel.transform.localPosition.y,DatePanel.transform.localPosition.z);
            }
        }
        else
        {
            if (mPanelObj.transform.localPosition.x + BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183 > RightAnchor.localPosition.x)
            {
                float x = mPanelObj.transform.localPosition.x + BgSprite.transform.localPosition.x + width + Panel.transform.localPosition.x + DatePanel.transform.localPosition.x + 183 - RightAnchor.localPosition.x;
                DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x - x, DatePanel.transform.localPosition.y, DatePanel.transform.localPosition.z);
            }
        }
		
		//littlePanel == null 表面描述第一个类型，就是物品详细介绍
		if(littlePanel != null)
		{
			// The bottom edge is the background's y minus height plus each parent's y offset, and
			// the shift is measured against 1.1 times the anchor y. Example: bottom -500 with
			// anchor -400 gives y = -500 + 440 = -60, so the panel rises 60 and its bottom ends at
			// -440.
			if(BgSprite.transform.localPosition.y - height + littlePanel.transform.localPosition.y + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y +mPanelObj.transform.localPosition.y < DownAnchor.localPosition.y)
			{
				float y =  BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + littlePanel.transform.localPosition.y + DatePanel.transform.localPosition.y  + mPanelObj.transform.localPosition.y - DownAnchor.localPosition.y*1.1f;
				littlePanel.transform.localPosition = new Vector3(littlePanel.transform.localPosition.x,littlePanel.transform.localPosition.y-y,littlePanel.transform.localPosition.z);
			}
		}
		else if(mPanelObj != null)
		{
			if(BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + mPanelObj.transform.localPosition.y < DownAnchor.localPosition.y)
			{
				float y =  BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y + mPanelObj.transform.localPosition.y - DownAnchor.localPosition.y*1.1f;
				DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x,DatePanel.transform.localPosition.y-y,DatePanel.transform.localPosition.z);
			}
		}
		else
		{
			// With neither littlePanel nor mPanelObj, only the BgSprite, Panel and DatePanel
			// offsets count.
			if(BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y < DownAnchor.localPosition.y)
			{
				float y =  BgSprite.transform.localPosition.y - height + Panel.transform.localPosition.y + DatePanel.transform.localPosition.y - DownAnchor.localPosition.y*1.1f;
				DatePanel.transform.localPosition = new Vector3(DatePanel.transform.localPosition.x,DatePanel.transform.localPosition.y-y,DatePanel.transform.localPosition.z);
			}
		}
	}
}
