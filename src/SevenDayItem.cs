/*
 * Drives one item slot's visuals each frame: a spinning loading indicator while the item texture
 * is missing, and an effect overlay whose atlas and color follow the texture, OpenEffect and
 * EffectColor. init binds a click target and, when the main character holds an item at the given
 * position, stores it through CheckNaiJiu so that StartItemEffect can pass it to the effect
 * helper. Init instead fetches a type definition and sets only the equipment tag. Clicks and
 * Selected forward this object to the bound target by message name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SevenDayItem : MonoBehaviour
{
    public UILabel Name; //物品名称
    public UILabel Num;    //物品数量
    public UILabel UpGradeCount;

    public UILabel Day;     //第几天

    public UISprite ItemBG;
    public UISprite ItemEffect;
    public UISprite Tips;

    public UITexture ItemTex;

    /// <summary>
    /// Each non-null entry gets the shared item atlas in Start; null entries are skipped.
    /// </summary>
    public List<UISprite> mItemSprite = new List<UISprite>();

    public int TypeID;    //物品编号
    public int Pos = int.MaxValue;
    public int mEffectID;
    public int mDay;

    public string EffectColor = string.Empty;

    public GameObject Loading;
    public GameObject DianJiLabel;
    public GameObject Suo;
    public GameObject ZheZhao;
    public GameObject Gou;
    public GameObject Double;
    public GameObject HideSelect;

    public GameObject spriteX;

    public bool StartLoading;
    public bool OpenEffect;
    public UISprite spriteTag;

    private float mItemEffectTime;
    private float LoadingTime;
    private GameObject mtarget;
    private InterMsg.InterItem it;


    private void Awake()
    {
        it = null;
        // Starting as true makes the loading indicator spin from the first frame until a texture
        // is assigned.
        StartLoading = true;
    }

    void Start()
    {
        foreach (UISprite obj in mItemSprite)
        {
            if (obj != null)
            {
                obj.atlas = Global.ItemAtlas;
            }
        }
    }

    void Update()
    {
        if (Loading != null)
        {
            if (!ItemTex.gameObject.activeSelf)
            {
                Loading.SetActive(false);
            }
        }

        if (Loading != null)
        {
            if ((StartLoading) && ItemTex.mainTexture == null)
            {
                // Dividing by timeScale keeps the timer counting at real speed when game time is
                // slowed or sped up; for example, deltaTime 0.01 at timeScale 0.5 adds 0.02.
                LoadingTime += Time.deltaTime / Time.timeScale;
                if (LoadingTime >= 0.01f)
                {
                    if (!Loading.activeSelf)
                    {
                        Loading.SetActive(true);
                    }
                    LoadingTime = 0;
                    // Each step turns the indicator 8 degrees clockwise about z; with the 0.01
                    // threshold this happens about once per frame at normal frame rates.
                    Loading.transform.Rotate(new Vector3(0, 0, -8));
                }
            }
            else
            {
                if (Loading.activeSelf)
                {
                    Loading.SetActive(false);
                }
            }
        }

        StartItemEffect();

        if (ItemTex != null && ItemTex.material != null)
        {
            // Resizes the texture to its pixel size every frame, so a texture that arrives later
            // displays at its native size.
            ItemTex.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 显示耐久上限小于装备上限的特殊标识
    /// </summary>
    public void CheckNaiJiu(InterMsg.InterItem mItem)
    {
        it = mItem;
        EquipUtil.SetSpriteXActive(spriteX, mItem);
        /// 当前穿着装备左上角显示装备等级
        EquipUtil.SetEquipTag(spriteTag, mItem);
    }

    public void CheckEquipTag(InterMsg.InterItemDef itemDef, System.Object param = null)
    {
        /// 当前穿着装备左上角显示装备等级
        EquipUtil.SetEquipTag(spriteTag, itemDef);
    }

    void OnClick()
    {
        if (mtarget != null)
        {
            // No target is bound until init runs, so clicks before that are ignored.
            mtarget.SendMessage("Item_Click", gameObject);
        }
    }

    public void Selected()
    {
        if (mtarget != null)
        {
            mtarget.SendMessage("Selected_Click", gameObject);
        }
    }

    public void init(GameObject target, int pos = Int32.MaxValue)
    {
        mtarget = target;
        it = null;
        // The character's item table is locked while the lookup and cast run; if pos is absent,
        // the stored item stays null and no durability or tag marks are updated.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
            {
                InterMsg.InterItem mItem = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
                CheckNaiJiu(mItem);
            }
        }
    }

    public void Init(int typeID)
    {
        // CheckEquipTag is passed as the callback that receives the looked-up item definition and
        // sets the tag.
        EquipUtil.GetDesp(typeID, CheckEquipTag, null);
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    private void StartItemEffect()
    {
        // Without a texture, the effect is applied with an empty color and the rest is skipped, so
        // the overlay is not toggled until a texture exists.
        if (ItemTex.mainTexture == null)
        {
            EquipUtil.AddItemEffect(ItemEffect, string.Empty, it);
            return;
        }
        else
        {
            ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
        }
        // The effect is shown only when effects are enabled, an atlas is present and the color is
        // non-empty.
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (ItemEffect.gameObject.activeSelf == false)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            EquipUtil.AddItemEffect(ItemEffect, EffectColor, it);

            if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
            {
                ItemEffect.color = Color.white;
            }
        }
        // Any one missing input hides the overlay, which covers every case the block above does
        // not show.
        if ((OpenEffect == false) || (ItemEffect.atlas == null) || (EffectColor == string.Empty))
        {
            if ((ItemEffect != null) && (ItemEffect.gameObject.activeSelf == true))
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }
    }
}
