/*
 * The game's two scenes as Unity's build settings list them, built in code: 0 is the loading
 * scene, 1 the game scene. Only the fields that Unity's inspector sets are set here.
 */
using System;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using DoTweener;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Must equal "MapRoot/" plus the path BuildGame gives Add for the content; Program's scroll
    /// command finds the list by it, and finds nothing in the loading scene.
    /// </summary>
    public const string MapContentPath = "MapRoot/MapRroup/CyttingMapsScrollGroup/Viewport/Content";

    /// <summary>
    /// Paths under each barber's "barber_01", each given a SpriteRenderer. Order does not matter:
    /// Add creates a missing parent bare, and a later entry for that parent finds it and adds the
    /// component.
    /// </summary>
    static readonly string[] BarberParts =
    {
        "zhongkong/L_jiao", "zhongkong/R_jiao", "zhongkong/jianbang", "zhongkong/jianbang/R_shoubi",
        "zhongkong/jianbang/R_shoubi/shuzishou", "zhongkong/jianbang/L_shoubi", "zhongkong/jianbang/L_shoubi/jiandaoshou",
        "zhongkong/tou", "zhongkong/tou/zuiba", "zhongkong/tou/Hair", "zhongkong/duzhi",
    };

    /// <summary>
    /// The same for each customer's "Client_01", twelve parts with the customer's own names.
    /// </summary>
    static readonly string[] CustomerParts =
    {
        "zhongkong/L_jiao", "zhongkong/R_jiao", "zhongkong/jianbang", "zhongkong/jianbang/Y_R_shoubi",
        "zhongkong/jianbang/Y_R_shoubi/F_R_shou", "zhongkong/jianbang/Y_L_shoubi", "zhongkong/jianbang/Y_L_shoubi/F_L_shou",
        "zhongkong/F_tou", "zhongkong/F_tou/zuiba", "zhongkong/F_tou/Hair", "zhongkong/qunzi", "zhongkong/huabian",
    };

    public static void Register()
    {
        // Index 0 is the loading scene Program loads first, 1 the game scene.
        EngineHost.RegisterScene(0, BuildLoading);
        EngineHost.RegisterScene(1, BuildGame);
    }

    // Creates the object at path under parent (or a root), with its missing parents, and adds the components.
    static GameObject Add(Transform parent, string path, params Type[] components)
    {
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            // With no parent the first part is never looked up, so Add(null, name) always makes a
            // new root, even if one of that name exists; below a parent, existing children are
            // reused.
            Transform found = parent == null ? null : parent.Find(part);
            if (found != null)
            {
                go = found.gameObject;
            }
            else
            {
                go = new GameObject(part);
                go.transform.SetParent(parent, false);
            }
            parent = go.transform;
        }
        // Components go only on the last object of the path: for "LockMap/Button" the Button lands
        // on Button and LockMap stays bare.
        foreach (Type component in components)
        {
            go.AddComponent(component);
        }
        return go;
    }

    static void BuildLoading()
    {
        Add(null, "Main Camera", typeof(Camera));
        LoadingScene loading = Add(null, "Loading", typeof(LoadingScene)).GetComponent<LoadingScene>();
        loading.mySlider = Add(loading.transform, "Slider", typeof(Slider)).GetComponent<Slider>();
        Add(loading.mySlider.transform, "Persent", typeof(Text));
        // This object carries both SDKSupervisorDemo and DBManager; only the first is linked to
        // LoadingScene.
        loading._SDk = Add(null, "_SDk", typeof(SDKSupervisorDemo), typeof(DBManager)).GetComponent<SDKSupervisorDemo>();
        loading._GA = Add(null, "_GA", typeof(GameAnalytics)).GetComponent<GameAnalytics>();
    }

    static void BuildGame()
    {
        Add(null, "Main Camera", typeof(Camera));
        GameObject controller = Add(null, "GameController", typeof(GameController), typeof(Purchaser), typeof(AudioSource),
            typeof(WebRequestMonitor), typeof(MSoundManager));
        Add(controller.transform, "UICanvasPerLoadPool");
        MapRoot mapRoot = Add(null, "MapRoot", typeof(MapRoot)).GetComponent<MapRoot>();
        // Links the map root into the controller, as the inspector would.
        controller.GetComponent<GameController>().m_MapRoot = mapRoot;

        RectTransform content = (RectTransform)Add(mapRoot.transform, "MapRroup/CyttingMapsScrollGroup/Viewport/Content").transform;
        // Starting scroll offset; the scroll command overwrites this y.
        content.anchoredPosition = new Vector2(0, 7000);
        for (int map = 0; map < 4; map++)
        {
            GameObject item = Add(content, "MapGroupItem" + map, typeof(MapGroupItem));
            item.GetComponent<MapGroupItem>()._mapId = map;
            // Map 0 gets no LockMap, so only maps 1 to 3 carry a lock button.
            if (map != 0)
            {
                Transform button = Add(item.transform, "LockMap/Button", typeof(Button)).transform;
                Add(button, "Image", typeof(Image));
                Add(button, "levelUnLock", typeof(Text));
            }
            Add(item.transform, "BookSeat", typeof(Animation));
            // The press command targets this EventTrigger.
            Add(item.transform, "BookSeat/desk", typeof(EventTrigger));
            Add(item.transform, "BookSeat/bookNumBg/bookNum", typeof(Text));
            // Four tables per map, sixteen in all, each filled out by BuildTable.
            for (int table = 1; table <= 4; table++)
            {
                BuildTable(Add(item.transform, "table/table" + table, typeof(MineBarberCtrl)).transform);
            }
        }
    }

    static void BuildTable(Transform table)
    {
        Transform levelUp = Add(table, "levelUp", typeof(Button), typeof(Animation)).transform;
        Add(levelUp, "Image", typeof(Image));
        Add(levelUp, "levelUpTex");
        Add(levelUp, "lock");
        Add(levelUp, "tips", typeof(Text));
        Add(table, "ClickAddSpeed", typeof(Button));
        Transform tableRoot = Add(table, "tableRoot").transform;
        // Four tab images and four empty BarberSeat markers, numbered 1 to 4.
        for (int i = 1; i <= 4; i++)
        {
            Add(tableRoot, "tab" + i + "/Image", typeof(SpriteRenderer));
            Add(tableRoot, "BarberSeat" + i);
        }

        // One barber, Barber1, per table, against four customers below.
        Transform barber = Add(tableRoot, "Barber1", typeof(BarberBase), typeof(HCTweenLocalRotation)).transform;
        Add(barber, "bar/patientBar", typeof(Image));
        GameObject price = Add(barber, "priceTex", typeof(Text), typeof(HCTweenTextAlpha), typeof(HCTweenRectTranPosition));
        HCTweenRectTranPosition rise = price.GetComponent<HCTweenRectTranPosition>();
        // The price text rises from y 60 to 120 in half a second while the fade below takes its
        // alpha from 1 to 0 over the same time.
        rise.from = new Vector2(0, 60);
        rise.to = new Vector2(0, 120);
        rise.duration = 0.5f;
        HCTweenTextAlpha fade = price.GetComponent<HCTweenTextAlpha>();
        // These equal HCTweenTextAlpha's field defaults, so they only restate them.
        fade.from = 1f;
        fade.to = 0f;
        fade.duration = 0.5f;
        Add(barber, "barber_01", typeof(Animator));
        foreach (string part in BarberParts)
        {
            Add(barber, "barber_01/" + part, typeof(SpriteRenderer));
        }

        for (int i = 1; i <= 4; i++)
        {
            Transform customer = Add(tableRoot, "Customer" + i, typeof(CustomBase)).transform;
            Add(customer, "Client_01", typeof(Animator));
            foreach (string part in CustomerParts)
            {
                Add(customer, "Client_01/" + part, typeof(SpriteRenderer));
            }
        }
    }
}
