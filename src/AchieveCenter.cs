using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;

/// <summary>
/// One achievement entry in a list. SetDate fills in its name, its progress label, its title label,
/// its reward icons and its claim button. Later progress messages refresh only the progress label
/// and the button.
/// </summary>
public class AchieveCenter : MonoBehaviour  {

    public UILabel mName;
    public UILabel mLabel1;
    public UILabel mLabel2;
    public UILabel ButtonFont;       //按钮文字
    public UISprite ButtonBG;        //按钮背景
    public UIGrid ItemGrid;
    public ButtonEffect mEffect;     //按钮特效
    public GameObject RedPoint;      //按钮上的红点
    public GameObject ItemPrefab;    //奖励Item预制

    /// <summary>
    /// mDate is the achievement group and mParam is the entry this row shows. When mDate.mSpecial
    /// is 1, only mParam's own id counts; otherwise every entry in mDate.mContent counts.
    /// </summary>
    AchieveDate mDate;
    AchieveParam mParam;

   static Dictionary<string, int> re;
    /// <summary>
    /// The listener exists only while the row is enabled, so hidden rows ignore achievement
    /// messages until they are shown again.
    /// </summary>
    void OnEnable()
    {
        MsgDispatch.AddListener(UITYPE.ACHIEVE, OnAchieveChange);
    }
    void OnDisable()
    {
        MsgDispatch.RemoveListener(UITYPE.ACHIEVE, OnAchieveChange);
    }
    /// <summary>
    /// This resets the row so that a freshly created row starts with empty labels, no reward icons
    /// and a disabled button.
    /// </summary>
    void Awake()
    {
        Clear();
    }

    //设置信息
    public void SetDate(AchieveDate date,AchieveParam param)
    {
        // The fields must be stored before the helpers run, because each helper reads mDate and
        // mParam. CreatItem only adds icons; Clear is what removes old ones.
        mDate = date;
        this.mParam = param;
        mName.text = this.mParam.mName;
        SetLabel1();
        SetLabel2();
        CreatItem();
        SetButton();
    }
   
