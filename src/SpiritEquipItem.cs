/*
 * A UI slot that shows an equipment icon in one of three visual states (empty, loading spinner or
 * loaded image) and passes clicks to the Spirit component on spiritPanel, along with its
 * equipIdentifier. Callers should pass the item to SetInterItem before calling SetQuality, because
 * the quality effect color is looked up with that item. Each frame, Update advances the selection
 * shine frames and the spinner. It also drives the quality effect sprite through StartItemEffect
 * and refreshes the X marker and tag from the same item. NoEquip clears the effect color, so the
 * effect sprite is hidden on the next frame.
 */
using UnityEngine;
using InterMsg;
using System.Collections.Generic;

public class SpiritEquipItem : MonoBehaviour {

    public UITexture    equipImage;

    public UISprite     particleSelected;

    public int          equipIdentifier;

    public GameObject spiritPanel;

    public GameObject   loadCircle;

    public  GameObject  empty;

    private float       mTime;  //流光动态贴图

    private float       loadingTime;

    public UITexture    uiTexture;

    public UILabel      upGradeCount;

    public GameObject   spriteX;

    public UISprite     spriteTag;

    public List<UISprite> mItemSprite = new List<UISprite>();

    private InterItem       it;

    public UISprite ItemEffect;

    private int             ShinePicState = 1;

    private string EffectColor = string.Empty;

	void Start () {

        // The effect starts hidden. StartItemEffect shows it only once SetQuality has supplied an
        // atlas and a color.
        ItemEffect.gameObject.SetActive(false);

        foreach (UISprite sp in mItemSprite)
        {
            // Each listed sprite is moved onto the shared item atlas. Null entries are skipped.
            if (sp != null) { sp.atlas = Global.ItemAtlas; }
        }
        UIEventListener.Get(gameObject).onClick = OnEquipClick;

        if (uiTexture != null) 
        {
            Texture tex = (Texture)Resources.Load("CommonTex/wupingk", typeof(Texture));
            uiTexture.mainTexture = tex;
        }
	}
    
	// Update is called once per frame
	void Update () {

        if (particleSelected.gameObject.activeSelf)
        {
            // Dividing by Time.timeScale cancels the game-speed scaling, so the 0.2 s frame step
            // follows real time. For example, at timeScale 0.5 a deltaTime of 0.01 counts as 0.02.
            mTime += Time.deltaTime / Time.timeScale;

            if (mTime >= 0.2f)
            {
                mTime = 0;
                // ShinePicState cycles 1, 2, 3, 4, 1, which gives sprite names "0001" to "0004".
                ShinePicState++;
                if (ShinePicState > 4) { ShinePicState = 1; }
                
                if (particleSelected != null) { particleSelected.spriteName = "000" + ShinePicState; }

            }

        }

        if (loadCircle.activeSelf)
        {
            loadingTime += Time.deltaTime;
            // The 0.01 s threshold is usually shorter than one frame, so the spinner turns about 8
            // degrees per frame and its speed follows the frame rate.
            if (loadingTime >= 0.01f)
            {
                loadingTime = 0;
                loadCircle.transform.Rotate( new Vector3(0f,0f ,-8f));
            }
        }

        StartItemEffect();

        EquipUtil.SetSpriteXActive(spriteX, it);
        EquipUtil.SetEquipTag(spriteTag, it);
        // The image widget is resized to its texture every frame, so a newly assigned texture is
        // sized correctly.
        if (equipImage != null && equipImage.material != null) { equipImage.MakePixelPerfect(); }
    }

    void OnClickTest(GameObject obj)
    {
        Debug.Log("click test");
    }

    public void NoEquip()
    {
        EffectColor = string.Empty;
        loadCircle.SetActive(false);
        equipImage.gameObject.SetActive(false);
        empty.SetActive(true);
    }

    public void LoadingImage()
    {
        loadCircle.SetActive(true);
        equipImage.gameObject.SetActive(false);
        empty.SetActive(false);
    }

    public void SetInterItem(InterItem it)
    {
        this.it = it;
    }

    public void SetQuality(int quality)
    {
        // This uses the item last passed to SetInterItem, so that call should come first.
        EffectColor = EquipUtil.GetEffectColor(quality, it);

        ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
    }

    public void ShowEquipImage(Material mat,Texture2D tex,int upgradecount =-1)
    {
        equipImage.material = mat;
        equipImage.mainTexture = tex;
        loadCircle.SetActive(false);
        equipImage.gameObject.SetActive(true);
        empty.SetActive(false);

            // Only a positive count shows as "+n". The default -1 and 0 both clear the label.
            if ( upgradecount > 0)
            {
                upGradeCount.text = ("+" + upgradecount);
            }
            else
            {
                upGradeCount.text = string.Empty;
            }
    }

    public void OpenParticleSelected()
    {
    }

    public void CloseParticleSelected()
    {
    }

    void OnEquipClick(GameObject obj)
    {
        // spiritPanel must carry a Spirit component. It receives this slot's identifier and
        // GameObject.
        spiritPanel.GetComponent<Spirit>().OnEquipItemClick(equipIdentifier, gameObject);
    }

    void StartItemEffect()
    {
        if (ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            EquipUtil.AddItemEffect(ItemEffect, EffectColor, it);

            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
            {
                ItemEffect.color = Color.white;
            }
        }

        // The effect is hidden when either the atlas or the color is missing, for example after
        // NoEquip empties the color.
        if (ItemEffect.atlas == null || EffectColor == string.Empty) 
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf) 
            { 
                ItemEffect.gameObject.SetActive(false); 
            } 
        }
    }
}
