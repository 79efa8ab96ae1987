/*
 * Fills tip labels from underscore-separated text and finds the item the main character holds in
 * the position that matches an item type. TipStringNeedHander puts the first two pieces in one
 * label and the rest in a second label, cloning that second label when only one is given.
 * CheckRoleId derives a type from typeId, maps equipment types to a negative position and scans
 * the character's items for that position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InterMsg;

//tip格式解析
//一个方法可以返回两个string
//1、info(内容)+jyinfo(已经开启)+sjinfo(开启需求)+操作提示
//2、ifno+needinfo(未开启需求type<>)+操作提示
public class ItemTipPanelHelper
{
    /// <summary>
    /// Needs at least one label; with only one, a copy is made under the same parent and appended
    /// to labels, so the caller's list grows. Example: "a_b_c_d" gives mDesp "a\n\nb" and mDesp1
    /// "d\n\nc", because later pieces are prepended; empty pieces are dropped by the split.
    /// </summary>
    public TipsItem TipStringNeedHander(TipsItem tipsItem, string param, List<UILabel> labels)
    {
        string[] stringArr = param.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        UILabel mDesp = null;
        UILabel mDesp1 = null;
        if (labels.Count > 1)
        {
            mDesp = labels[0];
            mDesp1 = labels[1];
        }
        else
        {
            mDesp = labels[0];
            mDesp1 = UnityEngine.Object.Instantiate<GameObject>(mDesp.gameObject).GetComponent<UILabel>();
            mDesp1.gameObject.transform.parent = mDesp.gameObject.transform.parent;
            mDesp1.gameObject.transform.localScale = Vector3.one;
            labels.Add(mDesp1);
        }

        mDesp.text = string.Empty;
        mDesp1.text = string.Empty;
        for (int index = 0; index < stringArr.Length; index++)
        {
            if (index == 0 || index == 1)
            {
                if (mDesp.text == string.Empty)
                {
                    mDesp.text += stringArr[index];
                }
                else
                {
                    mDesp.text = mDesp.text + "\n\n" + stringArr[index];
                }
            }
            else
            {
                if (mDesp1.text == string.Empty)
                {
                    mDesp1.text += stringArr[index];
                }
                else
                {
                    mDesp1.text = stringArr[index] + "\n\n" + mDesp1.text;
                }
            }
        }
        tipsItem.mDesp = mDesp;
        tipsItem.mDesp1 = mDesp1;
        tipsItem.mDesp.fontSize = 22;
        tipsItem.mDesp1.fontSize = 22;
        return tipsItem;
    }

    /// <summary>
    /// Returns the mTypeID of the item at the derived position, or 0 when there is none. type is
    /// typeId / 10000, so 50123 gives 5. Types 5 and 6 map to -10/-11 and -12/-13 by keyPos; other
    /// equipment types map to -(type*2) only when keyPos is 0, so type 3 gives -6, and otherwise to
    /// 0, which skips the search.
    /// </summary>
    public int CheckRoleId(int typeId, int keyPos)
    {
        int currPos = 0;
        int typeID = 0;

        int type = typeId / 10000;

        if (CheckEquip(type) || CheckSpiritEquip(type) || CheckMountEquip(type))
        {
            if (type == 5)
            {
                currPos = keyPos == 0 ? -10 : -11;
            }
            else if (type == 6)
            {
                currPos = keyPos == 0 ? -12 : -13;
            }
            else
            {
                currPos = keyPos == 0 ? -(type * 2) : 0;
            }
        }

        if (currPos == 0)
        {
            return typeID;
        }

        // The item collection is enumerated under a lock on itself, and the first item found at
        // currPos wins.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (item.mPosition == currPos)
                {
                    typeID = item.mTypeID;
                    break;
                }
            }
        }
        return typeID;
    }

    private bool CheckEquip(int pos)
    {
        //装备位		2至12	
        if (pos >= 2 && pos <= 12)
        {
            return true;
        }
        //外型位		31	
        if (pos == 31)
        {
            return true;
        }
        //时装位		42至43	
        if (pos == 42 || pos == 43)
        {
            return true;
        }
        return false;
    }

    private bool CheckSpiritEquip(int pos)
    {
        //灵装位		19至24	
        if (pos >= 19 && pos <= 24)
        {
            return true;
        }
        return false;
    }
    private bool CheckMountEquip(int pos)
    {
        //坐骑装备位	61至64	
        if (pos >= 61 && pos <= 64)
        {
            return true;
        }
        return false;
    }

}
