/*
 * Drives one barber at a table: it walks the barber between four seat positions, runs a timed
 * haircut with a progress bar, tints and dresses the barber's sprites, shows a floating gold
 * amount, and tracks which of the table's four seats are locked. Awake caches child objects and
 * the seat positions found on siblings under the parent. GetTableIdMapId sets the table and map,
 * which Builderbarber and ControlUnlockSeatIcon use to index shared game data as tableNum + mapId
 * * 4. Cutiing starts CountTime, which reschedules itself through the game's logic scheduler until
 * the cut time is reached and then runs TimeCountOver. AddSpeed temporarily raises the animation
 * speed and the cut progress per tick, and SetAnimation and CountTime both read that boost.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using DoTweener;

public class BarberBase : MonoBehaviour
{
    public float FaceBarAngle = 0f;
    private string strId;
    private Vector2 _targetPos;

    private int dretion = 1;
    private Vector2 _beginPos;
    private bool _isCutting = false;
    /// <summary>
    /// Duration in seconds of the walk tween, derived in Walk; a larger value means a slower walk.
    /// </summary>
    private float _moveSpeed;
    /// <summary>
    /// Total haircut time that CountTime's accumulated CurrentTime must reach; it is a duration,
    /// not a rate.
    /// </summary>
    private float _cutSpeed;
    private RectTransform selfRectTransform;
    /// <summary>
    /// Anchored positions of the sibling objects BarberSeat1 to BarberSeat4, indexed by seat ID
    /// starting at 0.
    /// </summary>
    private List<Vector2> seatPosList;
    private string _tableID;
    [SerializeField]
    private int _mapId;

    private float TargetAngle = 90;

    private float barberPosY = 0;
    /// <summary>
    /// Seat index the barber was last sent to by Walk; it changes when the walk begins, not when it
    /// ends.
    /// </summary>
    [HideInInspector]
    public int NowSeatID = 0;
    private CommonWorkFlow.Callback _BarberMoveFinish;
    private CommonWorkFlow.Callback _CurBeginMove;
    private float speed = 2;

    public bool IsCutting { get { return _isCutting; } }


    private HCTweenLocalRotation hctRotation;


    private Quaternion QuaternionTarget = Quaternion.identity;
    private int localSeatIndex;
    private List<bool> _barBerSeat;

    private Transform cuthairTimeBarRoot;
    private UnityEngine.UI.Image cuthairTimeBar;
    private Animator animator;
    /// <summary>
    /// Interval between CountTime ticks and the length of each progress-bar fill tween.
    /// </summary>
    private float stepTime = 0.2f;
    private List<SpriteRenderer> seatLockIconList;
    /// <summary>
    /// Parallel to seatLockIconList: true while the seat at that index is locked; all four start
    /// locked in Awake.
    /// </summary>
    [HideInInspector]
    public List<bool> seatIsLock;

    public CommonWorkFlow.Callback BarberMoveFinish
    {
        get
        {
            return _BarberMoveFinish;
        }

        set
        {
            _BarberMoveFinish = value;
        }
    }

    #region 右上角金币

    private UnityEngine.UI.Text priceText;
    private RectTransform _priceTextRect;
    private Color _priceTexaplha;
    private Color _priceTexaplhaNull;
    private HCTweenTextAlpha priceTextAlpha;
    private HCTweenRectTranPosition priceRectPosition;

    #endregion

    #region 理发师图片

    private Transform BarberBodyImage;//整个身体
    private SpriteRenderer LeftFootImage;//左脚图
    private SpriteRenderer RightFootImage;//右脚图
    private SpriteRenderer TummyImage;//肚子
    private SpriteRenderer LeftHandImage;//左手图
    private SpriteRenderer RightHandImage;//右手图
    private SpriteRenderer LeftArmImage;//左手臂部分图片
    private SpriteRenderer RightArmImage;//右手臂部分图片
    private SpriteRenderer ShoulderImage;//肩膀图
    private SpriteRenderer MouthImage;//嘴巴图
    private SpriteRenderer HairStyleImage;//发型
    private SpriteRenderer LaceImage;//刘海
    private SpriteRenderer faceImage;//头图

    #endregion

    private Sprite sitSprite;
    private Sprite lockSprite;
    private int tableNum;

    void Awake()
    {
        seatPosList = new List<Vector2>();
        seatLockIconList = new List<SpriteRenderer>();
        selfRectTransform = this.GetComponent<RectTransform>();
        seatIsLock = new List<bool>();

        barberPosY = selfRectTransform.anchoredPosition.y;
        // Requires siblings named BarberSeat1 to BarberSeat4 and tab1 to tab4 with an Image child
        // under the same parent; if Find returns null, the GetComponent call on it throws.
        for (int i = 0; i < 4; i++)
        {
            Vector2 tempPos = transform.parent.Find("BarberSeat" + (i + 1)).GetComponent<RectTransform>().anchoredPosition;
            seatPosList.Add(tempPos);

            SpriteRenderer spriteRenderer = transform.parent.Find("tab" + (i + 1) + "/Image").GetComponent<SpriteRenderer>();
            seatLockIconList.Add(spriteRenderer);
            seatIsLock.Add(true);
        }
        strId = gameObject.name;
        cuthairTimeBar = transform.Find("bar/patientBar").GetComponent<UnityEngine.UI.Image>();
        cuthairTimeBarRoot = transform.Find("bar");

        // The cut progress bar starts empty and hidden until Cutiing opens it.
        cuthairTimeBar.fillAmount = 0;
        OpenCloseTimeBar(false);
        animator = transform.Find("barber_01").GetComponent<Animator>();

        hctRotation = this.GetComponent<HCTweenLocalRotation>();
        priceText = transform.Find("priceTex").GetComponent<UnityEngine.UI.Text>();
        priceTextAlpha = priceText.GetComponent<HCTweenTextAlpha>();
        _priceTextRect = priceText.GetComponent<RectTransform>();
        // Opaque and fully transparent copies of the price text color; the text starts invisible
        // and OpenGoldText switches it to opaque.
        _priceTexaplha = new Color(priceText.color.r, priceText.color.g, priceText.color.b, 1f);
        _priceTexaplhaNull = new Color(priceText.color.r, priceText.color.g, priceText.color.b, 0);
        priceText.color = _priceTexaplhaNull;
        priceRectPosition = priceText.GetComponent<HCTweenRectTranPosition>();

        #region 身体组件

        BarberBodyImage = transform.Find("barber_01");
        LeftFootImage = transform.Find("barber_01/zhongkong/L_jiao").GetComponent<SpriteRenderer>();
        RightFootImage = transform.Find("barber_01/zhongkong/R_jiao").GetComponent<SpriteRenderer>();

        LeftHandImage = transform.Find("barber_01/zhongkong/jianbang/R_shoubi/shuzishou").GetComponent<SpriteRenderer>();
        RightHandImage = transform.Find("barber_01/zhongkong/jianbang/L_shoubi/jiandaoshou").GetComponent<SpriteRenderer>();

        LeftArmImage = transform.Find("barber_01/zhongkong/jianbang/L_shoubi").GetComponent<SpriteRenderer>();
        RightArmImage = transform.Find("barber_01/zhongkong/jianbang/R_shoubi").GetComponent<SpriteRenderer>();

        ShoulderImage = transform.Find("barber_01/zhongkong/jianbang").GetComponent<SpriteRenderer>();

        MouthImage = transform.Find("barber_01/zhongkong/tou/zuiba").GetComponent<SpriteRenderer>();

        HairStyleImage = transform.Find("barber_01/zhongkong/tou/Hair").GetComponent<SpriteRenderer>();

        faceImage = transform.Find("barber_01/zhongkong/tou").GetComponent<SpriteRenderer>();

        TummyImage = transform.Find("barber_01/zhongkong/duzhi").GetComponent<SpriteRenderer>();

        // Seat icons switch between these two atlas sprites: sitSprite for unlocked seats and
        // lockSprite for locked ones.
        sitSprite = CommonWorkFlow.PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "sit");
        lockSprite = CommonWorkFlow.PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.HairCutMainPack), "unlockpos");
     

        #endregion
    }

    void Start()
    {
        animator.transform.SetAsFirstSibling();
        // Builderbarber reads tableNum and _mapId, so a GetTableIdMapId call made before Start
        // takes effect here; otherwise tableNum is still 0.
        Builderbarber();
    }

    public void ControlUnlockSeatIcon(int mapId)
    {
        // Shared data holds four tables per map, so map 1 with table index 2 reads seatLevel[6].
        // The value is the highest unlocked seat index: a level of 1 unlocks seats 0 and 1. It
        // must stay below 4, the number of seat icons.
        int seatNum = GameDataUtils.seatLevel[tableNum + mapId * 4];
        // Locking everything first means seats above the current level go back to locked on every
        // pass.
        LockSeat();
        for (int i = 0; i < seatNum + 1; i++)
        {
            seatLockIconList[i].sprite = sitSprite;
            seatIsLock[i] = false;
        }

        // Re-runs itself every second so the seat icons follow level changes; the job key uses the
        // _mapId field, while the lambda passes on the mapId argument.
        GameController._instance.mLogicScheduler.Schedule(() => 
        {
            ControlUnlockSeatIcon(mapId); 
        }, 1, "ControlUnlockSeatIcon" + _tableID + _mapId);
    }

    /// <summary>
    /// 锁住当前理发师桌子的全部座位
    /// </summary>
    public void LockSeat()
    {
        for (int i = 0; i < 4; i++)
        {
            seatLockIconList[i].sprite = lockSprite;
            seatIsLock[i] = true;
        }
    }

    /// <summary>
    /// 展示理发师图片
    /// </summary>
    /// <param name="isOpen"></param>
    public void BarberBodyImageIsOpen(bool isOpen)
    {
        // Rebuilds hair and colors before toggling visibility, so a barber that is shown matches
        // the current table and map.
        Builderbarber();
        BarberBodyImage.gameObject.SetActive(isOpen);
    }


    /// <summary>
    /// 得到桌子Id
    /// </summary>
    /// <param name="tableID"></param>
    public void GetTableIdMapId(string tableID, int mapId)
    {
        _tableID = tableID;
        this._mapId = mapId;

        // Expects a five-character prefix followed by a 1-based number: an ID such as "table3"
        // yields tableNum 2. A suffix that is not a number makes int.Parse throw.
        tableNum = int.Parse(_tableID.Substring(5)) - 1;
    }

    /// <summary>
    /// 更新理发师图片资源
    /// </summary>
    public void Builderbarber()
    {
        // Uses the same four-per-map index as ControlUnlockSeatIcon; both this lookup and the
        // sprite lookup below need an entry for the table and map pair.
        PeopleSkinClothesColorInfo SkinClothesColorInfo = GameDataUtils.SkinClothesColorInfoList[tableNum + _mapId * 4];

        // The hair sprite key is the map number, then the table number, then "-1", both 1-based:
        // _mapId 0 with tableNum 2 gives "13-1".
        string name = (_mapId + 1).ToString() + (tableNum + 1).ToString() + "-1";
        HairStyleImage.sprite = GameController._instance.m_MapRoot.spriteDic[name];
        changeColor(SkinClothesColorInfo);
    }

    public Sprite GetPackSprite(string pictureName)
    {
        return CommonWorkFlow.PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.peopleHairStyle), pictureName);
    }

    public void changeColor(PeopleSkinClothesColorInfo colorInfo)
    {
        // Hands and face share the skin color, while arms and feet take their own colors; the
        // tummy and hair sprites are not tinted here.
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
    /// 理发师位置移动
    /// </summary>
    /// <param name="targetPos"></param>
    private void BarberMove(Vector2 targetPos)
    {
        // Tweens the anchored position over _moveSpeed seconds and reports arrival through
        // MoveFinish only once the tween completes.
        DOTween.To(() => selfRectTransform.anchoredPosition, x => selfRectTransform.anchoredPosition = x, targetPos, _moveSpeed).
            OnComplete(delegate
            {
                MoveFinish();
            });
    }


    /// <summary>
    /// 移动理发师到指定位置
    /// </summary>
    public void Walk(int targetSeatId, float moveSpeed)
    {
        _targetPos = seatPosList[targetSeatId];
        // Turns a speed level into a tween duration: moveSpeed 5 gives 1 - 5/14.5 + 0.1 ≈ 0.755 s,
        // moveSpeed 0 gives 1.1 s, and higher values shorten the walk.
        _moveSpeed = 1 - moveSpeed / 14.5f + 0.1f;

        //播放理发师走路动画
        SetAnimation("StopToWalk");
        BarberMove(_targetPos);
        NowSeatID = targetSeatId;
    }

    /// <summary>
    /// 走到目标位置
    /// </summary>
    public void MoveFinish()
    {
        // BarberMoveFinish is assigned from outside; if none is set, arrival goes unreported.
        if (BarberMoveFinish != null)
            BarberMoveFinish();
    }

    /// <summary>
    /// 走停止动作之前转身
    /// </summary>
    /// <param name="TurnType">顺时针还是逆时针 ，1：右转，-1左转</param>
    private void faceTo(int TurnType = 1, int targetAngle = 90)
    {
        // Each call turns currentAngle by speed (2) degrees toward the chosen side and reschedules
        // itself 0.01 s later. Starting from 0, the 45th call reaches 90, which fires FaceToOver
        // and resets currentAngle to 0 without applying that last step.
        if (TurnType == 1)
        {
            TargetAngle = 90;
            currentAngle += speed * 1f;
        }
        else if (TurnType == -1)
        {
            TargetAngle = -90;
            currentAngle -= speed * 1f;
        }

        // The limit is the targetAngle argument; rescheduled calls always pass 90, and the
        // TargetAngle field set above is not read here.
        if (Mathf.Abs(currentAngle) >= targetAngle)
        {
            if (FaceToOver != null)
                FaceToOver();

            currentAngle = 0;
            return;
        }

        selfRectTransform.localEulerAngles = new Vector3(0, 0, currentAngle);

        GameController._instance.mLogicScheduler.Schedule(() => { faceTo(TurnType, 90); }, 0.01f, "faceTo" + strId + _tableID);
    }

    private CommonWorkFlow.Callback FaceToOver;

    private float currentAngle = 0;
    private float currentAngleToBar = 0;

    public void FaceToBar()
    {
        Vector2 from = Vector2.zero;
        // Atan2(0, 0) is 0, so this sets the rotation to the identity with no z turn.
        float sign = Mathf.Atan2(from.y, from.x) * Mathf.Rad2Deg;//求出方向向量的角度值，

        transform.localRotation = Quaternion.AngleAxis(sign, Vector3.forward);

        // Reschedules itself every 0.01 s, so that rotation is reapplied continuously.
        GameController._instance.mLogicScheduler.Schedule(() => { FaceToBar(); }, 0.01f, "FaceToBar" + strId + _tableID + _mapId);
    }

    //开始剪发
    public void Cutiing(CustomBase _cur, int Seatindex, List<bool> _bar,CommonWorkFlow.Callback cbfinishCut, float cutSpped)
    {
        _cutSpeed = cutSpped;
        this.localSeatIndex = Seatindex;
        // The seat list and index are kept so the completion handler can free this seat through
        // the customer.
        this._barBerSeat = _bar;

        SetAnimation("WalkToCut");
        _isCutting = true;

        _cur.PlayCuttingEffects();

        // On completion the code notifies the caller, frees the seat, changes the customer's hair
        // and stops the cut animation and effects. A second later it clears IsCutting and sends
        // the customer away, so IsCutting stays true for that extra second.
        TimeCountOver = new CommonWorkFlow.Callback(() =>
        {
            //剪发到标准时间之后
            if (cbfinishCut != null)
                cbfinishCut();

            _cur.WalkfinishSeatNUll(_barBerSeat, localSeatIndex);
            _cur.ChangeHairStyle();

            SetAnimation("CutToStop");
            _cur.StopCuttingEffect();

            GameController._instance.mLogicScheduler.Schedule(() =>
            {
                _isCutting = false;
                _cur.Leave();
            }, 1f, string.Empty);
        });

        // Shows the bar and starts the first tick; CountTime ends by hiding the bar again and
        // invoking TimeCountOver.
        OpenCloseTimeBar(true);
        CountTime();
    }

    private float _anSpeed;

    public void SetAnimation(string triggerName)
    {
        // Base speed comes from the upgrade table for this map's current cut-speed level;
        // tempAnSpeed adds any active AddSpeed boost on top.
        _anSpeed = GameDataUtils._mapbtnLevelUpInfoList[GameDataUtils.currenCustomCutHairSpeedLevelList[_mapId]].barberAnimationSpeed;
        animator.speed = _anSpeed + tempAnSpeed;
        animator.SetTrigger(triggerName);
    }

    private float _animationAddSpeeed;
    private float CurrentTime;

    public void CountTime()
    {
        // Each tick adds 0.2 s, or 0.5 s while AddSpeed is active. With _cutSpeed 2 the bar fills
        // in 10 ticks normally or in 4 ticks when boosted, and ticks stay 0.2 s apart either way.
        CurrentTime +=  stepTime + tempStepTimeSpeed;
        //剪发速度
        float fillAmount = CurrentTime / _cutSpeed;

        if (CurrentTime >= _cutSpeed)
        {
            //////关闭时间条
            CurrentTime = 0;
            cuthairTimeBar.fillAmount = 0f;
            OpenCloseTimeBar(false);

            if (TimeCountOver != null)
                TimeCountOver();
            return;
        }

        // Animates the fill toward the new fraction over one tick, so the bar moves smoothly
        // between steps.
        DOTween.To(() => cuthairTimeBar.fillAmount, x => cuthairTimeBar.fillAmount = x, fillAmount, stepTime);
        GameController._instance.mLogicScheduler.Schedule(CountTime, stepTime, "CountTime" + _tableID + _mapId);
    }

    public void OpenCloseTimeBar(bool isOpen)
    {

        cuthairTimeBarRoot.gameObject.SetActive(isOpen);
    }

    ///<summary>
    ///理发师头顶显示盈利金币
    ///</summary>
    public void OpenGoldText(string goldNum)
    {
        
        priceText.gameObject.SetActive(true);
        priceText.text = goldNum;
        // Makes the text opaque before the tweens run; it starts transparent from Awake.
        priceText.color = _priceTexaplha;
        // The alpha tween is chained to start only after the position tween completes.
        priceRectPosition.OnComplete = delegate
        {
            priceTextAlpha.PlayForward();
        };

        priceRectPosition.PlayForward();
    }

    float tempMoveSpeed = 0;
    float tempAnSpeed = 0;

    /// <summary>
    /// Extra seconds added to each CountTime tick while an AddSpeed boost is active, and 0
    /// otherwise.
    /// </summary>
    float tempStepTimeSpeed = 0;

    public CommonWorkFlow.Callback TimeCountOver { get { return timeCountOver; } set { timeCountOver = value; } }
    private CommonWorkFlow.Callback timeCountOver;

    public void AddSpeed(float anSpeed, float moveSpeed, float duringTime)
    {
        // The animator takes anSpeed outright here, while SetAnimation calls made during the boost
        // use the base speed plus anSpeed.
        animator.speed = anSpeed ;
        tempAnSpeed = anSpeed;
        tempStepTimeSpeed = 0.3f;
        tempMoveSpeed = moveSpeed;

        // After duringTime the boosts are cleared and the animator returns to the base speed last
        // read by SetAnimation.
        GameController._instance.mLogicScheduler.Schedule(() => 
        {
            animator.speed = _anSpeed;
            tempAnSpeed = 0;
            tempStepTimeSpeed = 0;
        }
        ,duringTime, "AddSpeed" + _tableID + _mapId);
    }

    

}
