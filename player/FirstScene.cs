// The first scene of the game, as the Unity player would load it: its objects with the game's own components, linked
// the way the scene links them. What the scene leaves unsaid is wired by the engine stand-in (a child object for each
// field); the links the scene makes replace those stand-ins.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class FirstScene
{
    /// <summary>Creates the scene's objects (its roots are returned); they wake now and start on the first frame.</summary>
    public static GameObject[] Build()
    {
        // "Game": the game logic's receiver and data (TaskLabelData.Awake on the UI finds it by name: it comes first)
        GameObject game = Inactive("Game");
        game.AddComponent<GameMsgReceive>();
        game.AddComponent<XmlDataParse>();
        game.AddComponent<HookController>();

        // "AF_Recieve": the platform SDK's answers (found by name by the login and the SDK)
        GameObject sdk = Inactive("AF_Recieve");
        sdk.AddComponent<Recieve>();
        sdk.AddComponent<AndroidNotification>();   // the game's notices, handed to the platform
        sdk.AddComponent<Notification>();

        // "UI Root": the UI's receiver with the panels it holds (LoginController, chat, game panel, ...)
        GameObject uiRoot = Inactive("UI Root");
        UIMsgReceive ui = uiRoot.AddComponent<UIMsgReceive>();
        // the game's controls and the little map show once in the game (LoginController.InGame)
        LoginController login = ui._LoginController;
        login.GameCon.SetActive(false);
        ui._GamePanelController.transform.parent = login.GameCon.transform;
        login.LittleMap = Use(login.LittleMap, ui.littleMap.gameObject);
        login.LittleMap.SetActive(false);
        ui._ChatMessage.gameObject.SetActive(false);
        ui.mMainPanel.name = "MainPanel";   // the main screen's panel (RotaryContrillers finds it by name: a new skill flies over it)
        // the UI's camera: the UICamera's object carries it (UICamera.mainCamera), a view of half-height 1 on a root that
        // NGUI's UIRoot scales by 2 / screen height (a unit of the UI is a pixel of the screen)
        ui._Camera = Use(ui._Camera, ui._UICamera.gameObject.AddComponent<Camera>());
        ui._Camera.orthographicSize = 1f;
        uiRoot.transform.localScale = Vector3.one * (2f / Screen.height);
        // the login's tips start hidden, the refusal's text lies under its tip; each tip's button closes it (CloseTips),
        // the full server's tip also offers another server (ShowSelectServer)
        login.mAuthenTips.SetActive(false);
        login.mServerFullTips.SetActive(false);
        login.tipsText.transform.parent = login.mAuthenTips.transform;
        Button(Child(login.mAuthenTips.transform, "CloseButton"), login, "CloseTips");
        Button(Child(login.mServerFullTips.transform, "CloseButton"), login, "CloseTips");
        Button(Child(login.mServerFullTips.transform, "SelectServer"), login, "ShowSelectServer");
        // the anti-addiction tip: its text, and its button that closes it (CloseChinaLimitTips)
        ui.mChinaLimitTipsLab.transform.parent = ui.FCM.transform;
        GameObject fcmClose = Child(ui.FCM.transform, "CloseButton");
        fcmClose.AddComponent<BoxCollider>();
        UIEventListener.Get(fcmClose).onClick = delegate (GameObject go)
        {
            ui.uiToui(new InterSource.Msgparam(InterSource.MsgCode.CloseChinaLimitTips, null));
        };

        // the map camera (Camera.main), showing the map (DisplayMap.entermap finds DisplayGround on it) and handing on the
        // taps on it (MouseEventDispatch); made after the UI
        // root, so that the engine links its controllers' UIMsgReceive fields to the UI root's
        GameObject mapCamera = Inactive("Main Camera");
        mapCamera.tag = "MainCamera";
        mapCamera.AddComponent<Camera>().orthographicSize = 0.5f;   // the map's zoom, in the game's range (UISettingPanel: 0.2-0.7)
        mapCamera.AddComponent<DisplayGround>();
        mapCamera.AddComponent<MouseEventDispatch>();

        // the network events' receiver, handing them on to the UI and the game
        GameObject net = Inactive("BasicRecver");
        net.AddComponent<BasicRecver>();

        // the left top (portrait, level, combat power, mode, VIP, ...): one object the rotary and the map both name
        LeftTopController leftTop = Child<LeftTopController>(uiRoot, "LeftTop");
        ui.Rotary._LeftTopController = Use(ui.Rotary._LeftTopController, leftTop);
        mapCamera.GetComponent<DisplayGround>()._LeftTopController = Use(mapCamera.GetComponent<DisplayGround>()._LeftTopController, leftTop);

        // the dungeon's task list beside the task trace (FBTaskPanel.Instance: window 111, talk 1000 on; its grid shows in
        // its content), with the widgets it copies: a label, a progress bar, a row of items (and the row's item)
        FBTaskPanel fbTask = Child<FBTaskPanel>(uiRoot, "FBTaskPanel");
        fbTask.widgetGrid.transform.parent = fbTask.content.transform;
        fbTask.labelPrefab = Use(fbTask.labelPrefab, Child<FBTaskLabel>(fbTask, "labelPrefab"));
        fbTask.progressBarPrefab = Use(fbTask.progressBarPrefab, Child<FBTaskProgressBar>(fbTask, "progressBarPrefab"));
        fbTask.itemRowPrefab = Use(fbTask.itemRowPrefab, Child<FBTaskItemRow>(fbTask, "itemRowPrefab"));
        Templates(fbTask.itemRowPrefab, ((FBTaskItemRow)fbTask.itemRowPrefab).itemPrefab);
        Templates(fbTask, fbTask.labelPrefab, fbTask.progressBarPrefab, fbTask.itemRowPrefab);

        // the notices at the top of the screen (NewFunctionPanel on "ui32769": the server's notices and the achievements
        // reached, copied from its notice), lined up by NewFunctionNoticeController
        NewFunctionPanel notices = Child<NewFunctionPanel>(uiRoot, "NewFunctionPanel");
        notices.gameObject.AddComponent<NewFunctionNoticeController>();
        notices.prefab.AddComponent<NewFunctionNotice>();
        Templates(notices, notices.prefab);

        GameObject[] roots = new GameObject[] { game, sdk, mapCamera, uiRoot, net };
        LinkOnes(roots, ui);
        MainScreen(ui, game);

        // what the scene's objects carry beside the scripts: the sound players' audio sources, the
        // reward list's panel, the rotary's first button's sprite
        foreach (GameObject root in roots)
        {
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (script is GetItemSound || script is NpcTalkSound || script is LevelUpHDTSSound || script is SkillSound)
                {
                    script.gameObject.AddComponent<AudioSource>();
                    foreach (FieldInfo clip in script.GetType().GetFields())
                    {
                        if (clip.FieldType == typeof(AudioClip))
                        {
                            clip.SetValue(script, Resources.Load(clip.Name, typeof(AudioClip)));   // its sounds (blank)
                        }
                    }
                }
            }
        }
        ui._dialogController.mRewardImgListTran.gameObject.AddComponent<UIPanel>();
        mapCamera.GetComponent<DisplayGround>().littleMapCamera.gameObject.AddComponent<Camera>();   // the little map's camera
        uiRoot.AddComponent<AudioSource>();   // the UI's sounds (Global.OpenCloseSound, ...)
        // the chat's line for an item or money gained or spent, which ChatMessage copies: a TipsLabel, kept out of the scene
        TipsLabel tipsLabel = ui._ChatMessage.TipsLabel.AddComponent<TipsLabel>();
        tipsLabel.msg = Use(tipsLabel.msg, ui._ChatMessage);
        ui._ChatMessage.TipsLabel.transform.parent = Inactive("ChatTipsLabel").transform;
        ui.Rotary.ButtonRotary_1.gameObject.AddComponent<UISprite>();
        foreach (GameObject go in roots)
        {
            go.SetActive(true);
        }
        return roots;
    }

    // The main screen's controls: the rotary's buttons, the left top's, ... with the links to their handlers.
    private static void MainScreen(UIMsgReceive ui, GameObject game)
    {
        // the rotary: three skill slots under each of its three groups, the normal attack, the quick slot
        RotaryContrillers rotary = ui.Rotary;
        Transform[] groups = { rotary.ButtonRotary_1, rotary.ButtonRotary_2, rotary.ButtonRotary_3 };
        for (int i = 0; i < 9; i++)
        {
            rotary.ButtonTrans.Add(RotaryButton(Child(groups[i / 3], "Skill" + i), rotary));
        }
        rotary.ButtonTrans.Add(RotaryButton(rotary.AttackButton, rotary));
        rotary.ButtonTrans[9].isRotateContriller = false;   // the attack button's own script takes its presses
        AttactButton attack = rotary.AttackButton.AddComponent<AttactButton>();
        attack.rotaryContrillers = Use(attack.rotaryContrillers, rotary);
        attack.rotaryButton = Use(attack.rotaryButton, rotary.ButtonTrans[9]);
        rotary.ButtonTrans.Add(RotaryButton(rotary.mQuickButton.gameObject, rotary));
        rotary.ButtonTrans[10].isQuickButton = true;
        rotary.tip1.AddComponent<UISprite>();
        Templates(rotary, rotary.ringEffect);   // the ring a skill button copies while its skill is on (each button's, at Start)
        rotary.ButtonRotary_2.gameObject.AddComponent<UIWidget>();
        rotary.ButtonRotary_3.gameObject.AddComponent<UIWidget>();

        // the left top: a digit sprite for each digit of the combat power; its buttons
        LeftTopController leftTop = rotary._LeftTopController;
        for (int i = 0; i < 10; i++)
        {
            leftTop.powerSpriteList.Add(Child(leftTop, "Power" + i).AddComponent<UISprite>());
        }
        Button(leftTop.Portrait, leftTop, "OpenAttribute");
        Button(leftTop.VipButtonBg, leftTop, "OpenVIP");
        Button(Child(leftTop, "Recharge"), leftTop, "OpenChongzhiJiemian");
        Button(leftTop.TsakButton, leftTop, "TeamClick");
        Button(Child(leftTop, "SmallAssistant"), leftTop, "SmallAssistantClick");
        Button(leftTop.PeaceMode, leftTop, "ShowModePanel");
        CodeButton(leftTop.mEveryDayButton, ui, "OpenActive 0");
        CodeButton(leftTop.mActivityButton, ui, "OpenActive 1");
        CodeButton(Child(leftTop, "SmallMenu1"), ui, "SmallMenu1");
        CodeButton(Child(leftTop, "SmallMenu2"), ui, "SmallMenu2");

        // the hook button: its sprite starts as "start hooking" (zdzd)
        HookController hook = game.GetComponent<HookController>();
        hook.mHookButtonSP = Use(hook.mHookButtonSP, rotary.mHookButton.gameObject.AddComponent<UISprite>());
        hook.mHookButtonSP.spriteName = "zdzd";
        Button(rotary.mHookButton, hook, "Hook");

        // the game panel: the joystick, the mail, JYL and trade icons (hidden until mail, UpdateEmailTips, or an invitation,
        // ShowJYLIcon or ShowTransactionIcon, shows them); the little map's red dot and other-activities button likewise
        // (SetActivityParam, OtherActivity; the button opens 每日活动 as the left top's does); the experience bar's
        // separator, which it copies
        GamePanelController panel = ui._GamePanelController;
        Templates(panel.experiencePanel, panel.experiencePanel.jiange);
        panel.Joystick.AddComponent<BoxCollider>();
        panel.Joystick.AddComponent<UIJoystick>().radius = 80f;
        Button(panel.mYouJianIcon, panel, "OpenEmail");
        Button(panel.mJYLIcon, panel, "OnJYLIconClick");
        Button(panel.mTransactionIcon, panel, "OnTransactionClick");
        panel.mJYLIcon.SetActive(false);
        panel.mTransactionIcon.SetActive(false);
        panel.mYouJianIcon.SetActive(false);
        ui.littleMap.mActivityTip.SetActive(false);
        ui.littleMap.mOtherActivity.SetActive(false);
        CodeButton(ui.littleMap.mOtherActivity, ui, "OpenActive 0");

        // the chat: the settings button, the line a chat message is shown with (a template, kept under a hidden holder so
        // that its copies show: a line of the small chat, its label sized to be tapped)
        ChatMessage chat = ui._ChatMessage;
        Button(Child(chat, "SettingButton"), chat, "OpenSetting");
        ChatText line = chat.ChatText.AddComponent<ChatText>();
        Templates(line, line.emoOrigin);   // the face a line copies for each face in its text (so does the trumpet's line)
        Templates(chat.trumpet.chatText, chat.trumpet.chatText.emoOrigin);
        line.type = ChatText.Type.LittleChat;
        line.label.gameObject.AddComponent<BoxCollider>();
        Templates(chat, chat.ChatText);
        // the chat's tip of a gain or loss (money, rune pieces): the prefab that ChatMessage.InitTips clones (src/Resources)
        chat.TipsLabel = Use(chat.TipsLabel, (GameObject)Resources.Load("TipsLabel"));

        // the little map's button that folds the map (on its release); the task trace's labels, each starting its task
        LittleMapSendMsg pickUp = Child<LittleMapSendMsg>(ui.littleMap, "PickUpButton");
        pickUp.target = Use(pickUp.target, ui.littleMap.gameObject);
        pickUp.functionName = "PickUpMapPanel";
        pickUp.gameObject.AddComponent<BoxCollider>();
        // the windows that a uiToui code opens and no code sends the code for: a button each (on the little map, the
        // chat, the task trace, the game panel)
        foreach (string code in new string[] { "OpenSevenDaysGift", "OpenDailySignReward", "OpenOnlineReward 0", "OpenGrowthFund",
            "OpenActivityReward 0", "OpenAttackList", "OpenGameShop", "OpenSpringFashion", "LotteryActivityOn", "FameHallButtonClick",
            "MoneyShopMsg", "VIPDiscountShopMsg", "DiscountShoppingLaunch" })
        {
            CodeButton(Child(ui.littleMap, code.Split(' ')[0]), ui, code);
        }
        // the two gift windows whose code carries another number: the online reward (2), the total recharge (1)
        foreach (string code in new string[] { "OpenOnlineReward 2", "OpenActivityReward 1" })
        {
            CodeButton(Child(ui.littleMap, code), ui, code);
        }
        CodeButton(chat.ChatButton, ui, "EnterChat");
        CodeButton(Child(chat, "EquipTipButton"), ui, "IntoEquip");
        CodeButton(Child(ui._LoginController.mTaskLabels, "TaskButton"), ui, "TaskBtnClick");
        CodeButton(Child(panel, "JoystickButton"), ui, "JystOpen");
        TaskLabelData tasks = ui._LoginController.mTaskLabels;
        tasks.tasklabels = new List<UILabel> { tasks.startLabel, Child<UILabel>(tasks, "taskLabel") };
        foreach (UILabel label in tasks.tasklabels)
        {
            Button(label, tasks, "StartToGetTask");
        }

        // the item tip: a page each for the item and the two it is compared with, each with its name, power, box, lines of
        // text and separators, four gem holes, the upgrade crowns and count; the buttons the windows ask it for
        ItemTipPanel tip = ui.itemTipPanel;
        Transform[] pages = { tip.mLabelTipDataBG_One, tip.mLabelTipDataBG_Two, tip.mLabelTipDataBG_Three };
        GameObject[] tipObjects = { tip.mTip_Obj_One, tip.mTip_Obj_Two, tip.mTip_Obj_Three };
        List<UILabel>[] lines = { tip.mLabelTipData_One, tip.mLabelTipData_Two, tip.mLabelTipData_Three };
        List<UISprite>[] separators = { tip.mSeparated_One, tip.mSeparated_Two, tip.mSeparated_Three };
        List<Transform>[] stones = { tip.mStoneItemList_One, tip.mStoneItemList_Two, tip.mStoneItemList_Three };
        List<UISprite>[] rings = { tip.mStoneItemRingList_One, tip.mStoneItemRingList_Two, tip.mStoneItemRingList_Three };
        List<UITexture>[] stoneIcons = { tip.mStoneItemTextureList_One, tip.mStoneItemTextureList_Two, tip.mStoneItemTextureList_Three };
        List<UISprite>[] crowns = { tip.mUpgradeCountList_One, tip.mUpgradeCountList_Two, tip.mUpgradeCountList_Three };
        UILabel[] upgrades = { tip.mLabelUpgradeCount_One, tip.mLabelUpgradeCount_Two, tip.mLabelUpgradeCount_Three };
        for (int i = 0; i < 3; i++)
        {
            pages[i].SetParent(tipObjects[i].transform, false);     // a page's texts show and hide with it
            upgrades[i].transform.SetParent(pages[i], false);
            tip.mLabel_Item_Name.Add(Child<UILabel>(pages[i], "Name"));
            tip.mLabel_Item_Power.Add(Child<UILabel>(pages[i], "Power"));
            tip.mLabel_Item_PowerTips.Add(Child(pages[i], "PowerTips"));
            tip.mCubeBoxList.Add(Child<UISprite>(pages[i], "Box"));
            lines[i].Add(Child<UILabel>(pages[i], "Line"));
            separators[i].Add(Child<UISprite>(pages[i], "Separator"));
            for (int j = 0; j < 4; j++)
            {
                stones[i].Add(Child(pages[i], "Stone" + j).transform);
                rings[i].Add(Child<UISprite>(stones[i][j], "Ring"));
                stoneIcons[i].Add(Child<UITexture>(stones[i][j], "Icon"));
            }
            for (int j = 0; j < 5; j++)
            {
                crowns[i].Add(Child<UISprite>(pages[i], "Crown" + j));
            }
        }
        foreach (string name in new string[] { "UseButton", "SellButton", "DressButton", "UndressButton", "ResurrectionButton",
            "PutToEquipButton", "BreakDownButton", "PutTransactionButton" })
        {
            tip.ButtonArr.Add(Child<ItemTipButtonMsg>(tip.ButtonGrid, name));
        }
        tip.gameObject.SetActive(false);

        // the NPC dialog (hidden until an NPC talks): its scrolled content, its close button
        DialogController dialog = ui._dialogController;
        dialog.mContent.AddComponent<UIScrollView>();
        dialog.mContent.AddComponent<UIPanel>();
        Templates(dialog, dialog.mRewardImgPref);   // a task's reward, which it copies
        Button(Child(dialog, "CloseButton"), dialog, "CloseButtonClicked");
        // the task's part of the dialog (shown when the NPC offers or takes a task): its button (take / hand in) with its label
        dialog.mButtonStateImg.transform.parent = dialog.mTaskPanel.transform;
        dialog.mButtonTaskLabel.transform.parent = dialog.mButtonStateImg.transform;
        Button(dialog.mButtonStateImg, dialog, "GetTaskButton");
        dialog.gameObject.SetActive(false);

        // the confirm window and the help panel start hidden; their buttons
        Button(ui.confirmWindow.mEnterTitleLabel, ui.confirmWindow, "PressOK");
        Button(ui.confirmWindow.mCloseTitleLabel, ui.confirmWindow, "PressCancle");
        ui.confirmWindow.gameObject.SetActive(false);
        Button(Child(ui.HelpPanel, "CloseButton"), ui.HelpPanel, "Close");
        ui.HelpPanel.gameObject.SetActive(false);
        // another player's portrait (shown when he is the target), hidden at start: his name, level, HP and MP in it, its menu
        // button, its menu (add him as a friend, join his team, invite him to one, trade, view, whisper) hidden, its close button
        OtherPlayerStatus other = ui.OplayerS;
        foreach (UILabel label in new UILabel[] { other.Label_name, other.Label_level, other.lblHp, other.lblMp })
        {
            label.transform.SetParent(other.PortraitPanel.transform, false);
        }
        other.BgCollider = other.PortraitPanel.gameObject.AddComponent<BoxCollider>();
        Button(other.OtherButtonBt, other, "OtherButton");
        foreach (string function in new string[] { "InFriend", "InTeam", "Team", "TransactionClick", "CheckEquip", "PrivateTask" })
        {
            Button(Child(other.OtherButtonPanel.transform, function), other, function);
        }
        Button(Child(other.PortraitPanel, "CloseButton"), other, "CloseButton");
        other.OtherButtonPanel.SetActive(false);
        other.PortraitPanel.gameObject.SetActive(false);

        // the NPC talk's tip panels start hidden: the first shown wakes as CommonTipPanel.instance, with the task data; the
        // buttons, items and icons each copies
        foreach (CommonTipPanel tips in new CommonTipPanel[] { ui.commonTipPanel, ui._dialogControllerSpecial })
        {
            Templates(tips, tips.buttonPrefab, tips.itemPrefab, tips.iconSpritePre);
        }
        ui.commonTipPanel.gameObject.SetActive(false);
        ui._dialogControllerSpecial.gameObject.SetActive(false);
    }

    // A button sending a uiToui code (UIMsgReceive.SendCode, through ButtonMsg).
    private static void CodeButton(GameObject button, UIMsgReceive ui, string code)
    {
        ButtonMsg message = button.AddComponent<ButtonMsg>();
        message.target = Use(message.target, ui.gameObject);
        message.functionName = "SendCode";
        message.Msg = code;
        button.AddComponent<BoxCollider>();
    }

    private static RotaryButton RotaryButton(GameObject go, RotaryContrillers rotary)
    {
        go.AddComponent<BoxCollider>();
        RotaryButton button = go.AddComponent<RotaryButton>();
        button.rotaryContrillers = Use(button.rotaryContrillers, rotary);
        button.ActiveRingEffect = Use(button.ActiveRingEffect, null);
        button.ringEffect = Use(button.ringEffect, rotary.ringEffect);
        return button;
    }

    // A new child object of parent.
    private static GameObject Child(Component parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    private static T Child<T>(Component parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    private static T Child<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent.transform, name).AddComponent<T>();
    }

    // The templates a script copies (Instantiate), under a hidden holder of its object, so that only their copies show.
    private static void Templates(Component owner, params UnityEngine.Object[] templates)
    {
        Transform holder = Child(owner, "prefabs").transform;
        holder.gameObject.SetActive(false);
        foreach (UnityEngine.Object template in templates)
        {
            (template is GameObject ? ((GameObject)template).transform : ((Component)template).transform).parent = holder;
        }
    }

    // A button of the scene: a click on it sends functionName to target's object (UIButtonMessage).
    private static void Button(Component button, Component target, string functionName)
    {
        Button(button.gameObject, target, functionName);
    }

    private static void Button(GameObject button, Component target, string functionName)
    {
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target.gameObject;
        message.functionName = functionName;
        button.AddComponent<BoxCollider>();
    }

    private static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // The scene's link instead of the engine's stand-in object for it.
    private static T Use<T>(T wired, T linked) where T : UnityEngine.Object
    {
        if (wired != null && wired != linked)
        {
            UnityEngine.Object.DestroyImmediate(wired is Component ? ((Component)(object)wired).gameObject : (GameObject)(object)wired);
        }
        return linked;
    }

    // The scene holds one of each of the game's panels and controllers its objects' scripts hold (the UI root's first; a
    // type one script holds twice is not one): every field of the scene that names such a type links to that one, instead
    // of the stand-in the engine made for it. (A field that names a script of a root object the engine links itself, when
    // that object is made before the field's.)
    private static void LinkOnes(GameObject[] roots, UIMsgReceive ui)
    {
        List<Component> holders = new List<Component>(ui.GetComponents<Component>());
        foreach (GameObject root in roots)
        {
            if (root != ui.gameObject)
            {
                holders.AddRange(root.GetComponents<Component>());
            }
        }
        Dictionary<Type, Component> ones = new Dictionary<Type, Component>();
        foreach (Component holder in holders)
        {
            Dictionary<Type, Component> held = new Dictionary<Type, Component>();
            List<Type> twice = new List<Type>();
            foreach (FieldInfo f in Serialized(holder.GetType()))
            {
                Component c = f.GetValue(holder) as Component;
                if (c == null || c.GetType().Assembly != typeof(UIMsgReceive).Assembly)
                {
                    continue;
                }
                if (held.ContainsKey(c.GetType()) && held[c.GetType()] != c)
                {
                    twice.Add(c.GetType());
                }
                held[c.GetType()] = c;
            }
            foreach (KeyValuePair<Type, Component> h in held)
            {
                if (!twice.Contains(h.Key) && !ones.ContainsKey(h.Key))
                {
                    ones[h.Key] = h.Value;
                }
            }
        }
        foreach (GameObject root in roots)
        {
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (script == null)
                {
                    continue;   // went with a stand-in replaced before
                }
                foreach (FieldInfo f in Serialized(script.GetType()))
                {
                    Component one;
                    if (ones.TryGetValue(f.FieldType, out one) && one != script)
                    {
                        f.SetValue(script, Use((Component)f.GetValue(script), one));
                    }
                }
            }
        }
    }

    // The fields a scene sets: public or [SerializeField], not [NonSerialized].
    private static List<FieldInfo> Serialized(Type type)
    {
        List<FieldInfo> fields = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    fields.Add(f);
                }
            }
        }
        return fields;
    }
}
