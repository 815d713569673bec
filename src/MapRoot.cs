/*
 * Runs the map list screen: it loads the hair style sprites and a hair effect prefab, initializes
 * every MapGroupItem under the scroll content, and every half second derives the visible map id
 * from the content's scroll position and broadcasts it as SetMapIdEvent.
 */
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class MapRoot : MonoBehaviour
{
    /// <summary>
    /// Read-only access to the hair effect prefab loaded in Awake.
    /// </summary>
    public GameObject mHairEfectPerObj { get { return HairEfectPerObj; } }

    private LogicScheduler _mScheduler; //计时器
    List<MapGroupItem> MapGroupItemList;

    private CEventObj ceObj = new CEventObj();

    BaseBuff buff;
    System.TimeSpan ts;

    private List<List<Button>> LevelUpBtnList;
    public Dictionary<string, Sprite> spriteDic;
    private RectTransform ContentRoot;

    private GameObject HairEfectPerObj;
    // Use this for initialization
    void Awake()
    {
        SetMapIdButton();
        LoadSprite();

        HairEfectPerObj = Resources.Load<GameObject>("Prefabs/PerEffects/hair_some");
    }

    //理发馆配置
    public void initMapRoot()
    {
        MapGroupItemList = new List<MapGroupItem>();
        LevelUpBtnList = new List<List<Button>>();
        _mScheduler = GameController._instance.mLogicScheduler;
        // Map groups are found by name MapGroupItem0 up to MapNum - 1; initMapId runs before its
        // LevelUpBtnList is read, because initMapId replaces that list with a new one.
        for (int i = 0; i < GameDataUtils.MapNum; i++)
        {

            MapGroupItem t = transform.Find("MapRroup/CyttingMapsScrollGroup/Viewport/Content/MapGroupItem" + i).GetComponent<MapGroupItem>();
            t.initMapId();
            MapGroupItemList.Add(t);
            LevelUpBtnList.Add(MapGroupItemList[i].LevelUpBtnList);
        }
        ContentRoot = transform.Find("MapRroup/CyttingMapsScrollGroup/Viewport/Content").GetComponent<RectTransform>();
    }

    public void SetMapIdButton()
    {
        // Thresholds on the content's y position; later checks override earlier ones, so y = 3000
        // passes the 6700 and 4750 checks and yields map 2, while y between 6700 and 6850 keeps
        // the previous MapId.
        if (ContentRoot.anchoredPosition.y > 6850)
        {
            ceObj.MapId = 0;
        }
        if (ContentRoot.anchoredPosition.y < 6700)
        {
            ceObj.MapId = 1;
        }
        if (ContentRoot.anchoredPosition.y < 4750)
        {
            ceObj.MapId = 2;
        }
        if (ContentRoot.anchoredPosition.y < 2900)
        {
            ceObj.MapId = 3;
        }
        // The event is sent on every run, even when MapId did not change, and the method then
        // reschedules itself under one fixed key.
        CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetMapIdEvent", ceObj);

        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            SetMapIdButton();
        }, 0.5f, "SetMapIdEventSchedule");
    }

    #region -------------加载hair图片--------------
    //加载hair图片
    public void LoadSprite()
    {
        spriteDic = new Dictionary<string, Sprite>();
        List<string> SpriteType = new List<string>();
        // Builds 64 ids of the form ij-k for i, j and k in 1 to 4, e.g. 12-3.
        for (int i = 1; i <= 4; i++)
        {
            for (int j = 1; j <= 4; j++)
            {
                for (int k = 1; k <= 4; k++)
                {
                    string id = i + "" + j + "-" + k;
                    SpriteType.Add(id);
                }
            }
        }

        for (int i = 0; i < SpriteType.Count; i++)
        {
            spriteDic.Add(SpriteType[i], PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), SpriteType[i]));
        }

        // The single-digit ids 1-1 and 1-2 are added separately; they cannot collide with the
        // generated two-digit ids, which Dictionary.Add would reject, so spriteDic ends with 66
        // entries.
        spriteDic.Add("1-1", PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), "1-1"));
        spriteDic.Add("1-2", PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), "1-2"));
    }
    #endregion

    #region -------------buff相关----------------------

    public void ReduceAllBuffTime()
    {

    }
    #endregion


}
