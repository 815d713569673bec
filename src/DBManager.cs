/*
 * Loads the game's fixed configuration from JSON text assets under Resources into static
 * collections on GameDataUtils, and restores and saves player progress as JSON strings in
 * PlayerPrefs. StartLoading is the entry point, and its order matters: the language code must be
 * settled before LoadlanguageInfor, because Loadinfor picks each text's column by
 * GameDataUtils.CurrentLanguage. Each table loader parses its asset row by row into a typed
 * record, and most replace their target list with a new one rather than appending. Progress goes
 * through three PlayerPrefs keys, UserData, DeskData and TimeBuffs. SaveData writes them,
 * including on application quit, in the same shapes the load methods read back.
 */
using UnityEngine;
using System.Numerics;
using System.Collections.Generic;
using CommonWorkFlow;
using SimpleJson;
using System.IO;
using System;
using DG.Tweening;
using System.Linq;
using System.Globalization;

public class DBManager : MonoBehaviour
{

    private PPTextureManage pTextureManage;
    private Dictionary<string, string> AchievementsUnitStr = new Dictionary<string, string>();

    public DBManager(){}

    /// <summary>
    /// Buff keys in a fixed order; the saved TimeBuffs array is matched to these names by position,
    /// so reordering this array changes which saved entry each buff receives.
    /// </summary>
    private string[] _buffName = { "SpeedUp", "DoubleCash", "SkipCD", "CostOffCD" , "CostOffDuration"};

    #region 读取/存储数据
    /// <summary>
    /// Builds the statistics lookup keyed by Key_Name, where Type is optional and only set when
    /// present. The dictionary is shared on GameDataUtils and is added to, not cleared, so a second
    /// call would report every key as a duplicate.
    /// </summary>
    private void loadStatisticsData()
    {
        JsonArray statisticsData = DeserializeObjectJsonArray("Configs/StatisticsData");
        for (int i = 0; i < statisticsData.Count; i++)
        {
            JsonObject statistics = statisticsData[i] as JsonObject;
            StatisticsData newdata = new StatisticsData();
            newdata.KeyName = statistics.GetString("Key_Name");
            newdata.KeyValue = statistics.GetString("Key_Value");

            if (statistics.ContainsKey("Type"))
            {
                newdata.keyType = statistics.GetString("Type");
            }

            // On a duplicate key the first row read stays and the later one is only logged.
            if (!GameDataUtils.statisticsDatas.ContainsKey(newdata.KeyName))
            {
                GameDataUtils.statisticsDatas.Add(newdata.KeyName, newdata);
            }
            else
            {
                Debug.LogError("----------------------- 埋点数据错误 存在同名KeyName   " + newdata.KeyName + " -------------------------");
            }
        }
    }

    /// <summary>
    /// Fixed startup sequence: language first, then the text table that depends on it, then saved
    /// progress and the remaining config tables; ChooseLanguageFirst must run before
    /// LoadlanguageInfor, which also writes the chosen code back to PlayerPrefs.
    /// </summary>
    public void StartLoading()
    {
        pTextureManage = PPTextureManage.getInstance();
        ChooseLanguageFirst();

        LoadlanguageInfor();

        LoadBigIntIndex();

        LoadUserData();
        LoadDeskData();
        loadStatisticsData();
        LoadCurrenLevelExp();
        LoadLevelTableGold();
        LoadBarberLevelInfo();
        LoadMapunlockInfo();
        LoadMapMainLevelUpBtnData();
        LoadTableLevelUpMap1();
        LoadPeopleSkinClothesColorInfo();
    }


    /// <summary>
    /// Loads a text asset by its Resources-relative path, given without extension, for example
    /// "Configs/Language", and parses its whole text as one JSON object; returns null when the
    /// asset's text is null.
    /// </summary>
    public static JsonObject DeserializeObjectJsonObject(string Path)
    {
        TextAsset ta= Resources.Load<TextAsset>(Path);
        if (ta.text == null)
        {
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(ta.text);
    }

    /// <summary>
    /// Same as DeserializeObjectJsonObject, but for assets whose top level is a JSON array of row
    /// objects, which is the shape most config tables here use.
    /// </summary>
    public static JsonArray DeserializeObjectJsonArray(string Path)
    {

        TextAsset ta = Resources.Load<TextAsset>(Path);
        if (ta.text == null)
        {
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(ta.text);
    }

    /// <summary>
    /// Returns the saved PlayerPrefs value for keyword parsed as a JSON array, or null when nothing
    /// non-empty is stored; callers treat null as a first run and build defaults.
    /// </summary>
    private JsonArray isOldUser(string keyword)
    {
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(keyword));
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Object counterpart of isOldUser, used for the UserData key, which is saved as a single JSON
    /// object.
    /// </summary>
    private JsonObject isOldUserJobj(string keyword)
    {
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(keyword));
        }
        else
        {
            return null;
        }
    }

