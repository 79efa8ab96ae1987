/*
 * Drives a panel that shows either the player's mounts or wings, chosen by the panel name passed
 * to Initlize, which sets _system; later steps branch on isMountSystem or isWingSystem. Window
 * params reach SetData, which routes by talkid: type lists go through MountTypeHander into
 * InitMounts or InitWings, button data through MountButtonHander, and refresh events rebuild the
 * current entry via SelectNowMountData. Parsed entries live in _mountDataMap and their list rows
 * in _mountObjMap, both keyed by the id GetMainPlayerMountID returns: the mount id, or the wing
 * level 1 to 13. Player actions such as Up, OnkeyUp and LevelUp only send command strings through
 * IconTalk. Initlize must run first, because GetMainPlayerMountID throws while _system is still
 * empty.
 */
using System;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using UnityEngine;
using System.Collections;

public class MountAndWing : CustomBehavior
{
    /// <summary>
    /// Job ids that SetFightDesp switches on. The other job switches in this class use the same
    /// values as bare literals 100, 101 and 102, so a change here must be made there too.
    /// </summary>
    public const int SOLDIERS = 100, MAGE = 101, TAOIST = 102;
    /// <summary>
    /// GetPlus only accepts plus entries whose mNeedType equals this value.
    /// </summary>
    public const int PARAM = 201;

    /// <summary>
    /// Mount equipment uses four slots, starting at MOUNT_START_POS and stepping by
    /// MOUNT_POS_INCREASE: -122, -124, -126 and -128.
    /// </summary>
    public const int MOUNT_EQUIP_NUM = 4;

    public const int MOUNT_START_POS = -122;
    public const int MOUNT_POS_INCREASE = -2;

    /// <summary>
    /// getWingLevelByType searches these rows, and the column of a match picks its level from
    /// wing_levels. For example, 310105 sits in column 4 of the second row, which gives level 5.
    /// GetNextItemDef adds 1 to a type id, which moves to the next column of the same row.
    /// </summary>
    static int[][] wing_ids =
    {
        new int[] { 310001, 310002, 310003, 310004, 310005, 310006, 310007,
            310008, 310009, 310010, 310011, 310012, 310013 }, 
        new int[] { 310101, 310102, 310103, 310104, 310105, 310106, 310107,
            310108, 310109, 310110, 310111, 310112, 310113 }, 
        new int[] {310201, 310202, 310203, 310204, 310205, 310206, 310207,
            310208, 310209, 310210, 310211, 310212, 310213 },
    };

    /// <summary>
    /// Indexed by column position, so entry i is the level for column i of every row in wing_ids.
    /// </summary>
    static int[] wing_levels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

    /// <summary>
    /// GetQuality indexes this array by an item's mQuality, so the six entries cover qualities 0 to
    /// 5.
    /// </summary>
    public static Color[] colors = new Color[]{
        Color.white,
        new Color(0, 177/255f, 1),
        new Color(192/255f, 0, 1), 
        new Color(1, 250/255f, 0), 
        new Color(1, 132/255f, 0), 
        Color.red }; 

    /// <summary>
    /// Wing mItemlevel runs from 0 to this value, shown as stars 1 to 3. At this value the next
    /// step moves to the next type id, and GetPlus wraps any higher level back to 0.
    /// </summary>
    private static int WingStarLevelMax = 2;

    private static Dictionary<string, int> ps;

    public InnerBg innerBg;
    public FightDesp fdesp;
    /// <summary>
    /// Parsed display data keyed by the id from GetMainPlayerMountID. AddToMountData overwrites an
    /// existing key instead of adding a duplicate.
    /// </summary>
    private Dictionary<int, MountData> _mountDataMap = new Dictionary<int, MountData>();
    /// <summary>
    /// List-row objects under scrollGrid, keyed like _mountDataMap. CreateMountItem refuses ids
    /// already present here, so each id gets one row.
    /// </summary>
    private Dictionary<int, GameObject> _mountObjMap = new Dictionary<int, GameObject>();
    public UIGrid scrollGrid;
    public GameObject mountItemPrefab;
    public UILabel levelUpNeedNum;
    public UILabel title;
    public UILabel desc;
    public UILabel levelUpNeedNumSP;
    public Transform tiShengTeXiaoTran;
    public EquipItem levelUpNeedItem;
    public EquipItem levelUpNeedItemSP;
    public Buttons btns;
    public AttributeUpLabels attrUpLabes;
    public List<GameObject> attrUpIcons;
    public AttributeLabels attrLabels;
    public Exp exp;
    public Crit crit;
    public List<UISprite> stars;
    public UILabel levelUping;
    public tk2dSprite targetMount;
    public UISprite level;
    public UISprite level2;
    public GameObject rightPanel;
    public GameObject expSplits;
    public GameObject mountEquips;
    public List<EquipItem> equipitems;
    public Ybts ybts;
    public GameObject ybPanel;
    public GameObject TeXiao;
    /// <summary>
    /// Id of the entry last opened by MountItem_Click. Clicking the same id again returns early,
    /// and GetInnerURL reads this for mounts.
    /// </summary>
    private int _selectMountID;
    /// <summary>
    /// Row of the player's current mount or wing. SelectNowMountData refreshes it, and it stays
    /// null until CreatMount makes that row.
    /// </summary>
    private MountAndWingItem _selectItem;
    private tk2dSpriteCollectionData _tk2dSpriteDefault;
    private string _system = string.Empty;
    private InterSource.NetLoaderAnimation _mLoader;
    private float _curSliderValue;
    private string _iconHead;
    private string _innerUrl;
    private bool _isVcoinup;
    /// <summary>
    /// Number of Up-button guide steps left. GuideToUp decrements it only when a guide panel
    /// exists, and Up switches to the close guide once it reaches 0.
    /// </summary>
    private int _guideNum = 3;
    public DrawMount draw;
    public Ride ride;
    public OneKeyResult mResult;
    /// <summary>
    /// Maps each equipment slot position to its EquipItem. It is built only in mount mode, and
    /// every reader is guarded by isMountSystem.
    /// </summary>
    private Dictionary<int, EquipItem> posItemMap;

    public override void Requestor(FullShieldWindowMsg menu)
    {
        Initlize(menu.menu);
    }

    //通过老玩家题示开启
    public override void Init(object param)
    {
        // Shows the Up-button guide and spends the first of the three guide steps.
        GuideToUp();
    }

