/*
 * Holds the game's shared static state and the BigInteger arithmetic behind level costs and money
 * display. BigIntegerPowMutil builds a level cost from per-digit factors in m_ProductionMathfNew.
 * The Multiply helpers rescale a product of two values by dividing it by a power of ten.
 * getUnitOnePointString and getUnitSpaceString turn large values into short text with a suffix
 * from unitLst, so that list and _languageInfor must be filled before any formatting or
 * lookup. Several helpers write to static scratch fields (the digit fields, str, tmpStr), which
 * keep whatever the last call left in them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Numerics;
public class GameDataUtils
{
    /// <summary>
    /// Unit suffixes indexed by how many groups of three digits were stripped; both formatters
    /// return the bare digits when the computed index reaches Count.
    /// </summary>
    public static List<string> unitLst = new List<string>();
    public static List<ProductionMathfNew> m_ProductionMathfNew = new List<ProductionMathfNew>();
    public static string CurrentLanguage = "EN";
    public static System.Numerics.BigInteger m_CurrentOfflineMony = 0;
    public static BigInteger CurrentExperence;
    public static BigInteger CurrentMoney;
    public static int LevelNum;
    public static bool IsinGuidance = false;
    public static List<bool> tableIsUnLock = new List<bool>();
    public static List<bool> mapIsUnLock = new List<bool>();
    public static long timeD_value = 0;
    /// <summary>
    /// 单位数值的 语言 保存
    /// </summary>
    public static LanguageInfor _languageInfor;
    /// <summary>
    /// Looks up a localized unit string, logging an error and returning the key itself when it is
    /// missing; _languageInfor must already be assigned or the access throws.
    /// </summary>
    public static string GetUnitLanguageStr(string key)
    {
        if (_languageInfor.UnitStr.ContainsKey(key))
        {
            return _languageInfor.UnitStr[key];
        }
        Debug.LogError("key 没有找到  ------------------------- " + key);
        return key;
    }
    /// <summary>
    /// 所有相关的Buff 配置内容
    /// </summary>
    public static Dictionary<string, BaseBuff> _AllBuffsList = new Dictionary<string, BaseBuff>();
    public static Dictionary<string, StatisticsData> statisticsDatas = new Dictionary<string, StatisticsData>();
    public static readonly string _EvaluateUrl = "https://play.google.com/store/apps/details?id=com.cyvabex.cashrush";
    /// <summary>
    /// 难度等级提升，全职业升级
    /// </summary>
    public static List<MapBtnLevelUpInfo> _mapbtnLevelUpInfoList;

    public static List<int> currenGuestLevelList;
    public static List<int> currenCustomCutHairSpeedLevelList;
    public static List<int> currenMoneyLevelList;
    /// <summary>
    /// 椅子最大容纳个数
    /// </summary>
    public static List<int> seatLevel;
    public const int TableNum = 16;
    public const int MapNum = 4;
    /// <summary>
    /// 理发师的数量
    /// </summary>
    public static List<int> BarberLevel;

    public static List<int> hairStyleLevel;
    /// <summary>
    /// 每个等级中的 金币
    /// </summary>
    public static List<BarberLevelInfo> barberLevelInfoList;

    public static List<SeatLevelInfo> seatLevelInfoList;

    public static List<HairStyleLevelInfo> styleLevelInfoList;

    public static List<BarberLevelUnlockInfo> barberLevelUnLockInfoList;
    public static List<MapUnlockInfo> MapUnLockInfoList;
    public static bool isShowGuidedScore;
    public static bool isShowStop;
    public static bool removeAds = false;
    public static List<LevelCost> levelCost;
    public static List<LevelTableGold> LevelTableGold;
    public static List<PeopleSkinClothesColorInfo> SkinClothesColorInfoList;
    /// <summary>
    /// 座位最大个数
    /// </summary>
    public const int allStoolNum = 16;

    private static int _LBigger;
    private static int _Bigger;
    private static int _NBigger;
    private static int _Normal;
    private static int _Small;
    private int templength;

    /// <summary>
    /// 分割调用
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    /// productionID类型 0 代表理发师  1 自定义时间 2 收钱
    public static BigInteger SplitLevelGetCost(int level, int productionID = 0)
    {
        // Passes straight through to BigIntegerPowMutil; productionID picks which entry of
        // m_ProductionMathfNew supplies the factor table (0 barber, 1 custom time, 2 collecting
        // money).
        return BigIntegerPowMutil(level, productionID);
    }
    public static BigInteger SplitLevelGetCost(BigInteger baseNum, int powindex)
    {
        // Raises baseNum to powindex; BigInteger.Pow throws for a negative exponent.
        return BigInteger.Pow(baseNum, powindex);
    }

	/// <summary>
	/// Builds a level's cost by splitting the level into thousands, hundreds, tens and units and
	/// multiplying one MathfNub factor per nonzero digit. For level 1234 the factors come from keys
	/// 1000, 200, 30 and 4, count is 4, and the product is divided by TPow cubed. For level 500
	/// only key 500 is used and returned unchanged. The test parameter is not read.
	/// </summary>
	public static BigInteger BigIntegerPowMutil(int level, int productionID = 0, int test = 1)
    {
        // Levels are capped at 49999, so the thousands digit never exceeds 49; level 0 is treated
        // as level 1.
        if (level >= 49999)
        {
            level = 49999;
        }
        else if (level == 0)
        {
            level = 1;
        }
        BigInteger nub1 = 1;
        BigInteger nub2 = 1;
        BigInteger nub3 = 1;
        BigInteger next1 = 1;
        _Bigger = level / 1000;
        _NBigger = (level - _Bigger * 1000) / 100;
        _Normal = (level - _Bigger * 1000 - _NBigger * 100) / 10;
        _Small = level - _Bigger * 1000 - _NBigger * 100 - _Normal * 10;
        BigInteger valueD = 1;
        int count = 0;
        if (_Bigger > 0)
        {
            if (m_ProductionMathfNew[productionID].MathfNub.ContainsKey(_Bigger * 1000))
            {
                nub1 = m_ProductionMathfNew[productionID].MathfNub[_Bigger * 1000];
            }
            else if (_Bigger.Equals(10))
            {
                nub1 = m_ProductionMathfNew[productionID].MathfNub[10000];
            }
            else if (_Bigger.Equals(20))
            {
                nub1 = m_ProductionMathfNew[productionID].MathfNub[20000];
            }
            else if (_Bigger > 10)
            {
                // Thousands above 10 with no key of their own are assembled from the 10000 entry
                // plus one 1000 entry per thousand beyond ten, dividing by TPow between
                // multiplications.
                nub1 *= m_ProductionMathfNew[productionID].MathfNub[10000];

                nub1 /= TPow;
                //做一些补偿
                for (int i = 0; i < _Bigger - 10; i++)
                {
                    nub1 *= m_ProductionMathfNew[productionID].MathfNub[1000];
                    //控制倍数
                    if (i > 0)
                    {
                        nub1 /= TPow;
                    }
                }
            }
            count++;
        }
        if (_NBigger > 0)
        {
            nub2 = m_ProductionMathfNew[productionID].MathfNub[_NBigger * 100];
            count++;
        }
        if (_Normal > 0)
        {
            nub3 = m_ProductionMathfNew[productionID].MathfNub[_Normal * 10];
            count++;
        }
        if (_Small > 0)
        {
            next1 = m_ProductionMathfNew[productionID].MathfNub[_Small];
            count++;
        }
        // Dividing by TPow once per factor beyond the first keeps the product at the scale of a
        // single factor; with a single factor valueD stays 1 and no division happens.
        for (int i = 0; i < count - 1; i++)
        {
            valueD *= TPow;
        }
        if (valueD != 1)
        {
            return (nub1 * nub2 * nub3 * next1) / valueD;
        }
        else
        {
            return (nub1 * nub2 * nub3 * next1);
        }

    }
    /// <summary>
    /// 两组数据相乘之后 加百倍 然后  控制倍数
    /// </summary>
    public static BigInteger MultiplyBigInteger(BigInteger _integer0, BigInteger _integer1)
    {
        // Truncating integer division by 1000, e.g. 5000 and 3 give 15; the _W and _WW variants
        // divide by 10^6 and 10^9 instead.
        return _integer0 * _integer1 / intshift;
    }
    /// <summary>
    /// 两组数据相乘之后 加百倍 然后  控制倍数
    /// </summary>
    public static BigInteger MultiplyBigInteger_W(BigInteger _integer0, BigInteger _integer1)
    {
        return _integer0 * _integer1 / intshift_W;
    }
	//控制倍数
    static BigInteger TPow = new BigInteger(1000000);
    static BigInteger intshift = new BigInteger(1000);
    static BigInteger intshift_W = new BigInteger(1000000);
    static BigInteger intshift_WW = new BigInteger(1000000000);
    public static BigInteger MultiplyBigInteger_WW(BigInteger _integer0, BigInteger _integer1)
    {
        return _integer0 * _integer1 / intshift_WW;
    }
    /// <summary>
    /// 得到当前的 BigInteger 所属的数组中的索引
    /// </summary>
    public static int getBigIntegerIndex(BigInteger bigNum)
    {
        //小于等于8不显示单位
        int index = bigNum.ToString().Length - 8;
        // A 9-digit value gives 1 and each further digit adds one; the minus sign of a negative
        // value counts as a character.
        index = index > 0 ? index : 0;
        return index;
    }

    public static BigInteger GetBigIntegerInString(string strInt)
    {
        // BigInteger.Parse throws on null or on text that is not an integer.
        return BigInteger.Parse(strInt);
    }

    /// <summary>
    /// 返回一个数字的科学表示方式
    /// </summary>
    public static string getUnitOnePointString(BigInteger bigNum)
    {
        // Shows the value divided by 1000^(k+1), with up to three truncated decimals and suffix
        // unitLst[k]. For example 1234567 has 7 digits, temp 1 and index 2; it keeps
        // "1234", which becomes "1.234" with k = 1. Values of up to three digits keep all their
        // digits and get suffix index 0.
        int keepNumCount = 3;
        if (bigNum == 0)
        {
            return "0";
        }
        int unitOffset = 0;
        // Values above 10^12 are first cut by 10^6 at a time, each cut adding two unit steps, so
        // the string below has at most 13 digits; 10^15 becomes 10^9 with unitOffset 2 and ends as
        // "1" with index 4.
        while (bigNum > 1000000000000)
        {
            bigNum /= 1000000;
            unitOffset += 2;
        }
        str = bigNum.ToString();
        int temp = str.Length % 3;
        int index = (str.Length - temp) / 3;
        // temp is the digit count of the leading partial group; the substring keeps the leading
        // group plus three more digits, which become the decimals once the point is inserted.
        if (str.Length > 6)
        {
            if (temp.Equals(0))
            {
                str = str.Substring(0, str.Length - (index - 1) * 3 + keepNumCount);
                index -= 2;
            }
            else
            {
                str = str.Substring(0, str.Length - index * 3 + keepNumCount);
                index -= 1;
            }

            if (keepNumCount != 0 && str.Length > 3)
            {
                str = str.Insert(str.Length - 3, ".");
                // Up to three trailing zeros and then a bare point are removed, so "1.000" becomes
                // "1" and "12.340" becomes "12.34".
                if (str.Substring(str.Length - 1, 1) == "0")
                {
                    str = str.Substring(0, str.Length - 1);
                }
                if (str.Substring(str.Length - 1, 1) == "0")
                {
                    str = str.Substring(0, str.Length - 1);
                }
                if (str.Substring(str.Length - 1, 1) == "0")
                {
                    str = str.Substring(0, str.Length - 1);
                }
                if (str.Substring(str.Length - 1, 1) == ".")
                {
                    str = str.Substring(0, str.Length - 1);
                }
            }
        }
        else
        {
            if (keepNumCount != 0 && str.Length > 3)
            {
                str = str.Insert(str.Length - 3, ".");
                if (str.Substring(str.Length - 1, 1) == "0")
                {
                    str = str.Substring(0, str.Length - 1);
                }
                if (str.Substring(str.Length - 1, 1) == "0")
                {
                    str = str.Substring(0, str.Length - 1);
                }
                if (str.Substring(str.Length - 1, 1) == "0")
                {
                    str = str.Substring(0, str.Length - 1);
                }
                if (str.Substring(str.Length - 1, 1) == ".")
                {
                    str = str.Substring(0, str.Length - 1);
                }
            }
            else
            {

                str = str.Substring(0, str.Length - (3 - keepNumCount));
            }
            // For up to six digits index is 1 or 2, so subtracting 2 and clamping always yields
            // suffix index 0.
            index -= 2;
        }
        if (index <= 0)
        {
            index = 0;
        }
        index += unitOffset;
        // Past the last suffix the digits are returned without any unit.
        if (index >= unitLst.Count)
        {
            Debug.LogWarning(">>>>>>>>>>>>>>>out range max unit!!!!!!!!!!!!");
            return str;
        }
        return str + unitLst[index];

    }
    /// <summary>
    /// Integer square root by Newton's method, rounded down; negative input throws. For 10 the
    /// start guess is 1 &lt;&lt; 2 = 4, one step gives (4 + 2) / 2 = 3, and 3 is accepted since 9
    /// &lt;= 10 &lt; 16.
    /// </summary>
    public static BigInteger Sqrt(BigInteger n)
    {
        if (n == 0) return 0;
        if (n > 0)
        {
            int bitLength = Convert.ToInt32(Math.Ceiling(BigInteger.Log(n, 2)));
            // Starting from 2 to half the bit length puts the first guess near the root, so the
            // loop needs few steps.
            BigInteger root = BigInteger.One << (bitLength / 2);

            while (!isSqrt(n, root))
            {
                root += n / root;
                root /= 2;
            }

            return root;
        }

        throw new ArithmeticException("NaN");
    }
    static string str;
    static string tmpStr;
    private static bool isSqrt(BigInteger n, BigInteger root)
    {
        BigInteger lowerBound = root * root;
        BigInteger upperBound = (root + 1) * (root + 1);

        // True exactly when root is the floor of the square root of n.
        return n >= lowerBound && n < upperBound;
    }
    /// <summary>
    /// 得到伸长单位变化
    /// </summary>
    /// <param name="bigNum"></param>
    /// <returns></returns>
    public static string getUnitSpaceString(BigInteger bigNum, int needUnitNum)
    {
        // Dropping the three lowest digits first means that removing StepUnitCount more groups
        // divides by 1000^(StepUnitCount+1), matching the suffix index used by
        // getUnitOnePointString.
        bigNum /= 1000;
        tmpStr = bigNum.ToString();
        int unitCount = Mathf.CeilToInt(tmpStr.Length / 3f);
        // needUnitNum is how many three-digit groups stay visible. For 1234567890123 with
        // needUnitNum 2, the value after division has 10 digits and four groups, so two groups are
        // dropped and the result is "1,234" plus unitLst[2].
        int StepUnitCount = unitCount - needUnitNum;
        if (StepUnitCount < unitLst.Count && StepUnitCount > 0)
        {
            tmpStr = tmpStr.Substring(0, tmpStr.Length - StepUnitCount * 3);
            for (int i = 0; i < needUnitNum - 1; i++)
            {
                // Each comma already inserted shifts later positions by one, hence the extra + i
                // in the offset.
                tmpStr = tmpStr.Insert(tmpStr.Length - (3 * (i + 1) + i), ",");
            }
            return tmpStr + unitLst[StepUnitCount];

        }
        // When no suffix applies (too few groups, or an index past the list end), every group is
        // comma-separated, e.g. 1234567 becomes "1,234,567".
        if (tmpStr.Length > 3)
        {
            for (int i = 0; i < unitCount - 1; i++)
            {
                tmpStr = tmpStr.Insert(tmpStr.Length - (3 * (i + 1) + i), ",");
            }
        }
        return tmpStr;

    }
}
