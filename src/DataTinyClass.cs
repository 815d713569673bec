/*
 * Declares plain value-type records for customer stages, level rewards, unlock costs, upgrade
 * steps, boosts and colour sets. Being structs, they are copied on assignment, so changing a field
 * of a copy leaves the stored record unchanged. Money-like amounts use BigInteger so they can grow
 * past the range of long without overflowing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;


//顾客阶段枚举
public enum stage
{
    /// <summary>
    /// Walk has value 0, so a stage field that was never set reads as Walk.
    /// </summary>
    Walk, //走路
    CutHair, //理发
    Wait, //等待
    Leave//离开
}

public enum TexturePackPath
{
    HairCutMainPack,
    peopleHairStyle,
    MultipleMode,
}

/// <summary>
/// 每个等级的信息
/// </summary>
public struct LevelCost
{
    public int lv;
    /// <summary>
    /// BigInteger defaults to zero, so a record created with new LevelCost() has no experience and
    /// no gift.
    /// </summary>
    public BigInteger exp;
    public BigInteger GiftMoney;
}

public struct MapUnlockInfo
{
    public string MapName;
    public int UnLockLevelNum;
    public BigInteger UnLockCost;
}

//地图按钮升级信息
public struct MapBtnLevelUpInfo
{
    /// <summary>
    /// The three value and cost pairs here share one struct, so each upgrade is one record holding
    /// every per-level value.
    /// </summary>
    public float guest;
    public BigInteger guestLvUpCost;

    public float custemerBarberMoveSpeed;
    public float cutSpeed;

    public float barberAnimationSpeed;
    public BigInteger cutSpeedLvCost;

    public BigInteger money;
    public BigInteger moneyLvUpCost;
}

//换肤需要解锁信息
public struct BarberLevelUnlockInfo
{
    public string BarberName;
    public int UnLockLevelNum;
    public BigInteger UnLockCost;
}

//最小收益和升级收益
public struct LevelTableGold
{
    public int minBenifit;
    public int levelUpBenifit;
}

//人物换装信息
public struct PeopleSkinClothesColorInfo
{
    public string type;
    public Color skinColorStr;
    public string hairNameStr;
    public Color mouthColorStr;
    public Color bodyColorStr;
    public Color armColorStr;
    public Color pantsAndSkirtColorStr;
    public Color decorateColorStr;
}

//Bar表升级需要的信息
[SerializeField]
public struct BaseBarBerInfo
{
    public float ExcuteOneSpeed;//执行时间几秒执行一次

    public int SeatLevel;
    public int BarberLevel;
    public int hairStyleLevel;

    public BigInteger SeatValue;
    public BigInteger BarberValue;
    public BigInteger HairStyleValue;
}

public struct SeatLevelInfo
{
    public int seatNum;
    public BigInteger lvUpCost;
}

public struct BarberLevelInfo
{
    public BigInteger value;
    public BigInteger lvUpCost;
}

public struct HairStyleLevelInfo
{
    public BigInteger ratio;
    public BigInteger lvUpCost;
}

public struct CustomOrderInfor
{
    public string OrderInfor;
}

/// <summary>
/// buff属性
/// </summary>
public struct BaseBuff
{
    /// <summary>
    /// Unlike the other fields, duration is a long, so it has a wider range than the int fields.
    /// </summary>
    public long duration;
    public string StrID;//buff具体是什么type
    public int Multi;//倍数
    public bool isPermanent;//iap的buff是永久的
    public int mlevel;//按钮等级//0,1,2,3,4按钮的等级
    public int deductBullion;//抵扣碎银
}

public struct LanguageInfor
{
    /// <summary>
    /// In a default struct this dictionary is null, so it must be assigned before any lookup.
    /// </summary>
    public Dictionary<string, string> UnitStr;//当前的类型  头发1
}

//生产值配置
[SerializeField]
public struct ProductionMathf
{
    public int ProductionID;
    /// <summary>
    /// Like the list below, this list starts null in a default struct and must be created before
    /// Add.
    /// </summary>
    public List<BigInteger> MathfNub;//公式参数
}

public struct EquationList
{
    public List<BigInteger> Equation;//参数列表
}


/// <summary>
/// 客户自己基准配置数据
/// </summary>
[SerializeField]
public struct BaseCustomerInfo
{
    public BigInteger CustomHoldingValue;//消费金额
    public float CustomWaitingDurtion;//等待耐心
    public float CustomMoveSpeed;//走路速度

}

//埋点配置
public struct StatisticsData
{
    public string KeyName;
    public string KeyValue;
    public string keyType;
}

//生产值配置（按等级位数取参数）
public struct ProductionMathfNew
{
    public int ProductionID;
    public Dictionary<int, BigInteger> MathfNub;
}

//屏幕分辨率类型
public enum ResolutionType
{
    Screen_Notscale,
    Screen_Large,
    Screen_Small,
    Screen_Large_Ipad,
    Screen_Small_Ipad,
    Screen_Large_IphoneX,
}
