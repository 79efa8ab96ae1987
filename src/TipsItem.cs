/*
 * Holds the labels, sprites and lists one tip uses, tagged with a TipsType; TipStringNeedHander
 * fills its mDesp and mDesp1.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipsItem
{
    public UILabel mDesp = null;
    public UILabel mDesp1 = null;
    public UISprite mSeparatedSprite = null;

    //tip类型
    public TipsType mTipsType = TipsType.Normal;

    public List<Transform> mStoneItemList;
    //替换升级次数
    public List<UISprite> mUpgradeCountList;

    public enum TipsType
    {
        Need = 0,           //解锁条件
        Normal = 1,         //基础类型
        UpgradeCount = 2,   //强化石
        Stone = 3,          //强化石替换所有按钮的名字
        Separated = 4       //分割线
    }
}