    void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so item changes are handled only
        // while the panel is active.
        MsgDispatch.AddListener(CLIENT_MSG.RESPOND_ADDITEM, HandleItemChange);
    }


    void OnDisable()
    {
        MsgDispatch.RemoveListener(CLIENT_MSG.RESPOND_ADDITEM, HandleItemChange);
    }

    void OnDestroy()
    {
        // Closing the panel gives the new-unlock panel a chance to show. HideTeXiao does the same
        // after a level-up effect.
        Global.uiMsgReceive._DisplayGround.newUnlockDefLoader.TryShowNewUnlockPanel();
    }

    private void HandleItemChange(object param)
    {
        if (param == null)
            return;
        // Expects a Dictionary<string, int> with a "position" key. A different type fails the
        // cast, and a missing key throws on lookup.
        var paras = (Dictionary<string, int>)param;
        var changePos = paras["position"];
        for (int i = 0; i < MOUNT_EQUIP_NUM; i++)
        {
            // Equipment slot i has position -122 + i * -2. Only a change in one of the four slots
            // triggers a refresh, and only once.
            int pos = MOUNT_START_POS + i * MOUNT_POS_INCREASE;
            if (pos == changePos)
            {
                TrySetMountEquipInfo();
                break;
            }
        }
    }

    private void GuideToUp()
    {
        if (Global.uiMsgReceive.GuidePanel != null)
        {
            // Points the guide at the Up button. The "Up" string names the target passed to the
            // guide panel.
            Global.uiMsgReceive.GuidePanel.ShowGuide(this.btns.Up.transform, "kuang", 178, 85, 2,
                this.gameObject, "Up", null, string.Empty);
            this._guideNum--;
        }
    }

    private void SetInnerBgByPanelName(string name)
    {
        // Hides the background pieces of the other system, so that only mount or only wing art
        // remains.
        if (name == "坐骑")
        {
            this.innerBg.wingLeft.gameObject.SetActive(false);
            this.innerBg.wingRight.gameObject.SetActive(false);
        }
        else if (name == "翅膀")
        {
            this.innerBg.mountLeft.gameObject.SetActive(false);
            this.innerBg.mountRight.gameObject.SetActive(false);

        }
    }

    public static void SetSpriteName(UISprite sprite, string name)
    {
        sprite.spriteName = name;
    }

    public void Initlize(object param)
    {
        // A non-string param gives null, which matches neither name, leaves _system empty and
        // sends no IconTalk request.
        string name = param as string;
        this.SetInnerBgByPanelName(name);
        this.SetSystemByName(name);
        if (this._system != string.Empty)
        {
            // The "100" request is sent only once a system has been chosen, because it is
            // addressed by _system.
            Global.mInterClient.IconTalk(this._system, string.Empty, "100");
        }
    }


    #region 添加属性相关
    private void SetSystemByName(string name)
    {
        if (name == "坐骑")
        {
            SetMountParam();
        }
        else if (name == "翅膀")
        {
            SetWingParam();
        }
    }

    private void SetWingParam()
    {
        // Wing mode: icon sprites use the "wing_" prefix, inner images load from "in/", and the
        // mount equipment and ride controls are hidden.
        this._iconHead = "wing_";
        this._system = "chibang";
        this._innerUrl = "in/";
        this.desc.text = "[ebdcb8]翅膀满 [00ff00]3星[-] 之后即可执行[00ff00]【进阶】[-]操作，获得更炫酷的高级翅膀[-]";
        this.mountEquips.SetActive(false);
        this.ride.gameObject.SetActive(false);

    }

    private void SetMountParam()
    {
        this._iconHead = "mount_";
        this._system = "MountSystem";
        this._innerUrl = "mount/";
        this.desc.text = "[ebdcb8]坐骑满 [00ff00]3星[-] 之后即可执行[00ff00]【进阶】[-]操作，获得更炫酷的高级坐骑[-]";
        this.mountEquips.SetActive(true);
        // Mount mode builds posItemMap here. Without this call, TrySetMountEquipInfo would have no
        // slots to look up.
        AddEquipItemToDict();
    }

    private void AddEquipItemToDict()
    {
        posItemMap = new Dictionary<int, EquipItem>();
        for (int i = 0; i < MOUNT_EQUIP_NUM; i++)
        {
            // Needs at least four entries in equipitems. Entry i is bound to slot position -122 -
            // 2i.
            posItemMap.Add(MOUNT_START_POS + i * MOUNT_POS_INCREASE, equipitems[i]);
        }


    }

    #endregion

    #region 按钮相关
    public void SelectVcoin(UIToggle togg)
    {
        _isVcoinup = togg.value;
    }

    public void SetData(Dictionary<object, object> windowparam)
    {
        // Requires a "talkid" int. Talkid 0 starts the panel: it sends "200" and parses the type
        // list in "msg". Other known ids update parts of the panel.
        int talkId = (int)windowparam["talkid"];
        if (talkId == 0)
        {
            Global.mInterClient.IconTalk(this._system, string.Empty, "200");
            this.InitParam((string)windowparam["msg"]);
            return;
        }

        switch (talkId)
        {
            case 1:
                MountSetectButton((string)windowparam["msg"]);
                break;
            case 2:
                Crit((string)windowparam["msg"]);
                break;
            case 3:
                MountExpChange();
                break;
            case 4:
                MountLevelUp();
                break;
            // Talkids 10 to 12 are accepted but do nothing. Any other unlisted id is also ignored
            // by the switch.
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 100:
                mResult.ShowResuilt((string)windowparam["msg"]);
                break;
        }
    }


    /// <summary>
    /// Routes a message by kind: 0 is the owned type list and 1 is the upgrade button data.
    /// </summary>
    private void MsgHander(string msg, int talkid)
    {
        switch (talkid)
        {
            case 0:
                MountTypeHander(msg);
                break;
            case 1:
                MountButtonHander(msg);
                break;
        }
    }

    private void MountButtonHander(string msg)
    {
        // Only the part before the first '?' is read, split on '_'. Token 0 is the phase, token 1
        // the needed count ("a" or "a&b"), token 2 the max stage, and the last token the item type
        // id ("x" or "x&y"). At least three tokens are expected once the single-token case
        // returns.
        string[] str = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        string[] tmpstr = str[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        if (tmpstr.Length == 1)
        {
            //升阶属性加成为0，并且推送数据以数字诺密为标准，不以时间为标准时修正的临时逻辑
            return;
        }
        int phase = 0;
        int.TryParse(tmpstr[0], out phase);
        int needNum = 0;
        int needNumSP = 0;
        TryParseNeedNumber(tmpstr[1], out needNum, out needNumSP);
        int needYuanBao = 0;
        bool levelUp = false;
        int maxStage = 0;
        int.TryParse(tmpstr[2], out maxStage);
        // Scans tokens from 1 onward. "normal" or "vcoin" takes the yuan bao cost from token 3,
        // and "upgrade" switches to the level-up button. For example, "5_10&2_3_200_normal_7&8"
        // gives phase 5, needs 10 and 2, cost 200, types 7 and 8, and no upgrade.
        for (int i = 1; i < tmpstr.Length; i++)
        {
            switch (tmpstr[i])
            {
                case "normal":
                case "vcoin":
                    int.TryParse(tmpstr[3], out needYuanBao);
                    break;
                case "upgrade":
                    levelUp = true;
                    break;
            }
        }
        // With "upgrade" present, only LevelUp is visible. Otherwise Up and the one-key button are
        // shown.
        ShowButtons(levelUp);
        int typeId = 0;
        int typeIdSP = 0;
        // The last token always holds the item type ids, even when it is also the only one after
        // the flags.
        string parsingMsg = tmpstr[tmpstr.Length - 1];
        TryParseTypeId(parsingMsg, out typeId, out typeIdSP);
        levelUpNeedItem.SetEquipInfo(typeId);
        int hasNum = CountItemNumber(typeId);
        ShowItemNum(hasNum, needNum, levelUpNeedNum);

        // A typeIdSP of 0 means only one item is needed. The second item slot is then hidden and
        // the first is re-laid out by SetNeedItemNumber.
        if (typeIdSP == 0)
        {
            SetNeedItemNumber(1);
        }
        else
        {
            SetNeedItemNumber(2);
            int hasNumSP = CountItemNumber(typeIdSP);
            ShowItemNum(hasNumSP, needNumSP, levelUpNeedNumSP);
            levelUpNeedItemSP.SetEquipInfo(typeIdSP);
        }

        this.SetPhase(phase);

        yuanbaotishen(needYuanBao, typeId);

        // If another entry is being viewed, _selectItem is pointed back at the row of the main
        // mount. SelectNowMountData then refreshes the player's own entry, not the viewed one.
        int mainPlayerMountID = this.GetMainPlayerMountID();
        if (this._selectMountID != 0 && this._selectMountID != mainPlayerMountID)
        {
            if (this._mountObjMap.ContainsKey(mainPlayerMountID))
            {
                this._selectItem = this._mountObjMap[mainPlayerMountID].GetComponent<MountAndWingItem>();
            }
        }
        SelectNowMountData();

        TrySetMountEquipInfo();
    }

    private void TrySetMountEquipInfo()
    {
        // Outside mount mode posItemMap is never built, so this guard must come before any lookup.
        if (!isMountSystem())
            return;
        for (int i = 0; i < MOUNT_EQUIP_NUM; i++)
        {
            int pos = MOUNT_START_POS + i * MOUNT_POS_INCREASE;
            // An empty slot clears its EquipItem. A filled slot shows the item and its unequip
            // control.
            var equipItem = posItemMap[pos];
            var item = GetItemByPos(pos);
            if (item == null)
                equipItem.ClearEquipInfo();
            else
            {
                equipItem.SetEquipInfo(item);
                equipItem.ShowXiexia();
            }
        }

    }

    private void SetMountEquiIcon(UITexture texture, InterItem item)
    {
        // A null item leaves the texture as it was.
        if (item == null)
            return;
        InterItemDef def = GetInterItemDef(item.mTypeID);
        SetICON(texture, ToolsID2String.tran(def.mIconID), 15362);
        texture.MakePixelPerfect();
    }

    void yuanbaotishen(int mNeedYuanBao, int typeid)
    {
        // Shows the cost followed by a colored suffix, and the item name in brackets tinted by its
        // quality.
        ybts.ybNum.text = mNeedYuanBao + "  [ebdcb8]提升[-]";
        ybts.itemName.text = "【" + GetName(typeid) + "】";
        ybts.itemName.color = GetQuality(typeid);
    }

    string GetName(int typeid)
    {
        // Reads the shared item-description table under its lock. An unknown type id gives an
        // empty name.
        lock (Global.mInterClient.mItemDesp2)
        {
            var lists = Global.mInterClient.mItemDesp2;
            if (lists.ContainsKey(typeid))
            {
                return lists[typeid].mName;
            }
        }
        return string.Empty;
    }

    static public Color GetQuality(int typeid)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            var lists = Global.mInterClient.mItemDesp2;
            if (lists.ContainsKey(typeid))
            {
                // An unknown type id falls through to white.
                return colors[lists[typeid].mQuality];
            }
        }
        return Color.white;

    }

    private InterItem GetItemByPos(int pos)
    {
        // The character's item table is keyed by position. A free slot returns null.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            var Items = Global.mInterClient.mMainCharacter.mItems;
            if (Items.ContainsKey(pos))
                return (InterItem)Items[pos];
            return null;
        }
    }

    private static InterItemDef GetInterItemDef(int typeid)
    {
        lock (Global.mInterClient.mItemDesp2.Values)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                return Global.mInterClient.mItemDesp2[typeid];
            }
        }
        return null;
    }

    int CountItemNumber(int typeId)
    {
        int hasNum = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            var Items = Global.mInterClient.mMainCharacter.mItems;
            foreach (var Item in Items.Values)
            {
                var item = (InterItem)Item;
                // Counts only items at positions 0 through 48, adding each stack's mZipNum. For
                // example, stacks of 5 and 3 of the same type give 8.
                if (item.mTypeID == typeId && item.mPosition >= 0 && item.mPosition < 49)
                {
                    hasNum = hasNum + item.mZipNum;
                }
            }
        }
        return hasNum;
    }

    public static void SetICON(UITexture texture, string IconID, int loadType)
    {
        // Builds the icon path as "data/i/" + IconID + ".png".
        String iconPath = "data/i/" + IconID + ".png";
        SetICON(texture, loadType, iconPath);
    }


    public static void SetICON(UITexture texture, int loadType, String path)
    {
        // LoadDone receives the texture as its param, so the texture is filled in only when the
        // data arrives.
        Global.netload.LoadData(path, LoadDone, texture, false);
    }

    private static void LoadDone(object retValue, object param)
    {
        // Turns the loaded bytes into a Texture2D and sets it on the UITexture that started the
        // load.
        byte[] _icondata = (byte[])retValue;
        UITexture texture = (UITexture)param;
        Texture2D _texture = Global.byte2texture(_icondata);
        texture.mainTexture = _texture;
    }




    static void ShowIcon(InterItemDef it, UITexture texture)
    {
        string _tmpicon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
        SetICON(texture, _tmpicon, 15362);
    }

    private void ShowItemNum(int hasNum, int NeedNum, UILabel label)
    {
        // Uses NGUI color markup, red when the count is short. For example, 3 owned and 5 needed
        // gives "[ff0000]3[-]/[ffffff]5[-]".
        string numcolor = hasNum >= NeedNum ? "ffffff" : "ff0000";
        label.text = "[" + numcolor + "]" + hasNum + "[-]/[ffffff]" + NeedNum + "[-]";
    }

    private void ShowButtons(bool levelUp = false)
    {
        // The level-up button and the Up/one-key pair are shown one at a time, never together.
        btns.LevelUp.SetActive(levelUp);
        btns.Up.SetActive(!levelUp);
        btns.OnkeyUp.SetActive(!levelUp);
    }



    private void MountTypeHander(string msg)
    {

        // Tokens come in typeid_phase pairs. For example, "3001_2_3002_5" initializes (3001, 2)
        // and then (3002, 5). A type id that parses to 0 skips its pair, and an odd token count
        // would read past the end.
        string[] str = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        string[] tmpstr = str[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        int _typeid;

        int phase = 0;
        for (int i = 0; i < tmpstr.Length; i = i + 2)
        {

            int.TryParse(tmpstr[i], out _typeid);
            if (_typeid == 0)
            {
                continue;
            }
            int.TryParse(tmpstr[i + 1], out phase);
            InitMounts(_typeid, phase);
            // Both are called, but each returns unless its own system is active, so only one
            // builds data.
            InitWings(_typeid, phase);

        }

    }

    private void InitWings(int _typeid, int phase)
    {
        if (!isWingSystem())
        {
            return;
        }
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(_typeid))
            {
                // Wing entries are keyed by the definition's resource id. Star, exp and exp max
                // start at 0 here. RefreshMainWingData later fills them for the equipped wing.
                InterItemDef _mountdef = Global.mInterClient.mItemDesp2[_typeid];
                MountData mountData = new MountData();
                mountData.mMountTypeId = _typeid;
                mountData.mMountID = _mountdef.mResourceID;
                mountData.mMountPhase = phase;
                mountData.mMountLife = _mountdef.mMaxHp;
                mountData.Name = _mountdef.mName;
                mountData.mMountDefenseMax = _mountdef.mACMax;
                mountData.mMountDefense = _mountdef.mAC;
                mountData.mMountMagicDefense = _mountdef.mMAC;
                mountData.mMountMagicDefenseMax = _mountdef.mMACMax;
                mountData.mMountStar = 0;
                mountData.mMountExp = 0;
                mountData.mMountExpMax = 0;
                AddToMountData(mountData);
                switch (Global.mInterClient.mMainCharacter.mJob)
                {
                    case 100:
                        mountData.mMountAttack = _mountdef.mDC;
                        mountData.mMountAttackMax = _mountdef.mDCMax;
                        break;
                    case 101:
                        mountData.mMountAttack = _mountdef.mMC;
                        mountData.mMountAttackMax = _mountdef.mMCMax;
                        break;
                    case 102:
                        mountData.mMountAttack = _mountdef.mSC;
                        mountData.mMountAttackMax = _mountdef.mSCMax;
                        break;
                }
            }
        }
    }



    private void SetFightDesp(int job)
    {
        switch (job)
        {
            case SOLDIERS:
                fdesp.min.text = "最小物攻";
                fdesp.max.text = "最大物攻";
                break;
            case MAGE:
                fdesp.min.text = "最小魔攻";
                fdesp.max.text = "最大魔攻";
                break;
            case TAOIST:
                fdesp.min.text = "最小道攻";
                fdesp.max.text = "最大道攻";
                break;
        }
    }



    private void InitMounts(int _typeid, int phase)
    {
        if (!isMountSystem())
        {
            return;
        }
        lock (Global.mInterClient.mMountDesp)
        {
            // A definition that is not yet cached adds nothing now. It is requested from the
            // client for a later message instead.
            if (Global.mInterClient.mMountDesp.ContainsKey(_typeid))
            {
                InterMountDef _mountdef = Global.mInterClient.mMountDesp[_typeid];
                MountData mountData = new MountData();
                mountData.mMountTypeId = _typeid;
                mountData.mMountID = _mountdef.mResource_id;
                mountData.mMountPhase = phase;
                mountData.mMountLife = _mountdef.mAdd_hp;
                mountData.Name = _mountdef.mName;
                mountData.mMountDefense = _mountdef.mAdd_ac;
                mountData.mMountDefenseMax = _mountdef.mAdd_acmax;
                mountData.mMountMagicDefense = _mountdef.mAdd_mac;
                mountData.mMountMagicDefenseMax = _mountdef.mAdd_macmax;
                switch (Global.mInterClient.mMainCharacter.mJob)
                {
                    case 100:
                        mountData.mMountAttack = _mountdef.mAdd_dc;
                        mountData.mMountAttackMax = _mountdef.mAdd_dcmax;
                        break;
                    case 101:
                        mountData.mMountAttack = _mountdef.mAdd_mc;
                        mountData.mMountAttackMax = _mountdef.mAdd_mcmax;
                        break;
                    case 102:
                        mountData.mMountAttack = _mountdef.mAdd_sc;
                        mountData.mMountAttackMax = _mountdef.mAdd_sc_max;
                        break;
                }
                // For mounts, the grade becomes the star count and mNextExp the exp needed. Exp
                // starts at 0 until RefreshMainMountData reads the live mount.
                mountData.mMountStar = _mountdef.mGrade;
                mountData.mMountExp = 0;
                mountData.mMountExpMax = _mountdef.mNextExp;
                AddToMountData(mountData);
            }
            else
            {
                Global.mInterClient.GetMountDesp(_typeid);
            }
        }
    }

    private void InitParam(string msg)
    {

        // Order matters: the type list fills _mountDataMap before CreatMount makes rows from it.
        // On this first pass _selectItem is still null, so SelectNowMountData only updates labels
        // and data, and the row is created just after.
        MsgHander(msg, 0);
        SelectNowMountData();
        CreatMount();
        ResetClip();
        StartCoroutine(automatically());
        RefreshMountDesp();
        SetMountState();
    }

    private void RefreshMountDesp()
    {
        int mainPlayerMountID = GetMainPlayerMountID();
        // Requests the description for the main id plus 1000.
        Global.mInterClient.GetMountDesp(mainPlayerMountID + 1000);
    }

    private void SelectNowMountData()
    {
        // Null means there is no live mount or equipped wing, and the panel keeps its current
        // labels.
        MountData mountData = RefreshMainMountData();
        if (mountData == null)
        {
            return;
        }
        SetMount(mountData);
        ItemInit(_selectItem, mountData);
        AddToMountList(mountData);
        SelectLevelUpBar();
    }

    private void AddToMountList(MountData mountData)
    {
        // Before CreatMount has run, there is no row to record.
        if (_selectItem == null)
        {
            return;
        }
        if (_mountObjMap.ContainsKey(mountData.mMountID))
        {
            // Keeps the main id pointing at _selectItem's object, replacing any earlier row under
            // that id.
            _mountObjMap[mountData.mMountID] = _selectItem.gameObject;
        }
        else
        {
            _mountObjMap.Add(mountData.mMountID, _selectItem.gameObject);
        }
    }

    private void ItemInit(MountAndWingItem item, MountData mountData)
    {
        if (item == null)
        {
            return;
        }
        item.controller = this;
        item.mMountID = mountData.mMountID;

        // Only wing rows get a loaded icon texture and item data. Every row gets a sprite named by
        // the prefix plus the id, such as "wing_5".
        if (isWingSystem())
        {
            this.SetTexture(item.ItemTexture, mountData);
            item.SetData(mountData);

        }

        item.ItemSprite.spriteName = _iconHead + mountData.mMountID.ToString();
    }

    private void SetTexture(UITexture itemTexture, MountData mountData)
    {
        SetICON(itemTexture, ToolsID2String.tran(GetInterItemDef(mountData.mMountTypeId).mIconID), 15362);
        // The shader is set after the load call and does not wait for the texture.
        itemTexture.shader = Shader.Find("Unlit/Transparent Colored");
    }

    private void SetMount(MountData mountData)
    {
        SetAttribute(mountData);
        title.text = mountData.Name;
        SetStarLevel(mountData);
    }

    private void SetAttribute(MountData mountData)
    {
        this.attrLabels.life.text = mountData.mMountLife.ToString();
        this.attrLabels.min_attack.text = mountData.mMountAttack.ToString();
        this.attrLabels.max_attack.text = mountData.mMountAttackMax.ToString();
        this.attrLabels.min_mdefend.text = mountData.mMountMagicDefense.ToString();
        this.attrLabels.max_mdefend.text = mountData.mMountMagicDefenseMax.ToString();
        this.attrLabels.min_adefend.text = mountData.mMountDefense.ToString();
        this.attrLabels.max_adefend.text = mountData.mMountDefenseMax.ToString();
    }

    private int GetMainPlayerMountID()
    {
        // For wings, the id is the level of the wing in slot -62, or 0 if that slot is empty. For
        // mounts it is the character's mMount.
        if (isWingSystem())
        {
            //翅膀
            InterItem wingItem = GetWingItem();
            if (wingItem == null)
            {
                return 0;
            }

            int mountID = getWingLevelByType(wingItem.mTypeID);
            return mountID;

        }
        else if (isMountSystem())
        {
            //坐骑
            int mountID = ((InterGhost)Global.mInterClient.mMainCharacter).mMount;
            return mountID;
        }
        // Reached whenever _system is neither value, which includes before Initlize.
        throw new Exception("UnKnow System " + _system);
    }

    public static int getWingLevelByType(int typeid)
    {

        // The first row containing the type id decides. A type id in no row throws, not returning
        // -1.
        foreach (var item in wing_ids)
        {
            int level = FindId(typeid, item);
            if (level != -1)
            {
                return level;
            }
        }


        throw new Exception("UnKnow wing typeid : " + typeid);
    }

    public static int FindId(int typeid, int[] id_array)
    {
        // Returns the level for the matching column, or -1 if the type id is not in this row.
        for (int i = 0; i < id_array.Length; i++)
        {
            if (id_array[i] == typeid)
            {
                return wing_levels[i];
            }
        }
        return -1;
    }

    private bool isMountSystem()
    {
        return _system.Equals("MountSystem");
    }

    private bool isWingSystem()
    {
        return _system.Equals("chibang");
    }

    private InterItem GetWingItem()
    {
        return this.GetItemByPos(-62);
    }

    private void SetStarLevel(MountData mountData)
    {
        int star = mountData.mMountStar;
        nowStar = star;
        // Lights the first star sprites: with star 2, sprites 0 and 1 get "huangxing" and the rest
        // get "heixing". It also records the star count for LoopUp.
        for (int i = 0; i < stars.Count; i++)
        {
            if (i < star)
            {
                stars[i].spriteName = "huangxing";
            }
            else
            {
                stars[i].spriteName = "heixing";
            }
        }
    }

    private MountData RefreshMainWingData()
    {

        InterItem interItem = this.GetWingItem();
        if (interItem == null)
        {
            return null;
        }
        // Reads the definition of the equipped wing. A missing one ends the refresh with null.
        InterItemDef nowItem = Global.mInterClient.mItemDesp2[interItem.mTypeID];
        if (nowItem == null)
        {
            return null;
        }

        MountData mountData = WingDataInject(interItem, nowItem);
        if (mountData == null)
            return null;

        AddToMountData(mountData);
        return mountData;
    }

    private void SetAttributeUpLabels(InterItemDef now, InterItemDef next, InterItemPlusDef plus, InterItemPlusDef plusnext)
    {
        // With no plus entry for the current level, only the next level's plus is added. Otherwise
        // the gain is the base difference plus the difference between the two plus entries.
        if (plus != null)
        {
            this.attrUpLabes.life.text = (next.mMaxHp - now.mMaxHp + plusnext.MaxHP - plus.MaxHP) + string.Empty;
            this.attrUpLabes.min_adefend.text = (next.mAC - now.mAC + plusnext.mAC - plus.mAC) + string.Empty;
            this.attrUpLabes.max_adefend.text = (next.mACMax - now.mACMax + plusnext.mACMax - plus.mACMax) + string.Empty;
            this.attrUpLabes.min_mdefend.text = (next.mMAC - now.mMAC + plusnext.mMAC - plus.mMAC) + string.Empty;
            this.attrUpLabes.max_mdefend.text = (next.mMACMax - now.mMACMax + plusnext.mMACMax - plus.mMACMax) + string.Empty;
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    this.attrUpLabes.min_attack.text = (next.mDC - now.mDC + plusnext.mDC - plus.mDC) + string.Empty;
                    this.attrUpLabes.max_attack.text = (next.mDCMax - now.mDCMax + plusnext.mDCMax - plus.mDCMax) + string.Empty;
                    break;
                case 101:
                    this.attrUpLabes.min_attack.text = (next.mMC - now.mMC + plusnext.mMC - plus.mMC) + string.Empty;
                    this.attrUpLabes.max_attack.text = (next.mMCMax - now.mMCMax + plusnext.mMCMax - plus.mMCMax) + string.Empty;
                    break;
                case 102:
                    this.attrUpLabes.min_attack.text = (next.mSC - now.mSC + plusnext.mSC - plus.mSC) + string.Empty;
                    this.attrUpLabes.max_attack.text = (next.mSCMax - now.mSCMax + plusnext.mSCMax - plus.mSCMax) + string.Empty;
                    break;
            }
        }
        else
        {
            this.attrUpLabes.life.text = (next.mMaxHp - now.mMaxHp + plusnext.MaxHP) + string.Empty;
            this.attrUpLabes.min_adefend.text = (next.mAC - now.mAC + plusnext.mAC) + string.Empty;
            this.attrUpLabes.max_adefend.text = (next.mACMax - now.mACMax + plusnext.mACMax) + string.Empty;
            this.attrUpLabes.min_mdefend.text = (next.mMAC - now.mMAC + plusnext.mMAC) + string.Empty;
            this.attrUpLabes.max_mdefend.text = (next.mMACMax - now.mMACMax + plusnext.mMACMax) + string.Empty;
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    this.attrUpLabes.min_attack.text = (next.mDC - now.mDC + plusnext.mDC) + string.Empty;
                    this.attrUpLabes.max_attack.text = (next.mDCMax - now.mDCMax + plusnext.mDCMax) + string.Empty;
                    break;
                case 101:
                    this.attrUpLabes.min_attack.text = (next.mMC - now.mMC + plusnext.mMC) + string.Empty;
                    this.attrUpLabes.max_attack.text = (next.mMCMax - now.mMCMax + plusnext.mMCMax) + string.Empty;
                    break;
                case 102:
                    this.attrUpLabes.min_attack.text = (next.mSC - now.mSC + plusnext.mSC) + string.Empty;
                    this.attrUpLabes.max_attack.text = (next.mSCMax - now.mSCMax + plusnext.mSCMax) + string.Empty;
                    break;
            }
        }
    }




    private MountData WingDataInject(InterItem interItem, InterItemDef nowItem)
    {

        // For mItemlevel 1, the current and next plus come from levels 1 and 2 of the same
        // definition. For mItemlevel 2, the next definition is type id + 1 and its plus comes from
        // level 0, because GetPlus wraps 3 to 0.
        int level = getWingLevelByType(interItem.mTypeID);
        InterItemPlusDef plusThisLevel = GetPlus(nowItem, interItem.mItemlevel);//当前等级加成
        InterItemDef next = GetNextItemDef(nowItem, level, interItem.mItemlevel);
        InterItemPlusDef nextPlus = GetPlus(next, interItem.mItemlevel + 1);//下一阶或下一级加成

        MountData mountData = new MountData();
        mountData.Name = nowItem.mName;
        mountData.mMountID = level;
        
        if (plusThisLevel != null)
        {
            // Exp needed comes from the current plus entry's mNeedParam2. Stats add the item's own
            // bonuses, the base definition and this plus. Without a plus, exp max is 0 and only
            // item plus base are summed.
            mountData.mMountExpMax = plusThisLevel.mNeedParam2;
            mountData.mMountLife = interItem.mAddHp + nowItem.mMaxHp + plusThisLevel.MaxHP;
            mountData.mMountDefense = interItem.mAddAC + nowItem.mAC + plusThisLevel.mAC;
            mountData.mMountDefenseMax = interItem.mAddACMax + nowItem.mACMax + plusThisLevel.mACMax;
            mountData.mMountMagicDefense = interItem.mAddMAC + nowItem.mMAC + plusThisLevel.mMAC;
            mountData.mMountMagicDefenseMax = interItem.mAddMACMax + nowItem.mMACMax + plusThisLevel.mMACMax;
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    mountData.mMountAttack = interItem.mAddDC + plusThisLevel.mDC + nowItem.mDC;
                    mountData.mMountAttackMax = interItem.mAddDCMax + plusThisLevel.mDCMax + nowItem.mDCMax;
                    break;
                case 101:
                    mountData.mMountAttack = interItem.mAddMC + plusThisLevel.mMC + nowItem.mMC;
                    mountData.mMountAttackMax = interItem.mAddMCMax + plusThisLevel.mMCMax + nowItem.mMCMax;
                    break;
                case 102:
                    mountData.mMountAttack = interItem.mAddSC + plusThisLevel.mSC + nowItem.mSC;
                    mountData.mMountAttackMax = interItem.mAddSCMax + plusThisLevel.mSCMax + nowItem.mSCMax;
                    break;
            }
        }
        else
        {
            mountData.mMountExpMax = 0;
            mountData.mMountLife = interItem.mAddHp + nowItem.mMaxHp;
            mountData.mMountDefense = interItem.mAddAC + nowItem.mAC;
            mountData.mMountDefenseMax = interItem.mAddACMax + nowItem.mACMax;
            mountData.mMountMagicDefense = interItem.mAddMAC + nowItem.mMAC;
            mountData.mMountMagicDefenseMax = interItem.mAddMACMax + nowItem.mMACMax;
            switch (Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    mountData.mMountAttack = interItem.mAddDC + nowItem.mDC;
                    mountData.mMountAttackMax = interItem.mAddDCMax + nowItem.mDCMax;
                    break;
                case 101:
                    mountData.mMountAttack = interItem.mAddMC + nowItem.mMC;
                    mountData.mMountAttackMax = interItem.mAddMCMax + nowItem.mMCMax;
                    break;
                case 102:
                    mountData.mMountAttack = interItem.mAddSC + nowItem.mSC;
                    mountData.mMountAttackMax = interItem.mAddSCMax + nowItem.mSCMax;
                    break;
            }
       
        }
        mountData.mMountStar = interItem.mItemlevel + 1;//从0开始
        // The phase is the wing level, the same value as mMountID.
        mountData.mMountPhase = getWingLevelByType(nowItem.mTypeID);
        mountData.mMountExp = interItem.mItemexp;
        mountData.mMountTypeId = interItem.mTypeID;
        //没有下一项
        if (nextPlus != null)
        {
            // The increase labels are filled only when a next plus exists. A missing next
            // definition or plus hides them instead.
            SetAttributeUpLabels(nowItem, next, plusThisLevel, nextPlus);

        }
        else
        {
            AttributeUpActive(false);
        }
        return mountData;
    }

    private InterItemDef GetNextItemDef(InterItemDef interItemdef, int level, int mItemlevel)
    {
        // Only at the top star does the next step move to the following type id. A missing
        // definition there gives null.
        if (mItemlevel == WingStarLevelMax)
        {
            return GetInterItemDef(interItemdef.mTypeID + 1);
        }
        return interItemdef;
    }

    private InterItemPlusDef GetPlus(InterItemDef interItem, int level)
    {
        // Levels above the star maximum map to 0, the first plus of the next definition.
        if (level > WingStarLevelMax)
        {
            level = 0;
        }

        if (interItem == null)
            return null;
        // Returns the first plus entry with the PARAM need type and a matching mNeedParam1, or
        // null.
        foreach (object obj in interItem.mPlusA)
        {
            InterItemPlusDef plus = (InterItemPlusDef)obj;
            if (plus.mNeedType == PARAM && plus.mNeedParam1 == level)
            {
                return plus;
            }
        }
        return null;
    }

    private MountData RefreshMainMountData()
    {
        if (isWingSystem())
        {
            return RefreshMainWingData();
        }

        // Mount mode reads the character's live mount. With no mount the refresh returns null.
        InterMount interMount = Global.mInterClient.mMainCharacter.mMounts;
        if (interMount == null)
        {
            return null;
        }
        InterMountDef interMountDef = GetBaseMountData(interMount);
        MountData mountData = DataInject(interMount, interMountDef);
        AddToMountData(mountData);
        return mountData;
    }

    private static InterMountDef GetBaseMountData(InterMount interMount)
    {
        InterMountDef interMountDef;
        lock (Global.mInterClient.mMountDesp)
        {
            // Indexes the mount-description table directly under its lock, so the type id must
            // already be cached.
            interMountDef = Global.mInterClient.mMountDesp[interMount.mTypeId];
        }
        return interMountDef;
    }

    private void AddToMountData(MountData mountData)
    {
        // Replaces the entry under an existing id, so repeated refreshes keep one entry per id.
        if (_mountDataMap.ContainsKey(mountData.mMountID))
        {
            _mountDataMap[mountData.mMountID] = mountData;
        }
        else
        {
            _mountDataMap.Add(mountData.mMountID, mountData);
        }
    }

    private MountData DataInject(InterMount interMount, InterMountDef interMountDef)
    {
        MountData mountData = new MountData();
        mountData.Name = interMountDef.mName;
        // Integer division keeps only what lies above ten million. For example, 230000001 gives
        // 23.
        mountData.mMountID = interMount.mTypeId / 10000000;
        mountData.mMountLife = interMount.mAdd_hp + interMountDef.mAdd_hp;
        mountData.mMountDefense = interMount.mAdd_ac + interMountDef.mAdd_ac;
        mountData.mMountDefenseMax = interMount.mAdd_acmax + interMountDef.mAdd_acmax;
        mountData.mMountMagicDefense = interMount.mAdd_mac + interMountDef.mAdd_mac;
        mountData.mMountMagicDefenseMax = interMount.mAdd_macmax + interMountDef.mAdd_macmax;
        int mTypeid = interMountDef.mUp_to_type_id;
        switch (Global.mInterClient.mMainCharacter.mJob)
        {
            case 100:
                mountData.mMountAttack = interMount.mAdd_dc + interMountDef.mAdd_dc;
                mountData.mMountAttackMax = interMount.mAdd_dcmax + interMountDef.mAdd_dcmax;
                break;
            case 101:
                mountData.mMountAttack = interMount.mAdd_mc + interMountDef.mAdd_mc;
                mountData.mMountAttackMax = interMount.mAdd_mcmax + interMountDef.mAdd_mcmax;
                break;
            case 102:
                mountData.mMountAttack = interMount.mAdd_sc + interMountDef.mAdd_sc;
                mountData.mMountAttackMax = interMount.mAdd_sc_max + interMountDef.mAdd_sc_max;
                break;
        }
        mountData.mMountSpeed = interMountDef.mAdd_Speed;
        mountData.mMountPower = interMountDef.mAdd_comat_effectiveness + interMount.mAdd_comat_effectiveness;
        mountData.mMountStar = interMountDef.mGrade;
        mountData.mMountPhase = InterMountDef.GetPhase(interMount.mTypeId);
        mountData.mMountExp = interMount.mUExp;
        mountData.mMountExpMax = interMountDef.mNextExp;
        // The increase labels are set only when an upgrade target is given and cached. Otherwise
        // they keep their previous text.
        if (mTypeid != 0 && Global.mInterClient.mMountDesp.ContainsKey(mTypeid))
        {
            InterMountDef _nextMountData =
            Global.mInterClient.mMountDesp[mTypeid];
            AttributeUpForMount(interMountDef, _nextMountData);
        }
        return mountData;
    }

    private void AttributeUpForMount(InterMountDef now, InterMountDef next)
    {
        // Each label shows the gain from this definition to the upgrade target.
        attrUpLabes.life.text = (next.mAdd_hp - now.mAdd_hp) + string.Empty;

        attrUpLabes.min_adefend.text = (next.mAdd_ac - now.mAdd_ac) + string.Empty;
        attrUpLabes.max_adefend.text = (next.mAdd_acmax - now.mAdd_acmax) + string.Empty;
        attrUpLabes.min_mdefend.text = (next.mAdd_mac - now.mAdd_mac) + string.Empty;
        attrUpLabes.max_mdefend.text = (next.mAdd_macmax - now.mAdd_macmax) + string.Empty;
        switch (Global.mInterClient.mMainCharacter.mJob)
        {
            case 100:
                attrUpLabes.min_attack.text = (next.mAdd_dc - now.mAdd_dc) + string.Empty;
                attrUpLabes.max_attack.text = (next.mAdd_dcmax - now.mAdd_dcmax) + string.Empty;
                break;
            case 101:
                attrUpLabes.min_attack.text = (next.mAdd_mc - now.mAdd_mc) + string.Empty;
                attrUpLabes.max_attack.text = (next.mAdd_mcmax - now.mAdd_mcmax) + string.Empty;
                break;
            case 102:
                attrUpLabes.min_attack.text = (next.mAdd_sc - now.mAdd_sc) + string.Empty;
                attrUpLabes.max_attack.text = (next.mAdd_sc_max - now.mAdd_sc_max) + string.Empty;
                break;
        }

    }

    private void SelectLevelUpBar()
    {
        int mainPlayerMountID = this.GetMainPlayerMountID();
        if (_mountDataMap.ContainsKey(mainPlayerMountID))
        {
            MountData mountData = _mountDataMap[mainPlayerMountID];
            // Stores the target fill ratio for LevelBarMovie and the exp values that LoopUp
            // compares.
            _curSliderValue = (float)mountData.mMountExp / (float)mountData.mMountExpMax;
            exp.exp.text = mountData.mMountExp + "/" + mountData.mMountExpMax;
            this.nowExp = mountData.mMountExp;
            this.maxExp = mountData.mMountExpMax;
        }
        // Unity's StopCoroutine by name stops only routines started by name, so both calls use the
        // string to restart the bar cleanly.
        base.StopCoroutine("LevelBarMovie");
        base.StartCoroutine("LevelBarMovie");
    }

    private IEnumerator LevelBarMovie()
    {
        float Speed = 0.01f;
        bool PlayMovie = true;
        // A target below the current fill means a level was passed. The bar first runs to full at
        // 0.03 per frame, resets to 0, then fills to the target at the same speed. For example,
        // from 0.8 to 0.2: 7 frames up, reset, then 7 frames to 0.2.
        if (_curSliderValue < exp.progress.value)
        {
            Speed = 0.03f;
            while (PlayMovie)
            {
                exp.progress.value += Speed;
                if (exp.progress.value >= 1f)
                {
                    PlayMovie = false;
                }
                yield return false;
            }
            exp.progress.value = 0f;
        }
        PlayMovie = true;
        // Steps up each frame and clamps to the exact target on the frame it is reached or passed.
        while (PlayMovie)
        {
            exp.progress.value += Speed;
            if (exp.progress.value >= _curSliderValue)
            {
                exp.progress.value = _curSliderValue;
                PlayMovie = false;
            }
            yield return false;
        }
        yield return false;
    }

    private static void SetMountState()
    {
        int value = PlayerPrefs.GetInt("LaunchedMountStatus_" + ((InterGhost)Global.mInterClient.mMainCharacter).mName);
        if (value != 0)
        {
        }
        if (Global.mInterClient.mMap.mNotmount == 1)
        {
        }

    }

    private void ResetClip()
    {
        // Re-lays out the list rows after CreatMount has added them.
        this.scrollGrid.Reposition();
    }

    public void Up()
    {
        // The yuan bao toggle chooses the command. Only the normal path moves the tutorial
        // forward.
        if (_isVcoinup)
        {
            Global.mInterClient.IconTalk(this._system, string.Empty, "vcoinExp");
        }
        else
        {
            Global.mInterClient.IconTalk(this._system, string.Empty, "normalExp");
            // Starting from 2 after Init, two more normal Ups show the Up guide, and the next one
            // shows the close guide.
            if (_guideNum > 0)
            {
                GuideToUp();
            }
            else
            {
                GuideToClose();
            }
        }
    }

    public void OnkeyUp()
    {
        // Mounts use the full-exp commands. Wings use the one-key commands, again chosen by the
        // yuan bao toggle.
        if (isMountSystem())
        {
            MountOnekeyUp();
            return;
        }

        string onkeyUp = "oneKeyNormalExp";
        if (this._isVcoinup)
        {
            onkeyUp = "oneKeyVcoinExp";
        }
        Global.mInterClient.IconTalk(this._system, string.Empty, onkeyUp);
    }

    /// <summary>
    /// Copies of the shown star and exp. SetStarLevel and SelectLevelUpBar keep them current for
    /// LoopUp.
    /// </summary>
    int nowStar;
    float nowExp;
    float maxExp;


    /// <summary>
    /// LoopUp goes on sending Up only while this is true.
    /// </summary>
    private bool mIsOneKeyUp;
    private void MountOnekeyUp()
    {
        if (this._isVcoinup)
        {
            Global.mInterClient.IconTalk(this._system, string.Empty, "vcoinfullExp");

        }
        else
        {
            Global.mInterClient.IconTalk(this._system, string.Empty, "normalfullExp");
        }
    }



    public IEnumerator LoopUp()
    {
        // Repeats Up once a second until the star count changes, exp reaches its max, or
        // mIsOneKeyUp is false. Afterwards it restores the button label.
        int curStar = nowStar;
        while (curStar == nowStar)
        {
            if (this.mIsOneKeyUp == false)
            {
                break;
            }
            else
            {
                this.Up();
            }
            yield return new WaitForSeconds(1);
            if (this.nowExp >= this.maxExp)
            {
                break;
            }
        }
        this.levelUping.text = "一键提升";
        this.levelUping.color = new Color(255, 255, 255);
    }

    public void LevelUp()
    {
        // Sends the upgrade request, yuan bao or normal depending on the toggle.
        if (_isVcoinup)
        {
            VcoinLevelUp();
        }
        else
        {
            Global.mInterClient.IconTalk(this._system, string.Empty, "normalUpgrade");
        }
    }

    public void VcoinLevelUp()
    {
        Global.mInterClient.IconTalk(this._system, string.Empty, "vcoinUpgrade");
    }

    private void CreatMount()
    {
        // The main row is made first and kept as _selectItem. The loop then skips it, because
        // CreateMountItem returns null for ids that already have a row.
        _selectItem = CreateMountItem(GetMainPlayerMountID());
        foreach (MountData mountData in _mountDataMap.Values)
        {
            CreateMountItem(mountData.mMountID);
        }
    }

    private MountAndWingItem CreateMountItem(int MountID)
    {
        // Id 0 means no mount or wing, and an existing id would duplicate a row.
        if (MountID == 0 || _mountObjMap.ContainsKey(MountID))
        {
            return null;
        }
        GameObject _mountItemObj = (GameObject)GameObject.Instantiate(mountItemPrefab);
        _mountItemObj.name = "MountItem " + MountID;
        _mountItemObj.transform.parent = scrollGrid.transform;
        _mountItemObj.transform.localScale = Vector3.one;
        _mountItemObj.transform.localPosition = Vector3.zero;
        MountAndWingItem item = _mountItemObj.GetComponent<MountAndWingItem>();
        // A row whose id has no parsed data is still created, but left uninitialized.
        if (_mountDataMap.ContainsKey(MountID))
        {

            ItemInit(item, _mountDataMap[MountID]);
        }
        else
        {
            Debug.Log("!!!ContainsKey>>" + MountID);
        }

        // Recording the row is what lets MountItem_Click find it and stops duplicates.
        _mountObjMap.Add(MountID, _mountItemObj);
        return item;
    }

    private IEnumerator automatically()
    {
        // The short wait gives the new rows time to settle before the main entry is auto-selected.
        yield return new WaitForSeconds(0.3f);
            int id = GetMainPlayerMountID();
        if(id != 0)
            this.MountItem_Click(GetMainPlayerMountID());
    }

    private Vector3 GetInnerOffset()
    {
        // Mount and wing images get different draw offsets.
        if (isMountSystem())//坐骑
        {
            return new Vector3(-120, 0, -.002f);
        }
        else
        {
            return new Vector3(-213, 97, -.002f);
        }
    }

    //点击每个小坐骑方法
    public void MountItem_Click(int mountID)
    {
        // The grid highlight is sent before the early return, so clicking the current entry still
        // re-highlights it. The id must be in _mountObjMap.
        scrollGrid.SendMessage("Select", _mountObjMap[mountID]);
        if (mountID == _selectMountID || _mountDataMap.Count == 0)
        {
            return;
        }
        // The main entry shows the upgrade panel, increase labels and equipment. Any other entry
        // hides them and shows an empty exp bar.
        MountData mount = _mountDataMap[mountID];

        //右侧界面匹配
        if (mountID == this.GetMainPlayerMountID())
        {
            CurrentMountComponentActive(true);
        }
        else
        {
            CurrentMountComponentActive(false);
            ResetExpProcess(mount);
        }

        title.text = mount.Name;
        SetPhase(mount.mMountPhase);

        // Set before GetInnerURL, because mount URLs are built from _selectMountID.
        _selectMountID = mountID;
        String innerUrl = GetInnerURL(mount);
        Vector3 offset = GetInnerOffset();
        draw.StartDraw(innerUrl, targetMount, _selectMountID, offset, isMountSystem());
        // Shows a loading tip while DrawMount loads the selected image.
        Global.uiMsgReceive.ShowLoadingTip(120, new Vector3(-163f, 43f, 0));
        SetMount(mount);
        // Only the main entry has live exp, so only it restarts the bar animation.
        if (mountID == this.GetMainPlayerMountID())
        {
            SelectLevelUpBar();
        }
        this.SetFightDesp(Global.mInterClient.mMainCharacter.mJob);
    }

    private void ResetExpProcess(MountData mount)
    {
        // Stops the bar animation so it cannot overwrite the zeroed bar.
        base.StopCoroutine("LevelBarMovie");
        this.exp.exp.text = ("0 / " + mount.mMountExpMax);
        this.exp.progress.value = 0;
    }

    private void CurrentMountComponentActive(bool active)
    {
        LevelUpRightActive(active);
        AttributeUpActive(active);
        MountEquipsActive(active);
    }

    private String GetInnerURL(MountData mount)
    {
        if (isMountSystem())
        {
            // Mounts load by id under "mount/". Wings load by the item's icon id under "in/".
            return this._innerUrl + _selectMountID;
        }
        else
        {
            return this._innerUrl + GetInterItemDef(mount.mMountTypeId).mIconID;
        }


    }

    private void SetPhase(int phase)
    {
        // Single-digit phases use one sprite. Larger ones use two: for example, 12 shows "1" and
        // "2", with the first sprite moved to x -466.
        if (phase < 10)
        {
            level.spriteName = phase + string.Empty;
            level.gameObject.SetActive(true);
            TransformUtil.SetX(level.transform, -460f);
            level2.gameObject.SetActive(false);
        }
        else
        {
            level.spriteName = (phase / 10).ToString();
            level.gameObject.SetActive(true);
            TransformUtil.SetX(level.transform, -466f);
            level2.spriteName = (phase % 10).ToString();
            level2.gameObject.SetActive(true);
        }
    }

    private void LevelUpRightActive(bool active)
    {
        rightPanel.SetActive(active);
        ybPanel.SetActive(active);
    }


    private void MountEquipsActive(bool active)
    {
        foreach (var item in equipitems)
        {
            item.gameObject.SetActive(active);
        }
    }

    private void AttributeUpActive(bool active)
    {
        this.attrUpLabes.life.gameObject.SetActive(active);
        this.attrUpLabes.min_attack.gameObject.SetActive(active);
        this.attrUpLabes.max_attack.gameObject.SetActive(active);
        this.attrUpLabes.min_mdefend.gameObject.SetActive(active);
        this.attrUpLabes.max_mdefend.gameObject.SetActive(active);
        this.attrUpLabes.min_adefend.gameObject.SetActive(active);
        this.attrUpLabes.max_adefend.gameObject.SetActive(active);
        foreach (var item in attrUpIcons)
        {
            item.SetActive(active);
        }
    }

    private void MountLevelUp()
    {
        // The id is read before the refresh, then clicked and the bar restarted to match the new
        // data.
        int id = this.GetMainPlayerMountID();
        this.SelectNowMountData();
        this.MountItem_Click(id);
        this.SelectLevelUpBar();
        this.scrollGrid.Reposition();
        // Turning the effect off first lets it replay when it was already running. HideTeXiao ends
        // it after 1.5 seconds.
        if (this.TeXiao.activeSelf)
        {
            this.TeXiao.SetActive(false);
        }
        //显示特效
        this.TeXiao.SetActive(true);
        base.Invoke("HideTeXiao", 1.5f);
    }

    private void HideTeXiao()
    {
        this.TeXiao.SetActive(false);
        Global.uiMsgReceive._DisplayGround.newUnlockDefLoader.TryShowNewUnlockPanel();
    }

    private void removeOther(int id)
    {
        this._mountDataMap.Remove(id);
        this._mountObjMap.Remove(id);
    }
    private void MountExpChange()
    {
        SelectNowMountData();
        // SelectNowMountData already updates the data and bar. MountItem_Click with the selected
        // id only re-sends the grid highlight before returning.
        MountItem_Click(this._selectMountID);
        SelectLevelUpBar();
    }

    private void GuideToClose()
    {
        if (Global.uiMsgReceive.GuidePanel != null)
        {
            // Points the guide at the full-screen window's close button once the Up guide steps
            // are used up.
            Global.uiMsgReceive.GuidePanel.ShowGuide(Global.uiMsgReceive.fullShiledMgr.GetCloseTransform(), "yuan", 90, 90, 2,
                Global.uiMsgReceive.fullShiledMgr.gameObject,"CloseGuide", null, "点击关闭");
        }
    }

    public void Crit(string msg)
    {
        string[] str = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        int num = 0;
        int.TryParse(str[0], out num);
        // Only the first '?' part is read, and a multiplier of 1 or less shows nothing.
        if (num <= 1)
        {
            return;
        }
        //显示效果
        this.crit.mCritNum.text = num.ToString();
        iTween.Stop(this.crit.mCritPanel);
        this.crit.mCritPanel.SetActive(false);
        // The panel starts hidden at five times size. After 0.3 seconds ScaleCrit shows it and
        // shrinks it back. Cancelling first restarts the timing when crits come quickly.
        this.crit.mCritPanel.transform.localScale = new Vector3(5f, 5f, 1f);
        base.CancelInvoke("ScaleCrit");
        base.Invoke("ScaleCrit", 0.3f);
    }

    private void ScaleCrit()
    {
        this.crit.mCritPanel.SetActive(true);
        // Scales back to 1 over 0.3 seconds, then hides after 3 seconds. That timer is also reset
        // by each new crit.
        iTween.ScaleTo(this.crit.mCritPanel, iTween.Hash(new object[] { "scale", Vector3.one, "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear }));
        base.CancelInvoke("HideCritPanel");
        base.Invoke("HideCritPanel", 3f);
    }

    private void HideCritPanel()
    {
        this.crit.mCritPanel.transform.localScale = Vector3.one;
        this.crit.mCritPanel.SetActive(false);
    }


    /// <summary>
    /// 升阶按钮
    /// </summary>
    /// <param name="msg"></param>
    void MountSetectButton(string msg)
    {
        // Hands the upgrade button data to MsgHander as talkid 1.
        MsgHander(msg, 1);
    }

    void TryParseNeedNumber(string needNumberString, out int needNum, out int needNumSP)
    {
        ParseImpl(needNumberString, out needNum, out needNumSP);
    }
    void TryParseTypeId(string typeIdString, out int typeId, out int typeIdSP)
    {
        ParseImpl(typeIdString, out typeId, out typeIdSP);
    }

    void ParseImpl(string str, out int param1, out int param2)
    {
        // "a" gives (a, 0) and "a&b" gives (a, b). int.Parse throws on non-numeric text.
        if (!str.Contains("&"))
        {
            param1 = int.Parse(str);
            param2 = 0;
        }
        else
        {
            string[] strArr = str.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
            param1 = int.Parse(strArr[0]);
            param2 = int.Parse(strArr[1]);
        }
    }

    void SetNeedItemNumber(int n)
    {
        switch (n)
        {
            // One needed item: the effect and item move right, and the item is drawn at 0.9 scale
            // with the second slot hidden.
            case 1:
                Vector3 v = this.tiShengTeXiaoTran.localPosition;
                v.x = 180;
                this.tiShengTeXiaoTran.localPosition = v;

                levelUpNeedItem.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                v = this.levelUpNeedItem.transform.localPosition;
                v.x = 278;
                levelUpNeedItem.transform.localPosition = v;

                this.levelUpNeedItemSP.gameObject.SetActive(false);

                break;
            // Two needed items: both move left, and the first shrinks to 0.7 so the second slot
            // fits beside it.
            case 2:
                Vector3 w = this.tiShengTeXiaoTran.localPosition;
                w.x = 154;
                this.tiShengTeXiaoTran.localPosition = w;

                levelUpNeedItem.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                w = this.levelUpNeedItem.transform.localPosition;
                w.x = 235;
                levelUpNeedItem.transform.localPosition = w;

                this.levelUpNeedItemSP.gameObject.SetActive(true);
                break;
        }

    }
    #endregion
}