    private void PlayerPrefsCustom(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Writes json to a file at path with the system default encoding; File.Create replaces any
    /// existing file there, and an empty path only logs a message.
    /// </summary>
    public void SaveLevelUsingPath(string path, string json)
    {
        if (path.Length != 0)
        {
            Debug.LogError("work");
            var str = File.Create(path);
            string ss = string.Empty;
            ss = json;
            byte[] info = System.Text.Encoding.Default.GetBytes(ss);
            str.Write(info, 0, info.Length);
            str.Dispose();
            str.Close();
        }
        else
        {
            Debug.Log("Invalid path given");
        }
    }

    /// <summary>
    /// A saved language code takes priority; with none saved the game falls back to English, not to
    /// the device language, and LoadlanguageInfor later persists whichever code was chosen.
    /// </summary>
    private void ChooseLanguageFirst()
    {
        if ((!PlayerPrefs.GetString("mLanguage").Equals(string.Empty) && !PlayerPrefs.GetString("mLanguage").Equals(null)))
        {
            GameDataUtils.CurrentLanguage = PlayerPrefs.GetString("mLanguage");
        }
        else
        {
            ChooseLanguageFirst(SystemLanguage.English);
        }
    }


    /// <summary>
    /// Maps a Unity SystemLanguage to the code used as a column name in the language table, for
    /// example Dutch gives "NED". Chinese, ChineseSimplified and ChineseTraditional all give "CN",
    /// and any unlisted language gives "EN".
    /// </summary>
    public void ChooseLanguageFirst(SystemLanguage _lang)
    {

        string mLanguage = "EN"; switch (_lang)
        {
            case SystemLanguage.Chinese:
                mLanguage = "CN";
                break;
            case SystemLanguage.English:
                mLanguage = "EN";
                break;
            case SystemLanguage.Japanese:
                mLanguage = "JP";
                break;
            case SystemLanguage.German:
                mLanguage = "DE";
                break;
            case SystemLanguage.Korean:
                mLanguage = "KR";
                break;
            case SystemLanguage.French:
                mLanguage = "FR";
                break;
            case SystemLanguage.Dutch:
                mLanguage = "NED";
                break;
            case SystemLanguage.Arabic:
                mLanguage = "AR";
                break;
            case SystemLanguage.Russian:
                mLanguage = "RU";
                break;
            case SystemLanguage.ChineseSimplified:
                mLanguage = "CN";
                break;
            case SystemLanguage.ChineseTraditional:
                mLanguage = "CN";
                break;
            default:
                mLanguage = "EN";
                break;
        }
        GameDataUtils.CurrentLanguage = mLanguage;
    }

    /// <summary>
    /// Reads the "unti" array of the language asset into LanguageInfor.UnitStr for the current
    /// language, then stores that language code so the next start takes the saved-language branch
    /// of ChooseLanguageFirst.
    /// </summary>
    public void LoadlanguageInfor()
    {
        JsonObject languageInfor_Start = DeserializeObjectJsonObject("Configs/Language");
        LanguageInfor languageUnityInfor = new LanguageInfor();
        JsonArray Unitjarr = languageInfor_Start.GetJsonArray("unti");
        languageUnityInfor.UnitStr = Loadinfor(Unitjarr);
        GameDataUtils._languageInfor = languageUnityInfor;
        PlayerPrefs.SetString("mLanguage", GameDataUtils.CurrentLanguage);
    }


    /// <summary>
    /// Only the "Map1" array of the global upgrade asset is read; the empty list assigned first is
    /// replaced by the parsed result.
    /// </summary>
    private void LoadMapMainLevelUpBtnData()
    {
        GameDataUtils._mapbtnLevelUpInfoList = new List<MapBtnLevelUpInfo>();
        JsonObject Olddata_Start = DeserializeObjectJsonObject("Configs/GlobalUpgrade");
        JsonArray levelInfo = Olddata_Start.GetJsonArray("Map1");
        GameDataUtils._mapbtnLevelUpInfoList = LoadMapLvUpInfo(levelInfo);
    }

    /// <summary>
    /// Turns each row into one MapBtnLevelUpInfo, so list index equals row order. Speeds and guest
    /// values are floats parsed with the invariant culture, so "1.5" reads the same on devices that
    /// use a comma for decimals; costs and money are BigIntegers parsed from strings.
    /// </summary>
    private List<MapBtnLevelUpInfo> LoadMapLvUpInfo(JsonArray jarr)
    {
        List<MapBtnLevelUpInfo> oldData = new List<MapBtnLevelUpInfo>();
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            MapBtnLevelUpInfo btnInfo = new MapBtnLevelUpInfo();
            btnInfo.guest = float.Parse(jobj.GetString("guest"), CultureInfo.InvariantCulture);
            btnInfo.guestLvUpCost = BigInteger.Parse(jobj.GetString("gcost"));
            btnInfo.custemerBarberMoveSpeed = float.Parse(jobj.GetString("speed1"), CultureInfo.InvariantCulture);
            btnInfo.cutSpeed = float.Parse(jobj.GetString("speed2"), CultureInfo.InvariantCulture);
            btnInfo.barberAnimationSpeed = float.Parse(jobj.GetString("speed3"), CultureInfo.InvariantCulture);
            btnInfo.cutSpeedLvCost = BigInteger.Parse(jobj.GetString("scost"));
            btnInfo.money = BigInteger.Parse(jobj.GetString("money"));
            btnInfo.moneyLvUpCost = BigInteger.Parse(jobj.GetString("mcost"));

            oldData.Add(btnInfo);
        }
        return oldData;
    }


