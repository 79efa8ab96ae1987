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
        // the UI's camera: the UICamera's object carries it (UICamera.mainCamera)
        ui._Camera = Use(ui._Camera, ui._UICamera.gameObject.AddComponent<Camera>());

        // the map camera (Camera.main), showing the map (DisplayMap.entermap finds DisplayGround on it); made after the UI
        // root, so that the engine links its controllers' UIMsgReceive fields to the UI root's
        GameObject mapCamera = Inactive("Main Camera");
        mapCamera.tag = "MainCamera";
        mapCamera.AddComponent<Camera>();
        mapCamera.AddComponent<DisplayGround>();

        // the network events' receiver, handing them on to the UI and the game
        GameObject net = Inactive("BasicRecver");
        net.AddComponent<BasicRecver>();

        GameObject[] roots = new GameObject[] { game, sdk, mapCamera, uiRoot, net };
        LinkOnes(roots, ui);

        // what the scene's objects carry beside the scripts: the sound players' audio sources, the hook button's
        // collider, the reward list's panel, the rotary's first button's sprite
        foreach (GameObject root in roots)
        {
            foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (script is GetItemSound || script is NpcTalkSound || script is LevelUpHDTSSound || script is SkillSound)
                {
                    script.gameObject.AddComponent<AudioSource>();
                }
            }
        }
        game.GetComponent<HookController>().mHookButtonSP.gameObject.AddComponent<BoxCollider>();
        ui._dialogController.mRewardImgListTran.gameObject.AddComponent<UIPanel>();
        ui.Rotary.ButtonRotary_1.gameObject.AddComponent<UISprite>();
        foreach (GameObject go in roots)
        {
            go.SetActive(true);
        }
        return roots;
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
