/*
 * Drives one customer figure at a table. Awake caches the body-part SpriteRenderers under the
 * Client_01 rig, the object's RectTransform and starting anchored position, and parses seatId from
 * the object name. SetCurrentCustomer moves the customer back to that start, gives it a random
 * look through BuildClient and calls Walk. CustomMove then steps it along x, rescheduling itself
 * on the game's logic scheduler every 0.01 s until it passes the target, and then invokes
 * Walkfinish. Walk sets that callback to Wait, which seats the customer and enables cutting;
 * WalkfinishSeatNUll replaces it before Leave, so that walking back out frees the seat in the
 * shared list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using CommonWorkFlow;
using System;

public class CustomBase : MonoBehaviour
{
    public float seatfaceAngle = 0;//顾客坐在椅子上面对的角度
    public float IncomefaceAngle = 0;//顾客来的时候面对的角度
    public float OutfaceAngle = 0;//顾客走向门口面对的角度
    private BaseCustomerInfo customer;
    private RectTransform _selfRect;
    private Vector2 _targetPos;
    [HideInInspector]
    public Image patientBar;
    private float _delayTime;
    private Vector2 _beginPos;
    private string _tableID;//记录桌号

    /// <summary>
    /// Created in Start from the map root's hair effect prefab. It is used only by
    /// PlayCuttingEffects and StopCuttingEffect.
    /// </summary>
    private HairParticleSystemCtrl HairSyteEffectCtrl;
    private Callback _walkfinish;
    /// <summary>
    /// CustomMove invokes this once the target x is reached or passed. Walk sets it to Wait, and
    /// WalkfinishSeatNUll sets it to the seat-freeing callback used on the way out.
    /// </summary>
    public Callback Walkfinish { get { return _walkfinish; } set { _walkfinish = value; } }
    public int seatId = 0;//顾客的用来区别哪个顾客的ID,为了根本客人后续的理发动作而存的值
    [HideInInspector]
    public bool isCanCut = false;//判断能否剪发
    /// <summary>
    /// Set to true by WalkfinishSeatNUll and cleared only when the leave walk reaches _beginPos.
    /// </summary>
    public bool isLeave;
    private int localSeatIndex;//椅子索引
    /// <summary>
    /// The distance in anchored-position units that each CustomMove step covers; AddSpeed can
    /// change it for a while.
    /// </summary>
    private float moveSpeed;//移动速度
    private Animator animatorCtrl;                //存储状态机管理器


    //组件
    private SpriteRenderer LeftFootImage;//左脚

    private SpriteRenderer RightFootImage;//右脚

    private SpriteRenderer PantsSkirtImage;//裤子，裙子

    private SpriteRenderer LeftHandImage;//左手

    private SpriteRenderer RightHandImage;//右手

    private SpriteRenderer LeftArmImage;//左手臂

    private SpriteRenderer RightArmImage;//右手臂

    private SpriteRenderer ShoulderImage;//肩膀

    private SpriteRenderer MouthImage;//嘴巴

    private SpriteRenderer HairStyleImage;//头发
    private SpriteRenderer LaceImage;//裤子上的花边

    private SpriteRenderer faceImage;//脸

    [SerializeField]
    private int _mapId;
    private List<bool> _barBerSeatFormBarber;
    private int _localSeatIndexFormBarber;
    private float tempMoveSpeed;
    /// <summary>
    /// At 1 each step moves toward smaller x, at -1 toward larger x. Walk and Leave pick the sign
    /// from the table ID.
    /// </summary>
    private int dretion = 1;
    /// <summary>
    /// The speed given to SetCurrentCustomer; AddSpeed puts it back when its timer ends.
    /// </summary>
    private float originalSpeed;
    private float inOutAngle = 135f;
    private float turnAngle = 1f;//顾客的转身时间，介绍客人时使用

    void Awake()
    {
        // All of these child paths are fixed. If one is renamed, Find returns null and the
        // GetComponent call on it throws.
        animatorCtrl = transform.Find("Client_01").GetComponent<Animator>();

        LeftFootImage = transform.Find("Client_01/zhongkong/L_jiao").GetComponent<SpriteRenderer>();
        RightFootImage = transform.Find("Client_01/zhongkong/R_jiao").GetComponent<SpriteRenderer>();
        LeftHandImage = transform.Find("Client_01/zhongkong/jianbang/Y_R_shoubi/F_R_shou").GetComponent<SpriteRenderer>();
        RightHandImage = transform.Find("Client_01/zhongkong/jianbang/Y_L_shoubi/F_L_shou").GetComponent<SpriteRenderer>();
        LeftArmImage = transform.Find("Client_01/zhongkong/jianbang/Y_L_shoubi").GetComponent<SpriteRenderer>();
        RightArmImage = transform.Find("Client_01/zhongkong/jianbang/Y_R_shoubi").GetComponent<SpriteRenderer>();
        ShoulderImage = transform.Find("Client_01/zhongkong/jianbang").GetComponent<SpriteRenderer>();
        MouthImage = transform.Find("Client_01/zhongkong/F_tou/zuiba").GetComponent<SpriteRenderer>();
        HairStyleImage = transform.Find("Client_01/zhongkong/F_tou/Hair").GetComponent<SpriteRenderer>();
        PantsSkirtImage = transform.Find("Client_01/zhongkong/qunzi").GetComponent<SpriteRenderer>();
        LaceImage = transform.Find("Client_01/zhongkong/huabian").GetComponent<SpriteRenderer>();
        faceImage = transform.Find("Client_01/zhongkong/F_tou").GetComponent<SpriteRenderer>();

        _selfRect = transform.GetComponent<RectTransform>();
        // Everything after the first eight characters of the name is read as the number. For
        // example, "Customer3" gives seatId 3.
        seatId = int.Parse(transform.name.Substring(8));
        // Captured once here. SetCurrentCustomer jumps back to this point, and Leave walks back to
        // it.
        _beginPos = _selfRect.anchoredPosition;
    }

    void Start()
    {
        
        // SetParent with worldPositionStays false keeps the prefab's local placement relative to
        // this customer.
        HairSyteEffectCtrl = GameObject.Instantiate(GameController._instance.m_MapRoot.mHairEfectPerObj, Vector3.zero, Quaternion.identity).GetComponent<HairParticleSystemCtrl>();
        HairSyteEffectCtrl.transform.SetParent(this.transform, false);
    }

    public void BuildClient()
    {
        // The integer Range excludes its upper bound, so only 0, 1 and 2 occur, and exactly one
        // branch runs.
        int sexIndex = UnityEngine.Random.Range(0, 3);
        if (sexIndex == 0)
        {
            ManClientChangeColor();
        }
        if (sexIndex == 1 )
        {
            WomanClientChaneColor();
        }
        if (sexIndex == 2)
        {
            neutralClientChangeColor();
        }
    }

    public void ChangeHairStyle()
    {
        // _tableID must already be set by GetTableIdMapId. For example, "table3" gives 3, and
        // hairStyleLevel entry 2 is read.
        int table = int.Parse(_tableID.Substring(5));
        int _hairStyleLevel = GameDataUtils.hairStyleLevel[table -1];
        // This yields 1 to level+1. With level 2, the numbers 1, 2 or 3 are possible.
        int nowHairstNnum = UnityEngine.Random.Range(1, _hairStyleLevel+2 );
        // The key is map+1, then table, then "-" and the number. For example, map 0, table 3 and
        // number 2 give "13-2"; a missing key throws in the dictionary lookup.
        string str = ((_mapId+1).ToString() + (table).ToString() + "-" + (nowHairstNnum));
        HairStyleImage.color = Color.white;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic[str];
    }

    //给顾客随机配色
    public void ManClientChangeColor()
    {
        // Indices 16 to 39. The woman and neutral variants use 40 to 63 and 64 to 87, so the three
        // palettes never overlap.
        PeopleSkinClothesColorInfo RGBColor = GameDataUtils.SkinClothesColorInfoList[UnityEngine.Random.Range(16, 40)];

        LaceImage.gameObject.SetActive(false);
        PantsSkirtImage.gameObject.SetActive(false);
        // The hair color matters beyond looks: PlayCuttingEffects uses it to color the particles.
        HairStyleImage.color = Color.black;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-1"];
        changeColor(RGBColor);
    }
    public void WomanClientChaneColor()
    {
        PeopleSkinClothesColorInfo RGBColor = GameDataUtils.SkinClothesColorInfoList[UnityEngine.Random.Range(40, 64)];

        LaceImage.gameObject.SetActive(true);
        PantsSkirtImage.gameObject.SetActive(true);
        LaceImage.color = RGBColor.decorateColorStr;
        PantsSkirtImage.color = RGBColor.pantsAndSkirtColorStr;

        HairStyleImage.color = Color.white;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-2"];

        changeColor(RGBColor);
    }

    public void neutralClientChangeColor()
    {
        PeopleSkinClothesColorInfo RGBColor = GameDataUtils.SkinClothesColorInfoList[UnityEngine.Random.Range(64, 88)];
        PantsSkirtImage.gameObject.SetActive(true);

        LaceImage.gameObject.SetActive(false);
        HairStyleImage.color = Color.black;
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic["1-1"];

        changeColor(RGBColor);
    }

    /// <summary>
    /// 改变顾客身体颜色
    /// </summary>
    public void changeColor(PeopleSkinClothesColorInfo colorInfo)
    {
        // Skin color goes to the face and both hands, body color to the shoulders, arm color to
        // both arms, and pants color to both feet. The caller sets the lace, skirt and hair.
        MouthImage.color = colorInfo.mouthColorStr;
        faceImage.color = colorInfo.skinColorStr;
        LeftHandImage.color = colorInfo.skinColorStr;
        RightHandImage.color = colorInfo.skinColorStr;

        ShoulderImage.color = colorInfo.bodyColorStr;
        LeftArmImage.color = colorInfo.armColorStr;
        RightArmImage.color = colorInfo.armColorStr;
        LeftFootImage.color = colorInfo.pantsAndSkirtColorStr;
        RightFootImage.color = colorInfo.pantsAndSkirtColorStr;

    }
    /// <summary>
    /// Looks up pictureName in the atlas at the people hair style pack path, through
    /// PPTextureManage.
    /// </summary>
    public Sprite GetPackSprite(string pictureName)
    {
        return PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), pictureName);
    }


    /// <summary>
    /// 获取当前表ID,为了后续客户ID的生成
    /// </summary>
    /// <param name="tableID"></param>
    public void GetTableIdMapId(string tableID,int mapID)
    {
        // Both values also go into the scheduler keys, and ChangeHairStyle reads them, so this
        // must run before either is used.
        _tableID = tableID;
        _mapId = mapID;
    }



    /// <summary>
    /// 播放理发头发动画
    /// </summary>
    public void PlayCuttingEffects()
    {
        // The particle color comes from the current hair color, so any hair change should happen
        // before this call.
        HairSyteEffectCtrl.SetUpParticle(HairStyleImage.color);
        HairSyteEffectCtrl.PlayEffect();
    }

    /// <summary>
    /// 停止粒子动画
    /// </summary>
    public void StopCuttingEffect()
    {
        HairSyteEffectCtrl.StopEffect();
    }

    /// <summary>
    /// 角色行走动画
    /// </summary>
    public void Walk(Vector2 targetPos)
    {
        // Tables 3 and 4 walk in toward larger x; all other tables walk toward smaller x. Leave
        // uses the opposite signs.
        dretion = 1;
        if (_tableID == "table3"||_tableID == "table4")
            dretion = -1;
        FaceTo(false, true);
        // Assigned before the first step, so that arrival always seats the customer.
        this.Walkfinish =Wait;
        CustomMove(targetPos);
        animatorCtrl.Play("walk");
    }

    public void CustomMove(Vector2 targetPos)
    {
        // For example, with speed 5 and dretion 1, x goes from 300 to 295. Only x is stepped; y
        // stays as it was until arrival.
        _selfRect.anchoredPosition = new Vector2(_selfRect.anchoredPosition.x - moveSpeed* dretion, _selfRect.anchoredPosition.y);
        // Once x passes the target, the customer snaps to the full target, including y, and the
        // callback runs. Otherwise the next step is scheduled 0.01 s later, under a key built from
        // seatId, table ID and map ID.
        if (dretion == 1&& _selfRect.anchoredPosition.x <= targetPos.x)
        {
                _selfRect.anchoredPosition = targetPos;
                if (Walkfinish != null)
                    Walkfinish();
        }
        else if (dretion == -1 && _selfRect.anchoredPosition.x >= targetPos.x)
        {
            _selfRect.anchoredPosition = targetPos;
            if (Walkfinish != null)
                Walkfinish();
        }
        else
            GameController._instance.mLogicScheduler.Schedule(() => { CustomMove(targetPos); },
                0.01f,
                "CustomMove" + this.seatId + this._tableID +_mapId);
    }

    /// <summary>
    /// isSit takes priority over isCome; with both false, the out angle is used. Only the z
    /// rotation is set.
    /// </summary>
    public void FaceTo(bool isSit = false,bool isCome=false)
    {
        float angle = 1;
        if (isSit)
        {
                angle = seatfaceAngle;
        }
        else if(isCome)
        {
                angle = IncomefaceAngle;
        }
        else
        { angle = OutfaceAngle; }

        transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Faces the seat, then sets isCanCut, which MineBarberCtrl's loop waits for before sending the
    /// barber.
    /// </summary>
    public void Wait()
    {
        FaceTo(true,false);
        isCanCut = true;
        animatorCtrl.Play("idle");
    }

    /// <summary>
    /// Keeps a reference to the seat list and index it was given, and marks the customer as leaving
    /// at once. When the leave walk ends, that seat becomes false and isLeave is cleared. Leave
    /// does not set Walkfinish, so this must be called before it.
    /// </summary>
    public void WalkfinishSeatNUll(List<bool> seats, int index)
    {
        this._barBerSeatFormBarber = seats;
        this._localSeatIndexFormBarber = index;
        this.isLeave = true;
        _walkfinish = () => { _barBerSeatFormBarber[_localSeatIndexFormBarber] = false; this.isLeave = false; };
    }

    public void Leave()
    {
        dretion = -1;
        if (_tableID == "table3" || _tableID == "table4")
            dretion = 1;
        FaceTo(false,false);
        // Walks back to the position captured in Awake, with the direction reversed from Walk.
        CustomMove(_beginPos);
        animatorCtrl.Play("walk");
    }

    /// <summary>
    /// 为顾客装头设置状态
    /// </summary>
    /// <param name="stageName"></param>
    /// <param name="targetPos"></param>
    /// <param name="delayTime"></param>
    public void SetCurrentCustomer(string stageName, Vector2 targetPos, float speed,float delayTime, int seatId)
    {
        // Flags and speed are reset, then the position goes back to _beginPos before Walk. This
        // way the first CustomMove step starts from the entrance and not from the old seat.
        this._targetPos = targetPos;
        this._delayTime = delayTime;
        BuildClient();
        this.isCanCut = false;
        this.isLeave = false;
        originalSpeed = speed;
        moveSpeed = speed;
        _selfRect.anchoredPosition = _beginPos;
        Walk(targetPos);
    }
    public void AddSpeed(float newmoveSpeed,float duringTime)
    {
        // The new speed is divided by 100, so 500 gives 5 per step. After duringTime the scheduled
        // action restores originalSpeed.
        moveSpeed = newmoveSpeed/100;
        GameController._instance.mLogicScheduler.Schedule(() => { moveSpeed = originalSpeed; }, duringTime, "AddSpeed" + this.seatId + this._tableID + _mapId);
    }

}