    /// <summary>
    /// Fills three per-table upgrade lists from the "barber", "seat" and "hairStyle" arrays of one
    /// asset; each list keeps the row order of its array.
    /// </summary>
    public void LoadTableLevelUpMap1()
    {
        GameDataUtils.barberLevelInfoList = new List<BarberLevelInfo>();
        JsonObject Olddata_Start = DeserializeObjectJsonObject("Configs/TableLevelMap1");

        JsonArray barberLevelInfo = Olddata_Start.GetJsonArray("barber");
        GameDataUtils.barberLevelInfoList = LoadBarberLevelInfo(barberLevelInfo);

        JsonArray seatLevelInfo = Olddata_Start.GetJsonArray("seat");
        GameDataUtils.seatLevelInfoList = LoadSeatLevelInfo(seatLevelInfo);

        JsonArray hairStyleLevelInfo = Olddata_Start.GetJsonArray("hairStyle");
        GameDataUtils.styleLevelInfoList = LoadHairStyleInfo(hairStyleLevelInfo);
    }

    /// <summary>
    /// Each row gives a barber level's money value and the cost to raise it; any unparsable string
    /// makes BigInteger.Parse throw and stops the whole load.
    /// </summary>
    private List<BarberLevelInfo> LoadBarberLevelInfo(JsonArray jarr)
    {
        List<BarberLevelInfo> oldData = new List<BarberLevelInfo>();
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            BarberLevelInfo newobj = new BarberLevelInfo();
            newobj.value = BigInteger.Parse(jobj.GetString("money"));
            newobj.lvUpCost = BigInteger.Parse(jobj.GetString("cost"));

            oldData.Add(newobj);
        }
        return oldData;
    }

    private List<SeatLevelInfo> LoadSeatLevelInfo(JsonArray jarr)
    {
        List<SeatLevelInfo> oldData = new List<SeatLevelInfo>();
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            SeatLevelInfo newobj = new SeatLevelInfo();
            newobj.seatNum = int.Parse(jobj.GetString("seatNum"));
            newobj.lvUpCost = BigInteger.Parse(jobj.GetString("cost"));

            oldData.Add(newobj);
        }
        return oldData;
    }

    /// <summary>
    /// ratio is parsed as an int, so a decimal value in the table would fail to parse.
    /// </summary>
    private List<HairStyleLevelInfo> LoadHairStyleInfo(JsonArray jarr)
    {
        List<HairStyleLevelInfo> oldData = new List<HairStyleLevelInfo>();
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            HairStyleLevelInfo newobj = new HairStyleLevelInfo();
            newobj.ratio = int.Parse(jobj.GetString("ratio"));
            newobj.lvUpCost = BigInteger.Parse(jobj.GetString("cost"));

            oldData.Add(newobj);
        }
        return oldData;
    }


    /// <summary>
    /// Builds the player level table from LevelExp: id becomes lv, and exp and the gift reward are
    /// BigIntegers kept as strings in the asset to fit values beyond long.
    /// </summary>
    public void LoadCurrenLevelExp()
    {
        JsonArray levelInfor_Start = DeserializeObjectJsonArray("Configs/LevelExp");
        GameDataUtils.levelCost = new List<LevelCost>();
        for (int i = 0; i < levelInfor_Start.Count; i++)
        {
            JsonObject levelInfo = levelInfor_Start[i] as JsonObject;
            LevelCost tempLevelInfor = new LevelCost();
            tempLevelInfor.lv = int.Parse(levelInfo.GetString("id"));
            tempLevelInfor.exp = BigInteger.Parse(levelInfo.GetString("exp"));
            tempLevelInfor.GiftMoney = BigInteger.Parse(levelInfo.GetString("gift"));

            GameDataUtils.levelCost.Add(tempLevelInfor);
        }
    }

    /// <summary>
    /// Fills the barber unlock list, each entry naming a barber, the level that unlocks it and the
    /// unlock cost. This no-argument overload is separate from the one that takes a JsonArray.
    /// </summary>
    public void LoadBarberLevelInfo()
    {
        JsonArray barberLevelInfor_Start = DeserializeObjectJsonArray("Configs/BarberUnlockLevel");
        GameDataUtils.barberLevelUnLockInfoList = new List<BarberLevelUnlockInfo>();
        for (int i = 0; i < barberLevelInfor_Start.Count; i++)
        {
            JsonObject levelInfo = barberLevelInfor_Start[i] as JsonObject;
            BarberLevelUnlockInfo tempLevelInfor = new BarberLevelUnlockInfo();

            tempLevelInfor.BarberName = levelInfo.GetString("Name");
            tempLevelInfor.UnLockLevelNum = int.Parse(levelInfo.GetString("Unlock"));
            tempLevelInfor.UnLockCost = BigInteger.Parse(levelInfo.GetString("Cost"));

            GameDataUtils.barberLevelUnLockInfoList.Add(tempLevelInfor);
        }
    }

    /// <summary>
    /// Same row shape as the barber unlock table, but the level comes from the "Level" field and
    /// fills the map unlock list.
    /// </summary>
    public void LoadMapunlockInfo()
    {
        JsonArray barberLevelInfor_Start = DeserializeObjectJsonArray("Configs/UnlockMapData");
        GameDataUtils.MapUnLockInfoList = new List<MapUnlockInfo>();
        for (int i = 0; i < barberLevelInfor_Start.Count; i++)
        {
            JsonObject levelInfo = barberLevelInfor_Start[i] as JsonObject;
            MapUnlockInfo tempLevelInfor = new MapUnlockInfo();

            tempLevelInfor.MapName = levelInfo.GetString("Name");
            tempLevelInfor.UnLockLevelNum = int.Parse(levelInfo.GetString("Level"));
            tempLevelInfor.UnLockCost = BigInteger.Parse(levelInfo.GetString("Cost"));
            
            GameDataUtils.MapUnLockInfoList.Add(tempLevelInfor);
        }
    }

    /// <summary>
    /// Each row gives colours for one character look, where stored colours carry no alpha suffix
    /// and "ff" is appended before conversion, so "a0522d" becomes "a0522dff".
    /// </summary>
    public void LoadPeopleSkinClothesColorInfo()
    {
        JsonArray barberLevelInfor_Start = DeserializeObjectJsonArray("Configs/PeopleSkinClothColor");
        GameDataUtils.SkinClothesColorInfoList = new List<PeopleSkinClothesColorInfo>();

        for (int i = 0; i < barberLevelInfor_Start.Count; i++)
        {
            JsonObject levelInfo = barberLevelInfor_Start[i] as JsonObject;
            PeopleSkinClothesColorInfo tempLevelInfor = new PeopleSkinClothesColorInfo();

            tempLevelInfor.type = levelInfo.GetString("type");
            tempLevelInfor.skinColorStr = HexColor.HexToColor(levelInfo.GetString("skin") + "ff");
            tempLevelInfor.hairNameStr = levelInfo.GetString("hair");
            tempLevelInfor.mouthColorStr = HexColor.HexToColor(levelInfo.GetString("mouth") + "ff");

            tempLevelInfor.bodyColorStr = HexColor.HexToColor(levelInfo.GetString("body") + "ff");
            tempLevelInfor.armColorStr = HexColor.HexToColor(levelInfo.GetString("arm") + "ff");
            tempLevelInfor.pantsAndSkirtColorStr = HexColor.HexToColor(levelInfo.GetString("leg1") + "ff");
            string decorate = levelInfo.GetString("leg2");
            // A leg2 value of "0" means no decoration colour, and white is used instead of parsing
            // it.
            if (decorate == "0")
            {
                tempLevelInfor.decorateColorStr = Color.white;
            }
            else
            {
                tempLevelInfor.decorateColorStr = HexColor.HexToColor(decorate + "ff");
            }

            GameDataUtils.SkinClothesColorInfoList.Add(tempLevelInfor);
        }
    }

    /// <summary>
    /// Unlike the other tables, these two values are read directly as ints with GetInt rather than
    /// parsed from strings.
    /// </summary>
    public void LoadLevelTableGold()
    {
        JsonArray barberLevelInfor_Start = DeserializeObjectJsonArray("Configs/LevelTableGold");
        GameDataUtils.LevelTableGold = new List<LevelTableGold>();
        for (int i = 0; i < barberLevelInfor_Start.Count; i++)
        {
            JsonObject levelInfo = barberLevelInfor_Start[i] as JsonObject;
            LevelTableGold tempLevelInfor = new LevelTableGold();

            tempLevelInfor.minBenifit = levelInfo.GetInt("min");
            tempLevelInfor.levelUpBenifit = levelInfo.GetInt("cost");

            GameDataUtils.LevelTableGold.Add(tempLevelInfor);
        }
    }

    /// <summary>
    /// Maps each text ID to the field named by the current language code, so with CurrentLanguage
    /// "JP" every entry takes its "JP" value. A repeated ID keeps the first value and logs an
    /// error.
    /// </summary>
    private Dictionary<string, string> Loadinfor(JsonArray jarr)
    {
        Dictionary<string, string> oldData = new Dictionary<string, string>();
        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject jobj = jarr[i] as JsonObject;
            if (!oldData.ContainsKey(jobj.GetString("ID")))
            {
                oldData.Add(jobj.GetString("ID"), jobj.GetString(GameDataUtils.CurrentLanguage));
            }
            else
            {
                Debug.LogError("数据表存在相同ID ------- " + jobj.GetString("ID"));
            }
        }
        return oldData;
    }




    /// <summary>
    /// Rebuilds all progress lists from the saved UserData object, or from defaults on a first run.
    /// The lists are recreated first, so both branches start from empty ones.
    /// </summary>
    private void LoadUserData()
    {

        JsonObject userDatas = isOldUserJobj("UserData");
        GameDataUtils.tableIsUnLock = new List<bool>();
        GameDataUtils.mapIsUnLock = new List<bool>();
        GameDataUtils.currenGuestLevelList = new List<int>();
        GameDataUtils.currenCustomCutHairSpeedLevelList = new List<int>();
        GameDataUtils.currenMoneyLevelList = new List<int>();

        if (userDatas != null)
        {
            GameDataUtils.CurrentExperence = BigInteger.Parse(userDatas.GetString("CurrentExperence"));

            GameDataUtils.CurrentMoney = BigInteger.Parse(userDatas.GetString("CurrentMoney"));

            GameDataUtils.LevelNum = userDatas.GetInt("LevelNum");

            // Per-map levels are stored as separate objects keyed "levelInfoData0",
            // "levelInfoData1" and so on, and MapNum of them are read, so the save must contain at
            // least that many.
            for (int i = 0; i < GameDataUtils.MapNum; i++)
            {
                JsonObject levelInfoData = userDatas.GetJsonObject("levelInfoData"+i);
                GameDataUtils.currenGuestLevelList.Add(levelInfoData.GetInt("currenGuestLevel"));
                GameDataUtils.currenCustomCutHairSpeedLevelList.Add(levelInfoData.GetInt("currenCustomCutHairSpeedLevel"));
                GameDataUtils.currenMoneyLevelList.Add(levelInfoData.GetInt("currenMoneyLevel"));
            }

           
            // Unlock flags are read by the saved object's own entry count, keys "tableIsUnLock0"
            // upward, so the list length follows what was saved rather than the current TableNum.
            JsonObject tableDataJobj = userDatas.GetJsonObject("tableIsUnLock");
            for (int i = 0; i < tableDataJobj.Count; i++)
            {
                GameDataUtils.tableIsUnLock.Add(tableDataJobj.GetBoolean("tableIsUnLock"+i));
            }

            JsonObject mapDataJobj = userDatas.GetJsonObject("mapIsUnLock");
            for (int i = 0; i < mapDataJobj.Count; i++)
            {
                GameDataUtils.mapIsUnLock.Add(mapDataJobj.GetBoolean("mapIsUnLock"+i));
            }
        }
        else
        {
            GameDataUtils.IsinGuidance = false;

            GameDataUtils.CurrentExperence = 0;

            GameDataUtils.CurrentMoney = 0;

            GameDataUtils.LevelNum = 1;

            for (int i = 0; i < GameDataUtils.MapNum; i++)
            {
                GameDataUtils.currenGuestLevelList.Add(0);
                GameDataUtils.currenCustomCutHairSpeedLevelList.Add(0);
                GameDataUtils.currenMoneyLevelList.Add(0);
            }

            // Both unlock lists get TableNum entries here, while SaveUserData later reads MapNum
            // entries of mapIsUnLock.
            for (int i = 0; i < GameDataUtils.TableNum; i++)
            {
                GameDataUtils.tableIsUnLock.Add(false);

                GameDataUtils.mapIsUnLock.Add(false);
            }
        }
    }

    /// <summary>
    /// Restores seat, barber and hair-style levels per table from the DeskData array, one object
    /// per table in order; with no save, each of the three lists gets TableNum zeros.
    /// </summary>
    private void LoadDeskData()
    {
        JsonArray userDatas = isOldUser("DeskData");
        GameDataUtils.seatLevel = new List<int>();
        GameDataUtils.BarberLevel = new List<int>();
        GameDataUtils.hairStyleLevel = new List<int>();
        if (userDatas != null)
        {
            for (int i = 0; i < userDatas.Count; i++)
            {
                JsonObject tempLevelInfor = userDatas[i] as JsonObject;
                GameDataUtils.seatLevel.Add(tempLevelInfor.GetInt("seatLevel"));

                GameDataUtils.BarberLevel.Add(tempLevelInfor.GetInt("BarberLevel"));

                GameDataUtils.hairStyleLevel.Add(tempLevelInfor.GetInt("hairStyleLevel"));
            }
        }
        else
        {
            for (int i = 0; i < GameDataUtils.TableNum; i++)
            {
                GameDataUtils.seatLevel.Add(0);

                GameDataUtils.BarberLevel.Add(0);

                GameDataUtils.hairStyleLevel.Add(0);
            }

        }
    }


    private void initBarBaseInforAndCustiomsInfor()
    {
        List<BaseBarBerInfo> _BaseBarBerList = new List<BaseBarBerInfo>();
        List<BaseCustomerInfo> _BaseCustomerList = new List<BaseCustomerInfo>();
        for (int i = 0; i < 4; i++)
        {
        }
    }

    //预设数据

    private void CreateMathfjson()
    {

        JsonArray jarr = new JsonArray();

        for (int i = 0; i < 10; i++)
        {

            JsonObject jobj = new JsonObject();
            for (int j = 1; j < 10; j++)
            {
                BigInteger num = GameDataUtils.SplitLevelGetCost(j, i);
                jobj.Add("Power_" + j, num.ToString());
            }

            for (int j = 10; j < 100; j += 10)
            {
                BigInteger num = GameDataUtils.SplitLevelGetCost(j, i);

                jobj.Add("Power_" + j, num.ToString());
            }

            for (int j = 100; j < 1000; j += 100)
            {
                BigInteger num = GameDataUtils.SplitLevelGetCost(j, i);


                jobj.Add("Power_" + j, num.ToString());
            }

            for (int j = 1000; j < 10000; j += 1000)
            {
                BigInteger num = GameDataUtils.SplitLevelGetCost(j, i);

                jobj.Add("Power_" + j, num.ToString());
            }

            // With j < 30000 in steps of 10000, this loop yields exactly 10000 and 20000, matching
            // the two explicit keys LoadProductionNewMathf reads.
            for (int j = 10000; j < 30000; j += 10000)
            {
                BigInteger num = GameDataUtils.SplitLevelGetCost(j, i);

                jobj.Add("Power_" + j, num.ToString());
            }

            jarr.Add(jobj);
        }
        SaveLevelUsingPath("D:/temptest.json", jarr.ToString());

    }

    /// <summary>
    /// Sums SplitLevelGetCost over levels 1 through Expand for one production, for example Expand 3
    /// gives cost(1)+cost(2)+cost(3); Expand 0 or less returns 0.
    /// </summary>
    private BigInteger GetEquation(int productionID, int Expand, bool debug = false)
    {
        BigInteger temp = 0;

        for (int i = 1; i < Expand + 1; i++)
        {
            temp += GameDataUtils.SplitLevelGetCost(i, productionID);
        }

        return temp;
    }

    /// <summary>
    /// Reads the table in the shape CreateMathfjson produces. ProductionID is the row index, and
    /// MathfNub maps each of the 38 sampled levels to its value. Any missing "Power_" key in a row
    /// makes that lookup fail.
    /// </summary>
    private void LoadProductionNewMathf()
    {
        JsonArray barberLevelInfor_Start = DeserializeObjectJsonArray("Configs/ProductionNewMathf");
        GameDataUtils.m_ProductionMathfNew = new List<ProductionMathfNew>();
        for (int i = 0; i < barberLevelInfor_Start.Count; i++)
        {
            JsonObject levelInfo = barberLevelInfor_Start[i] as JsonObject;
            ProductionMathfNew tempLevelInfor = new ProductionMathfNew();
            tempLevelInfor.ProductionID = i;
            tempLevelInfor.MathfNub = new Dictionary<int, BigInteger>();
            for (int j = 1; j < 10; j++)
            {
                tempLevelInfor.MathfNub.Add(j, GameDataUtils.GetBigIntegerInString(levelInfo.GetString("Power_" + j)));
            }

            for (int j = 10; j < 100; j += 10)
            {
                tempLevelInfor.MathfNub.Add(j, GameDataUtils.GetBigIntegerInString(levelInfo.GetString("Power_" + j)));
            }

            for (int j = 100; j < 1000; j += 100)
            {
                tempLevelInfor.MathfNub.Add(j, GameDataUtils.GetBigIntegerInString(levelInfo.GetString("Power_" + j)));
            }


            for (int j = 1000; j < 10000; j += 1000)
            {
                tempLevelInfor.MathfNub.Add(j, GameDataUtils.GetBigIntegerInString(levelInfo.GetString("Power_" + j)));
            }

            tempLevelInfor.MathfNub.Add(10000,GameDataUtils.GetBigIntegerInString(levelInfo.GetString("Power_" + 10000)));
            tempLevelInfor.MathfNub.Add(20000, GameDataUtils.GetBigIntegerInString(levelInfo.GetString("Power_" + 20000)));
            GameDataUtils.m_ProductionMathfNew.Add(tempLevelInfor);
        }
    }

    /// <summary>
    /// Appends each row's "company" string to GameDataUtils.unitLst in file order without clearing
    /// it first, so the list index of a unit follows the asset's row order.
    /// </summary>
    private void LoadBigIntIndex()
    {
        JsonArray jarr = DeserializeObjectJsonArray("Configs/BigIntergaeIndex");

        for (int i = 0; i < jarr.Count; i++)
        {
            JsonObject unitint = jarr[i] as JsonObject;
            GameDataUtils.unitLst.Add(unitint.GetString("company"));
        }
    }

    /// <summary>
    /// Creates one default BaseBuff per name in _buffName, then overlays saved Multi, duration and
    /// DeductBullion by position. With no save it writes a default record of zeros for each buff.
    /// Saved entry i always applies to _buffName[i].
    /// </summary>
    private void loadTimeBuffs()
    {
        JsonArray recordBuff = isOldUser("TimeBuffs");

        for (int i = 0; i < _buffName.Length; i++)
        {
            GameDataUtils._AllBuffsList.Add(_buffName[i], new BaseBuff());
        }

        if (recordBuff != null)
        {
            for (int i = 0; i < recordBuff.Count; ++i)
            {
                JsonObject data = recordBuff[i] as JsonObject;
                BaseBuff temp = GameDataUtils._AllBuffsList[_buffName[i]];
                temp.Multi = data.GetInt("Multi");
                temp.duration =data.GetLong("duration");
                temp.deductBullion = data.GetInt("DeductBullion");
                // Writing temp back stores the change even if BaseBuff is a value type, where
                // editing the local copy alone would not update the dictionary.
                GameDataUtils._AllBuffsList[_buffName[i]] = temp;
            }
        }
        else
        {
            JsonArray newArray = new JsonArray();

            for (int i = 0; i < _buffName.Length; ++i)
            {
                JsonObject temp = new JsonObject();
                temp.Add("StrID", string.Empty);
                temp.Add("duration", 0);
                temp.Add("isPermanent", false);
                temp.Add("mlevel", 0);
                temp.Add("Multi", 0);
                temp.Add("DeductBullion", 0);
                newArray.Add(temp);
            }
            PlayerPrefsCustom("TimeBuffs", newArray.ToString());
        }
    }


    /// <summary>
    /// Writes all three progress keys to PlayerPrefs; each writer builds its JSON from the current
    /// GameDataUtils state and does not depend on the others.
    /// </summary>
    public void SaveData()
    {
        SaveUserData();
        SaveDeskData();
        SaveAllBuffsState();
    }

    /// <summary>
    /// Produces the exact shape LoadUserData reads. BigIntegers go in as strings so their full size
    /// survives, while per-map and unlock data use indexed keys. The level lists need at least
    /// MapNum entries and tableIsUnLock at least TableNum.
    /// </summary>
    private void SaveUserData()
    {
        JsonObject userData = new JsonObject();

        userData.Add("IsinGuidance", GameDataUtils.IsinGuidance);

        userData.Add("CurrentExperence", GameDataUtils.CurrentExperence.ToString());

        userData.Add("CurrentMoney", GameDataUtils.CurrentMoney.ToString());

        userData.Add("LevelNum", GameDataUtils.LevelNum);

        for (int i = 0; i < GameDataUtils.MapNum; i++)
        {
            JsonObject levelInfoData = new JsonObject();
            levelInfoData.Add("currenGuestLevel", GameDataUtils.currenGuestLevelList[i]);
            levelInfoData.Add("currenCustomCutHairSpeedLevel", GameDataUtils.currenCustomCutHairSpeedLevelList[i]);
            levelInfoData.Add("currenMoneyLevel", GameDataUtils.currenMoneyLevelList[i]);
            userData.Add("levelInfoData"+i, levelInfoData);
        }
        JsonObject tableIsUnLock = new JsonObject();
        JsonObject mapIsUnLock = new JsonObject();

        for (int i = 0; i < GameDataUtils.TableNum; i++)
        {
            tableIsUnLock.Add("tableIsUnLock"+i, GameDataUtils.tableIsUnLock[i]);
        }

        for (int i = 0; i < GameDataUtils.MapNum; i++)
        {
            mapIsUnLock.Add("mapIsUnLock"+i, GameDataUtils.mapIsUnLock[i]);
        }

        userData.Add("tableIsUnLock", tableIsUnLock);
        userData.Add("mapIsUnLock", mapIsUnLock);

        PlayerPrefsCustom("UserData", userData.ToString());
    }

    /// <summary>
    /// One object per table, in table order, which LoadDeskData reads back by position; all three
    /// level lists need at least TableNum entries.
    /// </summary>
    private void SaveDeskData()
    {
        JsonArray DeskDatas = new JsonArray();

        for (int i = 0; i < GameDataUtils.TableNum; i++)
        {
            JsonObject userData = new JsonObject();
            userData.Add("seatLevel", GameDataUtils.seatLevel[i]);

            userData.Add("BarberLevel", GameDataUtils.BarberLevel[i]);

            userData.Add("hairStyleLevel", GameDataUtils.hairStyleLevel[i]);
            DeskDatas.Add(userData);
        }
        PlayerPrefsCustom("DeskData", DeskDatas.ToString());
    }

    /// <summary>
    /// Unity calls this when the application quits, so progress is saved without an explicit call.
    /// </summary>
    private void OnApplicationQuit()
    {

        SaveData();
    }

    /// <summary>
    /// Skips the write when no buffs are registered. Otherwise it saves entry i under the name
    /// _buffName[i], keeping the positional order loadTimeBuffs expects. Only Multi, duration and
    /// DeductBullion are written, fewer fields than the first-run default record.
    /// </summary>
    private void SaveAllBuffsState()
    {
        if (GameDataUtils._AllBuffsList.Count <= 0)
        {
            return;
        }

        JsonArray RenewBuff = new JsonArray();

        for (int i = 0; i < GameDataUtils._AllBuffsList.Count; ++i)
        {
            BaseBuff temp = GameDataUtils._AllBuffsList[_buffName[i]];
            JsonObject data = new JsonObject();
            data.Add("Multi", temp.Multi);
            data.Add("duration", temp.duration);
            data.Add("DeductBullion",temp.deductBullion);
            RenewBuff.Add(data);
        }

        PlayerPrefsCustom("TimeBuffs", RenewBuff.ToString());
    }
    #endregion

}