    //成就改变
    void OnAchieveChange(object obj)
    {
        // A refresh happens only when the message's id belongs to this row. With mSpecial 1 that
        // is mParam.mID alone; otherwise it is any id in mDate.mContent. The title and the icons
        // do not depend on progress, so they are left alone.
        bool re = false;
        if (obj != null)
        {
            // The cast throws if obj is another type, and unboxing recv["id"] with (int) needs a
            // boxed int.
            Dictionary<object, object> recv = (Dictionary<object, object>)obj;
            if (recv != null && recv.ContainsKey("id"))
            {
                int id = (int)(recv["id"]);
                if (mDate != null && mParam != null)
                {
                    if (mDate.mSpecial == 1)
                    {
                        if (mParam.mID == id)
                            re = true;
                    }
                    else
                    {
                        foreach (AchieveParam par in mDate.mContent)
                        {
                            if (par.mID == id)
                            {
                                re = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        if (re)
        {
            SetLabel1();
            SetButton();
        }
    }
    //成就Label
    void SetLabel1()
    {
        if (mParam != null)
        {
            string labelstr = string.Format("[fecb41]成就：[-]{0}", mParam.mAchieve);
            // Any "?" in mAchieve is the slot for current progress. It shows as a red 0 until a
            // progress record is found below.
            mLabel1.text=labelstr.Replace("?","[ff0000]0[-]");
            
            if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
            {
                // The lock makes this read wait for any other code holding a lock on the same
                // mAchList object.
                lock (Global.mInterClient.mMainCharacter.mAchList)
                {
                    int id = 0;
                    if (mDate != null)
                    {
                        if (mDate.mSpecial == 1)
                        {
                            if ((Global.mInterClient.mMainCharacter.mAchList as Dictionary<int, object>).ContainsKey(mParam.mID))
                            {
                                id = mParam.mID;
                            }
                        }
                        else
                        {
                            // The scan goes from the last content entry to the first and keeps the
                            // last one that has a record. If none has a record, id stays 0, and
                            // the lookup below then finds something only if mAchList holds key 0.
                            for (int i = (mDate.mContent.Count - 1); i >= 0; i--)
                            {
                                if ((Global.mInterClient.mMainCharacter.mAchList as Dictionary<int, object>).ContainsKey(mDate.mContent[i].mID))
                                {
                                    id = mDate.mContent[i].mID;
                                    break;
                                }
                            }
                        }
                    }

                    if ((Global.mInterClient.mMainCharacter.mAchList as Dictionary<int, object>).ContainsKey(id))
                    {
                        Dictionary<object, object> d = (Global.mInterClient.mMainCharacter.mAchList as Dictionary<int, object>)[id] as Dictionary<object, object>;
                        if (d != null && d.ContainsKey("exp"))
                        {
                            int r = (int)d["exp"];
                            string color = "[ff0000]";
                            //最大值判断
                            if (r >= mParam.mNeed)
                            {
                                // Progress is capped at the goal and turns white. For example, exp
                                // 150 with mNeed 100 shows a white 100.
                                r = mParam.mNeed;
                                color = "[ffffff]";
                            }
                            string newlabelstr = labelstr.Replace("?", color + r.ToString()+"[-]");

                            // For group key 3 with a goal above 100, progress is split into a "转"
                            // count and a remainder of 1 to 100. For example, r 250 gives 2转50,
                            // and r 300 gives 2转100, because exact multiples of 100 lower the
                            // count by one.
                            if (mDate.mKey == 3 && mParam.mNeed > 100)
                            {
                                int zhuan = 0;
                                if (r % 100 == 0)
                                {
                                    zhuan = r / 100 - 1;
                                }
                                else
                                {
                                    zhuan = r / 100;
                                }
 
                                int ci = r - zhuan * 100;
                                newlabelstr = labelstr.Replace("?", color + zhuan.ToString() + "转" + ci.ToString()+"[-]" );
                            }

                            mLabel1.text = newlabelstr;
                        }
                    }
                }
            }
        }
    }
    //称号Label
    void SetLabel2()
    {
        // An empty reward leaves mLabel2 as it was, which after Clear is blank.
        if (mParam != null && !string.IsNullOrEmpty(mParam.mReward))
        {
            mLabel2.text = string.Format("[fecb41]称号：[-]{0}", mParam.mReward);
        }
    }


    //按钮信息
    void SetButton()
    {
        // didi stays true unless a state record passes CheckBinary(state, 1). A missing record, a
        // missing "state" key or a negative state therefore all end in the disabled "D" button.
        bool didi = true;
        if (mParam != null && Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            lock (Global.mInterClient.mMainCharacter.mAchList)
            {
                if ((Global.mInterClient.mMainCharacter.mAchList as Dictionary<int, object>).ContainsKey(mParam.mID))
                {
                    Dictionary<object, object> d = (Global.mInterClient.mMainCharacter.mAchList as Dictionary<int, object>)[mParam.mID] as Dictionary<object, object>;
                    if (d != null && d.ContainsKey("state"))
                    {
                        int id = (int)d["state"];
                        if (id >= 0 && Global.CheckBinary(id, 1))
                        {
                            didi = false;
                            // When CheckBinary(state, 2) also passes, the reward counts as claimed
                            // ("O"); otherwise it is claimable ("E").
                            if (Global.CheckBinary(id, 2))
                                FreshButton("O");
                            else
                                FreshButton("E");
                        }
                    }
                }
            }
        }
        if (didi)
            FreshButton("D");
    }


    //按钮刷新  
    public void FreshButton(string state = "D")
    {
        //按钮颜色
        BoxCollider bc = ButtonBG.GetComponent<BoxCollider>();
        // Only "E" turns on the collider, so only a claimable button can be clicked. An unknown
        // state string leaves everything as it was except the pixel-perfect resize. The red point
        // is hidden in all three cases.
        switch (state)
        {
            case "E":
                bc.enabled = true;
                ButtonBG.spriteName = "anniu";
                ButtonFont.color = Color.white;
                ButtonFont.text = "领取";
                mEffect.SetActive(true);
                RedPoint.SetActive(false);
                break;
            case "D":
                bc.enabled = false;
                ButtonBG.spriteName = "huianniu";
                ButtonFont.color = Color.gray;
                ButtonFont.text = "领取";
                mEffect.SetActive(false);
                RedPoint.SetActive(false);
                break;
            case "O":
                bc.enabled = false;
                ButtonBG.spriteName = "yilingqu";
                ButtonFont.text = string.Empty;
                mEffect.SetActive(false);
                RedPoint.SetActive(false);
                break;
        }
        // The three button sprites can differ in size, so the widget is resized to match whichever
        // sprite was just set.
        ButtonBG.MakePixelPerfect();
    }


    //图标 
    void CreatItem()
    {
        if (mParam != null)
        {
            // Each reward string has the form id x count. For example, "1001x5" gives mid 1001 and
            // mlv 5. Blank strings are skipped, and a part that fails to parse stays 0.
            for (int i = 0; i < mParam.mItem.Count; i++)
            {
                if (string.IsNullOrEmpty(mParam.mItem[i]))
                {
                    continue;
                }
                int mid = 0, mlv = 0;
                string[] Reward = mParam.mItem[i].Split('x');
                if (Reward.Length > 0)
                {
                    int.TryParse(Reward[0], out mid);
                    if (Reward.Length > 1)
                        int.TryParse(Reward[1], out mlv);
                }

                GameObject go = UnityEngine.Object.Instantiate(ItemPrefab) as GameObject;
                // Setting the parent keeps the world transform, so local scale and position are
                // reset to place the icon cleanly in the grid.
                go.transform.parent = ItemGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                SevenDayItem Item = go.GetComponent<SevenDayItem>();
                Item.init(gameObject, int.MaxValue);
                Item.TypeID = mid;
                Item.Num.text = mlv.ToString();

                // A coroutine cannot start on an inactive object. An icon built while the row is
                // inactive therefore keeps its id and count but gets no texture.
                if (gameObject.activeInHierarchy)
                    StartCoroutine(GetItemTexture(Item, 0.0f));
            }
            // The grid is laid out once, after all icons exist.
            ItemGrid.Reposition();
        }

    }
    /// <summary>
    /// This waits waitCount seconds first. If the item's description is cached, it sets up the
    /// quality effect and requests the icon image. If not, it asks for the description and runs
    /// again every 0.5 seconds until the description arrives, the item is destroyed or the row
    /// stops running coroutines.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0.0f)
    {
        yield return new WaitForSeconds(waitCount);
        {
            if (Item != null)
            {
                lock (Global.mInterClient.mItemDesp2)
                {
                    if (Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                    {
                        Item.ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
                        Item.ItemEffect.spriteName = "";
                        Item.OpenEffect = true;
                        Item.StartLoading = true;
                        // Random.Range with int arguments excludes the upper bound, so mEffectID
                        // is 0 to 3.
                        Item.mEffectID = Random.Range(0, 4);
                        int Quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
                        Item.EffectColor = EquipUtil.GetEffectColor(Quality, ItemUtil.GetMainCharacterItem(Item.Pos));
                        // An empty colour from GetEffectColor turns the effect off for this item.
                        if (Item.EffectColor.Equals(""))
                        {
                            Item.OpenEffect = false;
                        }
                        string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
                        string ResName = "data/i/" + IconID + ".png";
                        // The item itself is passed as the callback parameter, so LoadDone knows
                        // which icon receives the texture.
                        Global.netload.LoadData(ResName, LoadDone, Item, false);
                    }
                    else
                    {
                        Global.mInterClient.GetItemDesp(Item.TypeID, string.Empty);
                        StartCoroutine(GetItemTexture(Item, 0.5f));
                    }
                }
            }
        }
    }
    void LoadDone(object retValue, object param)
    {
        // A null byte array or a failed texture conversion leaves the icon without a texture and
        // raises no error.
        byte[] image = (byte[])retValue;
        if (image != null)
        {
            Texture2D icontexture = Global.byte2texture(image);
            if (icontexture != null)
            {
                if (param != null)
                {
                    SevenDayItem Item = (SevenDayItem)param;
                    if (Item != null)
                    {
                        Item.ItemTex.mainTexture = icontexture;
                    }
                }
                icontexture = null;
            }
            image = null;
        }
    }



    public void Clear()
    {
        mDate = null;
        mParam = null;
        mName.text = mLabel1.text = mLabel2.text = "";
        // Unity's Destroy takes effect at the end of the frame, so the old icons stay children of
        // the grid until then.
        foreach (Transform it in ItemGrid.transform)
        {
            if (it != null)
            {
                Destroy(it.gameObject);
            }
        }
        // The row returns to the disabled look that it has before any data is set.
        FreshButton("D");
    }

    //按钮响应
    //领取
    public void ClickButton()
    {
        // Only the claim request is sent here. The button changes only when SetButton runs again,
        // for example from OnAchieveChange.
        if (mParam != null)
            Global.mInterClient.ReqAchGift(mParam.mID);
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

}
