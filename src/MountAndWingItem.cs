/*
 * Forwards a click on a mount entry to the MountAndWing controller with this entry's mount ID, and
 * shows or hides the selection frame. SetData looks up the quality through the mount's type id and
 * turns it into an effect colour on ItemEffect.
 */
using UnityEngine;
using InterMsg;
using AFEngine;
using InterSource;

public class MountAndWingItem : MonoBehaviour
{
    public MountAndWing controller;
    public int mMountID;
    public UITexture ItemTexture;   //坐骑图标
    public UISprite ItemSprite;     //装备图片
    public GameObject frame;        //选中框
    public UISprite ItemEffect;     //用于显示装备品质效果

    private string EffectColor = string.Empty; //设置播放品质特效的颜色

    void OnClick()
    {
        if (controller != null)
            controller.MountItem_Click(mMountID);
    }

    void Select()
    {
        frame.SetActive(true);
    }

    void UnSelect()
    {
        frame.SetActive(false);
    }

    public void SetData(MountData data)
    {
        int id = data.mMountTypeId;
        // The lookup key is mMountTypeId, not mMountID, so mounts of the same type share a
        // quality.
        int Quality = Global.mInterClient.mItemDesp2[id].mQuality;
        SetQuality(Quality);
    }

    /// <summary>
    /// 设置物品品质框特效
    /// </summary>
    public void SetQuality(int quality)
    {
        EffectColor = EquipUtil.GetEffectColor(quality, null);
        EquipUtil.AddItemEffect(ItemEffect, EffectColor, (InterItem)null);
    }
}
