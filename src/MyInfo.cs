/*
 * Keeps player progress and settings in one component that outlives scene loads, reached through a
 * lazily found or created static instance. Seed, heart, chip, item, clear and enjoy counts sit in
 * memory multiplied by factors drawn in Awake and are read back by dividing by the same factor,
 * while the plain value is written to PlayerPrefs; the Load methods rebuild the scaled arrays from
 * those saved values. Many int properties read and write a PlayerPrefs key directly. Mission
 * counting maps type codes to array slots and passes pet-type hits on to the quest progress logic.
 * The roulette helpers turn one roll in 0 to 9999 into a slot, a reward type and a count through
 * one shared band table.
 */
using UnityEngine;
using System;

/// <summary>
/// Store for player state and settings. Scaled fields are valid only alongside the factors drawn in
/// this object's Awake, so values must pass through the Update, Get and Load methods and not be
/// copied between sessions.
/// </summary>
public class MyInfo : MonoBehaviour
{
    /// <summary>
    /// Cached singleton reference. It is set by the Instance getter and cleared in
    /// OnApplicationQuit.
    /// </summary>
    private static MyInfo m_Instance = null;

    /// <summary>
    /// Starts at 10 unless something assigns it; nothing in this class writes it.
    /// </summary>
    public int m_nStage = 10;

    public int m_nTutoCnt;

    public int m_nMissionBlockCnt;
    /// <summary>
    /// One counter per mission type code. The 26 slots match the code-to-index mapping shared by
    /// GetCheckMission and CheckMission, so adding a code means growing this array and editing both
    /// methods.
    /// </summary>
    public int[] m_nMissionCnt = new int[26];

    public int m_nMissionScore;

    /// <summary>
    /// Indexed by column (0 to 7) through SetMaxRow and GetMaxRow.
    /// </summary>
    public int[] m_nMaxRow = new int[8];
    /// <summary>
    /// Indexed by row (0 to 8) through SetMaxCol and GetMaxCol.
    /// </summary>
    public int[] m_nMaxCol = new int[9];

    /// <summary>
    /// Holds the seed value multiplied by m_RanSeed, not the seed itself. Read it through GetSeed.
    /// </summary>
    public int m_nSeed;
    /// <summary>
    /// Multiplier from 1 to 99, redrawn in every Awake. A scaled value kept from an earlier run no
    /// longer divides back correctly.
    /// </summary>
    private int m_RanSeed;

    /// <summary>
    /// Heart count multiplied by m_RanHeart. Read it through GetHeart.
    /// </summary>
    public int m_nHeart;
    private int m_RanHeart;

    /// <summary>
    /// One slot per E_ITEM_TYPE value below TOTAL. Each slot holds the count times m_RanItem.
    /// </summary>
    public int[] m_ItemCount = new int[(int)E_ITEM_TYPE.TOTAL];

    /// <summary>
    /// Chip count multiplied by m_RanChip. Read it through GetChip.
    /// </summary>
    public int m_nAttendChip;
    private int m_RanChip;

    public bool m_IsBoxMission;

    private int m_RanItem;

    public int m_nCheckClearGrade;

    /// <summary>
    /// Sixty slots, each holding a clear value times m_RanClear. Indices run from 0 to 59.
    /// </summary>
    public int[] m_nClearNum = new int[60];

    private int m_RanClear;

    // Enjoy, Enjoy Score 
    public int[] m_nEnjoyCnt = new int[60];
    /// <summary>
    /// Multiplier for m_nEnjoyCnt, drawn in Awake like the other factors.
    /// </summary>
    private int m_RanEnjoy;

    //주간미션용 변수
    public bool m_IsNext;
    public bool m_IsAlready;
    public bool m_IsFailRestart;

    /// <summary>
    /// Returns the single instance. It first searches loaded objects and creates a new "MyInfo"
    /// GameObject only if none is found.
    /// </summary>
    public static MyInfo Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // This finds an instance already placed in a scene, so a placed instance takes
                // priority over a newly created one.
                m_Instance = FindObjectOfType(typeof(MyInfo)) as MyInfo;

                if (m_Instance == null)
                {
                    var obj = new GameObject("MyInfo");
                    // AddComponent runs Awake at once, so the scaling factors are set before the
                    // getter returns.
                    m_Instance = obj.AddComponent<MyInfo>();
                }
            }
            return m_Instance;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {

    }

    /// <summary>
    /// Draws every scaling factor and keeps the object alive across scene loads.
    /// </summary>
    void Awake()
    {
        // Random.Range with int arguments excludes the upper bound, so each factor is between 1
        // and 99. Zero is never drawn, so the divisions in the Get methods cannot divide by zero.
        m_RanSeed = UnityEngine.Random.Range(1, 100);
        m_RanHeart = UnityEngine.Random.Range(1, 100);
        m_RanChip = UnityEngine.Random.Range(1, 100);
        m_RanItem = UnityEngine.Random.Range(1, 100);
        m_RanClear = UnityEngine.Random.Range(1, 100);
        m_RanEnjoy = UnityEngine.Random.Range(1, 100);

        // Without this, a scene change would destroy the object, and the next Instance call would
        // build a new one with new factors and empty arrays.
        DontDestroyOnLoad(this);
    }

    void OnApplicationQuit()
    {
        // Clearing the reference keeps a later Instance call during shutdown from returning the
        // destroyed component.
        m_Instance = null;
    }
    /// <summary>
    /// Applies the two saved mute flags to every AudioSource. Objects named exactly "BGM" follow
    /// the BGSound flag and all other sources follow the EffSound flag. A flag value of 1 means
    /// muted, and any other value means unmuted.
    /// </summary>
    public void UpdateSound()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so sources that are
        // disabled at this moment get the setting too.
        AudioSource[] audioSources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];

        for (int i = 0; i < audioSources.Length; ++i)
        {
            if (audioSources[i].name.CompareTo("BGM") == 0)
            {
                bool isBGM = IsBGSound == 1;
                audioSources[i].mute = isBGM;
            }

        }

        // The second search returns the same set as the first. Only the name test differs, so
        // together the two loops reach every source exactly once.
        AudioSource[] audioSources1 = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];

        for (int i = 0; i < audioSources1.Length; ++i)
        {
            if (audioSources1[i].name.CompareTo("BGM") != 0)
            {
                bool isEff = IsEffSound == 1;
                audioSources1[i].mute = isEff;
            }

        }

        // NGUI's own UI sound volume follows the effect flag: 0 when effects are muted and 1
        // otherwise.
        NGUITools.soundVolume = (IsEffSound == 1 ? 0 : 1);
    }

    /// <summary>
    /// Keeps the seed scaled in memory and saves it unscaled. For example, a seed of 5 with a
    /// factor of 37 stores 185 in m_nSeed and 5 under SaveSeed. A product past int range wraps
    /// around, and then GetSeed no longer returns the input.
    /// </summary>
    public void UpdateSeed(int _nSeed)
    {
        m_nSeed = _nSeed * m_RanSeed;
        SaveSeed = _nSeed;
    }

    /// <summary>
    /// Integer division undoes UpdateSeed. Following the example, 185 / 37 gives 5.
    /// </summary>
    public int GetSeed()
    {
        return m_nSeed / m_RanSeed;
    }

    /// <summary>
    /// Same scheme as UpdateSeed, using m_RanChip and the SaveChip key.
    /// </summary>
    public void UpdateChip(int _nChip)
    {
        m_nAttendChip = _nChip * m_RanChip;
        SaveChip = _nChip;
    }

    public int GetChip()
    {
        return m_nAttendChip / m_RanChip;
    }

    /// <summary>
    /// Same scheme as UpdateSeed, using m_RanHeart and the SaveHeartCnt key.
    /// </summary>
    public void UpdateHeart(int _nHeart)
    {
        m_nHeart = _nHeart * m_RanHeart;
        SaveHeartCnt = _nHeart;
    }

    public int GetHeart()
    {
        return m_nHeart / m_RanHeart;
    }

    /// <summary>
    /// Returns how many seconds have passed between the time of day saved by SaveNowHeartTime and
    /// the current time of day. Only hour, minute and second enter the difference. The saved year,
    /// month and day are not read here.
    /// </summary>
    public int ShowNowHeartTime()
    {
        int _nReturn = 0;

        // Splitting on spaces expects the date, then the time, then an optional AM or PM marker.
        // This is the shape of DateTime.ToString in a culture that prints a 12-hour clock. The
        // parsing depends on the device culture.
        string[] sDate = System.DateTime.Now.ToString().Split(' ');

        string[] sTime = sDate[1].Split(':');

        int _nHour = int.Parse(sTime[0]);

        // Converts a 12-hour reading to a 24-hour one. For example, 2 PM becomes 14 and 12 AM
        // becomes 0. Without a marker, the hour is taken as already 24-hour.
        if (2 < sDate.Length)
        {
            if (sDate[2].CompareTo("PM") == 0 && _nHour < 12)
            {
                _nHour = _nHour + 12;
            }
            else if (sDate[2].CompareTo("AM") == 0 && _nHour == 12)
            {
                _nHour = 0;
            }
        }

        // Converts the saved hour the same way, using the saved marker. If that marker is neither
        // PM nor AM, the stored hour is used unchanged.
        int _nPreHour = SaveTimeHour;

        if (SaveTimePM.CompareTo("PM") == 0 && _nPreHour < 12)
        {
            _nPreHour = _nPreHour + 12;
        }
        else if (SaveTimePM.CompareTo("AM") == 0 && _nPreHour == 12)
        {
            _nPreHour = 0;
        }

        int _nMin = int.Parse(sTime[1]);

        int _nSec = int.Parse(sTime[2]);

        // For example, 2:07:09 PM gives 14*3600 + 7*60 + 9 = 50829 seconds.
        int nAllSec = (_nHour * 60 * 60) + (_nMin * 60) + _nSec;

        int _nPreMin = SaveTimeMin;
        int _nPreSec = SaveTimeSec;

        int _nAllPreSec = (_nPreHour * 60 * 60) + (_nPreMin * 60) + _nPreSec;

        // The result becomes negative when the current time of day is earlier than the saved one.
        _nReturn = nAllSec - _nAllPreSec;

        return _nReturn;
    }

    /// <summary>
    /// Saves the current date and time into the SaveTime properties for ShowNowHeartTime to read
    /// later. The date part is split on '/' and read as month, day, year.
    /// </summary>
    public void SaveNowHeartTime()
    {
        string[] sDate = System.DateTime.Now.ToString().Split(' ');

        string[] sTime = sDate[0].Split('/');

        string[] sTime1 = sDate[1].Split(':');

        SaveTimeYear = int.Parse(sTime[2]);
        SaveTimeMonth = int.Parse(sTime[0]);
        SaveTimeDay = int.Parse(sTime[1]);

        SaveTimeHour = int.Parse(sTime1[0]);
        SaveTimeMin = int.Parse(sTime1[1]);
        SaveTimeSec = int.Parse(sTime1[2]);

        // The marker is written only when the formatted time has one. Otherwise the previous
        // SaveTimePM value remains.
        if (2 < sDate.Length)
        {
            SaveTimePM = sDate[2];
        }
    }


    /// <summary>
    /// Unscaled heart count, written by UpdateHeart. Like the other int properties here, it reads 0
    /// when the key was never set.
    /// </summary>
    public int SaveHeartCnt
    {
        get { return PlayerPrefs.GetInt("SaveHeartCnt"); }
        set { PlayerPrefs.SetInt("SaveHeartCnt", value); }
    }

    public string SaveTimePM
    {
        get { return PlayerPrefs.GetString("SaveTimePM"); }
        set { PlayerPrefs.SetString("SaveTimePM", value); }
    }

    public int SaveTimeHour
    {
        get { return PlayerPrefs.GetInt("SaveTimeHour"); }
        set { PlayerPrefs.SetInt("SaveTimeHour", value); }
    }

    public int SaveTimeMin
    {
        get { return PlayerPrefs.GetInt("SaveTimeMin"); }
        set { PlayerPrefs.SetInt("SaveTimeMin", value); }
    }

    public int SaveTimeSec
    {
        get { return PlayerPrefs.GetInt("SaveTimeSec"); }
        set { PlayerPrefs.SetInt("SaveTimeSec", value); }
    }

    public int SaveTimeYear
    {
        get { return PlayerPrefs.GetInt("SaveTimeYear"); }
        set { PlayerPrefs.SetInt("SaveTimeYear", value); }
    }

    public int SaveTimeMonth
    {
        get { return PlayerPrefs.GetInt("SaveTimeMonth"); }
        set { PlayerPrefs.SetInt("SaveTimeMonth", value); }
    }

    public int SaveTimeDay
    {
        get { return PlayerPrefs.GetInt("SaveTimeDay"); }
        set { PlayerPrefs.SetInt("SaveTimeDay", value); }
    }

    /// <summary>
    /// Read by UpdateSound, where a value of 1 mutes the "BGM" sources.
    /// </summary>
    public int IsBGSound
    {
        get { return PlayerPrefs.GetInt("BGSound"); }
        set { PlayerPrefs.SetInt("BGSound", value); }
    }

    /// <summary>
    /// Read by UpdateSound, where a value of 1 mutes every other source and sets the NGUI volume to
    /// 0.
    /// </summary>
    public int IsEffSound
    {
        get { return PlayerPrefs.GetInt("EffSound"); }
        set { PlayerPrefs.SetInt("EffSound", value); }
    }

    public int SaveFirstAttend
    {
        get { return PlayerPrefs.GetInt("SaveFirstAttend"); }
        set { PlayerPrefs.SetInt("SaveFirstAttend", value); }
    }

    public int SaveSecondAttend
    {
        get { return PlayerPrefs.GetInt("SaveSecondAttend"); }
        set { PlayerPrefs.SetInt("SaveSecondAttend", value); }
    }

    public int SaveTodayYear
    {
        get { return PlayerPrefs.GetInt("TodayYear"); }
        set { PlayerPrefs.SetInt("TodayYear", value); }
    }

    public int SaveTodayMonth
    {
        get { return PlayerPrefs.GetInt("TodayMonth"); }
        set { PlayerPrefs.SetInt("TodayMonth", value); }
    }

    public int SaveTodayDay
    {
        get { return PlayerPrefs.GetInt("TodayDay"); }
        set { PlayerPrefs.SetInt("TodayDay", value); }
    }

    public int SaveYear
    {
        get { return PlayerPrefs.GetInt("SaveYear"); }
        set { PlayerPrefs.SetInt("SaveYear", value); }
    }

    public int SaveMonth
    {
        get { return PlayerPrefs.GetInt("SaveMonth"); }
        set { PlayerPrefs.SetInt("SaveMonth", value); }
    }

    public int SaveMonth2
    {
        get { return PlayerPrefs.GetInt("SaveMonth2"); }
        set { PlayerPrefs.SetInt("SaveMonth2", value); }
    }

    public int SaveDay
    {
        get { return PlayerPrefs.GetInt("SaveDay"); }
        set { PlayerPrefs.SetInt("SaveDay", value); }
    }

    public int SaveDay2
    {
        get { return PlayerPrefs.GetInt("SaveDay2"); }
        set { PlayerPrefs.SetInt("SaveDay2", value); }
    }

    public int SaveAttendCount
    {
        get { return PlayerPrefs.GetInt("SaveAttendCount"); }
        set { PlayerPrefs.SetInt("SaveAttendCount", value); }
    }

    public int SaveThirdAttend
    {
        get { return PlayerPrefs.GetInt("SaveThirdAttend"); }
        set { PlayerPrefs.SetInt("SaveThirdAttend", value); }
    }

    public int SaveCheckAttend
    {
        get { return PlayerPrefs.GetInt("SaveCheckAttend"); }
        set { PlayerPrefs.SetInt("SaveCheckAttend", value); }
    }

    public int SaveAttendEnd
    {
        get { return PlayerPrefs.GetInt("SaveAttendEnd"); }
        set { PlayerPrefs.SetInt("SaveAttendEnd", value); }
    }

    /// <summary>
    /// Unscaled chip count, written by UpdateChip.
    /// </summary>
    public int SaveChip
    {
        get { return PlayerPrefs.GetInt("SaveChip"); }
        set { PlayerPrefs.SetInt("SaveChip", value); }
    }

    /// <summary>
    /// Unscaled seed, written by UpdateSeed.
    /// </summary>
    public int SaveSeed
    {
        get { return PlayerPrefs.GetInt("SaveSeed"); }
        set { PlayerPrefs.SetInt("SaveSeed", value); }
    }


    /// <summary>
    /// 미션 관련 스크립트
    /// </summary>
    public void InitMissionCnt()
    {
        // Resets all 26 mission counters. Nothing here writes these counters to PlayerPrefs.
        for (int i = 0; i < m_nMissionCnt.Length; ++i)
        {
            m_nMissionCnt[i] = 0;
        }
    }

    /// <summary>
    /// Returns the counter for a mission type code. Codes 1 to 6 map to slots 0 to 5. Codes 11
    /// through 61 in steps of 10 map to slots 6 to 11, codes 12 through 62 to slots 12 to 17, and
    /// codes 13 through 63 to slots 18 to 23. Codes 100 and 200 map to slots 24 and 25. For
    /// example, 42 reads slot 15. Any other code returns 0.
    /// </summary>
    public int GetCheckMission(int nType)
    {
        if (nType == 1)
        {
            return m_nMissionCnt[0];
        }
        else if (nType == 2)
        {
            return m_nMissionCnt[1];
        }
        else if (nType == 3)
        {
            return m_nMissionCnt[2];
        }
        else if (nType == 4)
        {
            return m_nMissionCnt[3];
        }
        else if (nType == 5)
        {
            return m_nMissionCnt[4];
        }
        else if (nType == 6)
        {
            return m_nMissionCnt[5];
        }
        else if (nType == 11)
        {
            return m_nMissionCnt[6];
        }
        else if (nType == 21)
        {
            return m_nMissionCnt[7];
        }
        else if (nType == 31)
        {
            return m_nMissionCnt[8];
        }
        else if (nType == 41)
        {
            return m_nMissionCnt[9];
        }
        else if (nType == 51)
        {
            return m_nMissionCnt[10];
        }
        else if (nType == 61)
        {
            return m_nMissionCnt[11];
        }
        else if (nType == 12)
        {
            return m_nMissionCnt[12];
        }
        else if (nType == 22)
        {
            return m_nMissionCnt[13];
        }
        else if (nType == 32)
        {
            return m_nMissionCnt[14];
        }
        else if (nType == 42)
        {
            return m_nMissionCnt[15];
        }
        else if (nType == 52)
        {
            return m_nMissionCnt[16];
        }
        else if (nType == 62)
        {
            return m_nMissionCnt[17];
        }
        else if (nType == 13)
        {
            return m_nMissionCnt[18];
        }
        else if (nType == 23)
        {
            return m_nMissionCnt[19];
        }
        else if (nType == 33)
        {
            return m_nMissionCnt[20];
        }
        else if (nType == 43)
        {
            return m_nMissionCnt[21];
        }
        else if (nType == 53)
        {
            return m_nMissionCnt[22];
        }
        else if (nType == 63)
        {
            return m_nMissionCnt[23];
        }
        else if (nType == 100)
        {
            return m_nMissionCnt[24];
        }
        else if (nType == 200)
        {
            return m_nMissionCnt[25];
        }

        return 0;
    }

    /// <summary>
    /// Increments the counter for a mission type code using the same mapping as GetCheckMission.
    /// Any code that maps to no slot changes no counter.
    /// </summary>
    public void CheckMission(int nType)
    {
        // Stage Rotate Bonus
        GamePlay.Instance.CheckUpdateBonusTurn(nType);

        // Codes 1 to 6 also count toward pet quests. They pass nType - 1 as the pet index, and the
        // first argument 4 selects the pet branch of UpdateQuest.
        if (nType == 1)
        {
            m_nMissionCnt[0]++;

            UpdateQuest(4, 0, 0, 0);
        }
        else if (nType == 2)
        {
            m_nMissionCnt[1]++;
            UpdateQuest(4, 0, 0, 1);
        }
        else if (nType == 3)
        {
            m_nMissionCnt[2]++;
            UpdateQuest(4, 0, 0, 2);
        }
        else if (nType == 4)
        {
            m_nMissionCnt[3]++;
            UpdateQuest(4, 0, 0, 3);
        }
        else if (nType == 5)
        {
            m_nMissionCnt[4]++;
            UpdateQuest(4, 0, 0, 4);
        }
        else if (nType == 6)
        {
            m_nMissionCnt[5]++;
            UpdateQuest(4, 0, 0, 5);
        }
        else if (nType == 11)
        {
            m_nMissionCnt[6]++;
        }
        else if (nType == 21)
        {
            m_nMissionCnt[7]++;
        }
        else if (nType == 31)
        {
            m_nMissionCnt[8]++;
        }
        else if (nType == 41)
        {
            m_nMissionCnt[9]++;
        }
        else if (nType == 51)
        {
            m_nMissionCnt[10]++;
        }
        else if (nType == 61)
        {
            m_nMissionCnt[11]++;
        }
        else if (nType == 12)
        {
            m_nMissionCnt[12]++;
        }
        else if (nType == 22)
        {
            m_nMissionCnt[13]++;
        }
        else if (nType == 32)
        {
            m_nMissionCnt[14]++;
        }
        else if (nType == 42)
        {
            m_nMissionCnt[15]++;
        }
        else if (nType == 52)
        {
            m_nMissionCnt[16]++;
        }
        else if (nType == 62)
        {
            m_nMissionCnt[17]++;
        }
        else if (nType == 13)
        {
            m_nMissionCnt[18]++;
        }
        else if (nType == 23)
        {
            m_nMissionCnt[19]++;
        }
        else if (nType == 33)
        {
            m_nMissionCnt[20]++;
        }
        else if (nType == 43)
        {
            m_nMissionCnt[21]++;
        }
        else if (nType == 53)
        {
            m_nMissionCnt[22]++;
        }
        else if (nType == 63)
        {
            m_nMissionCnt[23]++;
        }
        else if (nType == 100)
        {
            m_nMissionCnt[24]++;
        }
        else if (nType == 200)
        {
            m_nMissionCnt[25]++;
        }
    }

    // 룰렛 관련 스크립트
    public int GetRouletteReward(int nRan)
    {
        int nSel = 0;

        // The same band bounds appear in GetRouletteRewardType and GetRouletteRewardCount. All
        // three must change together, or the slot, type and count for one roll will disagree.
        if (nRan < 1760)
        {
            nSel = 0;
        }
        else if (1760 <= nRan && nRan < 2960)
        {
            nSel = 1;
        }
        else if (2960 <= nRan && nRan < 3920)
        {
            nSel = 2;
        }
        else if (3920 <= nRan && nRan < 4145)
        {
            nSel = 3;
        }
        else if (4145 <= nRan && nRan < 4220)
        {
            nSel = 4;
        }
        else if (4220 <= nRan && nRan < 4550)
        {
            nSel = 5;
        }
        else if (4550 <= nRan && nRan < 4610)
        {
            nSel = 6;
        }
        else if (4610 <= nRan && nRan < 4685)
        {
            nSel = 7;
        }
        else if (4685 <= nRan && nRan < 4715)
        {
            nSel = 8;
        }
        else if (4715 <= nRan && nRan < 4895)
        {
            nSel = 9;
        }
        else if (4895 <= nRan && nRan < 6095)
        {
            nSel = 10;
        }
        else if (6095 <= nRan && nRan < 7315)
        {
            nSel = 11;
        }
        else if (7315 <= nRan && nRan < 7375)
        {
            nSel = 12;
        }
        else if (7375 <= nRan && nRan < 7465)
        {
            nSel = 13;
        }
        else if (7465 <= nRan && nRan < 7525)
        {
            nSel = 14;
        }
        else if (7525 <= nRan && nRan < 7750)
        {
            nSel = 15;
        }
        else if (7750 <= nRan && nRan < 7860)
        {
            nSel = 16;
        }
        else if (7860 <= nRan && nRan < 8340)
        {
            nSel = 17;
        }
        else if (8340 <= nRan && nRan < 8350)
        {
            nSel = 18;
        }
        else if (8350 <= nRan && nRan < 8425)
        {
            nSel = 19;
        }
        else if (8425 <= nRan && nRan < 8650)
        {
            nSel = 20;
        }
        else if (8650 <= nRan && nRan < 9850)
        {
            nSel = 21;
        }
        else if (9850 <= nRan && nRan < 10000)
        {
            nSel = 22;
        }

        return nSel;
    }

    /// <summary>
    /// Gives the reward type code for the band a roll falls in. For example, a roll of 4300 is in
    /// the 4220 to 4549 band, which is slot 5, and returns type 8. Rolls at or above 10000 return
    /// 0.
    /// </summary>
    public int GetRouletteRewardType(int nRan)
    {
        int nReward = 0;

        if (nRan < 1760)
        {
            nReward = 8;
        }
        else if (1760 <= nRan && nRan < 2960)
        {
            nReward = 0;
        }
        else if (2960 <= nRan && nRan < 3920)
        {
            nReward = 7;
        }
        else if (3920 <= nRan && nRan < 4145)
        {
            nReward = 0;
        }
        else if (4145 <= nRan && nRan < 4220)
        {
            nReward = 6;
        }
        else if (4220 <= nRan && nRan < 4550)
        {
            nReward = 8;
        }
        else if (4550 <= nRan && nRan < 4610)
        {
            nReward = 5;
        }
        else if (4610 <= nRan && nRan < 4685)
        {
            nReward = 1;
        }
        else if (4685 <= nRan && nRan < 4715)
        {
            nReward = 2;
        }
        else if (4715 <= nRan && nRan < 4895)
        {
            nReward = 7;
        }
        else if (4895 <= nRan && nRan < 6095)
        {
            nReward = 1;
        }
        else if (6095 <= nRan && nRan < 7315)
        {
            nReward = 10;
        }
        else if (7315 <= nRan && nRan < 7375)
        {
            nReward = 7;
        }
        else if (7375 <= nRan && nRan < 7465)
        {
            nReward = 2;
        }
        else if (7465 <= nRan && nRan < 7525)
        {
            nReward = 3;
        }
        else if (7525 <= nRan && nRan < 7750)
        {
            nReward = 6;
        }
        else if (7750 <= nRan && nRan < 7860)
        {
            nReward = 8;
        }
        else if (7860 <= nRan && nRan < 8340)
        {
            nReward = 2;
        }
        else if (8340 <= nRan && nRan < 8350)
        {
            nReward = 9;
        }
        else if (8350 <= nRan && nRan < 8425)
        {
            nReward = 0;
        }
        else if (8425 <= nRan && nRan < 8650)
        {
            nReward = 1;
        }
        else if (8650 <= nRan && nRan < 9850)
        {
            nReward = 6;
        }
        else if (9850 <= nRan && nRan < 10000)
        {
            nReward = 4;
        }

        return nReward;
    }

    /// <summary>
    /// Gives the amount awarded for the roll's band. Continuing the example, 4300 returns 100. The
    /// count starts at 1, so a roll of 10000 or more gives 1.
    /// </summary>
    public int GetRouletteRewardCount(int nRan)
    {
        int nCnt = 1;

        if (nRan < 1760)
        {
            nCnt = 10;
        }
        else if (1760 <= nRan && nRan < 2960)
        {
            nCnt = 1;
        }
        else if (2960 <= nRan && nRan < 3920)
        {
            nCnt = 1;           
        }
        else if (3920 <= nRan && nRan < 4145)
        {
            nCnt = 3;
        }
        else if (4145 <= nRan && nRan < 4220)
        {
            nCnt = 5;
        }
        else if (4220 <= nRan && nRan < 4550)
        {
            nCnt = 100;
        }
        else if (4550 <= nRan && nRan < 4610)
        {
            nCnt = 1;
        }
        else if (4610 <= nRan && nRan < 4685)
        {
            nCnt = 5;
        }
        else if (4685 <= nRan && nRan < 4715)
        {
            nCnt = 3;
        }
        else if (4715 <= nRan && nRan < 4895)
        {
            nCnt = 3;
        }
        else if (4895 <= nRan && nRan < 6095)
        {
            nCnt = 1;
        }
        else if (6095 <= nRan && nRan < 7315)
        {
            nCnt = 1;
        }
        else if (7315 <= nRan && nRan < 7375)
        {
            nCnt = 5;
        }
        else if (7375 <= nRan && nRan < 7465)
        {
            nCnt = 2;
        }
        else if (7465 <= nRan && nRan < 7525)
        {
            nCnt = 1;
        }
        else if (7525 <= nRan && nRan < 7750)
        {
            nCnt = 3;
        }
        else if (7750 <= nRan && nRan < 7860)
        {
            nCnt = 1000;
        }
        else if (7860 <= nRan && nRan < 8340)
        {
            nCnt = 1;
        }
        else if (8340 <= nRan && nRan < 8350)
        {
            nCnt = 1;
        }
        else if (8350 <= nRan && nRan < 8425)
        {
            nCnt = 5;
        }
        else if (8425 <= nRan && nRan < 8650)
        {
            nCnt = 3;
        }
        else if (8650 <= nRan && nRan < 9850)
        {
            nCnt = 1;
        }
        else if (9850 <= nRan && nRan < 10000)
        {
            nCnt = 1;
        }

        return nCnt;
    }

    /// <summary>
    /// Finds the scene object named "PopupMgr" and returns its PopupMgr component. GameObject.Find
    /// only sees active objects, so the object must be present and active, or the GetComponent call
    /// fails on a null reference.
    /// </summary>
    public PopupMgr GetPopupMgr()
    {
        GameObject popupMgrObj = GameObject.Find("PopupMgr");

        PopupMgr popupMgr = popupMgrObj.GetComponent<PopupMgr>();

        return popupMgr;
    }

    /// <summary>
    /// Same lookup as GetPopupMgr, for the object named "ItemMgr".
    /// </summary>
    public ItemMgr GetItemMgr()
    {
        GameObject itemMgrObj = GameObject.Find("ItemMgr");

        ItemMgr itemMgr = itemMgrObj.GetComponent<ItemMgr>();

        return itemMgr;
    }

    /// <summary>
    /// Same lookup as GetPopupMgr, for the object named "QuestMgr".
    /// </summary>
    public QuestMgr GetQuestMgr()
    {
        GameObject questMgrObj = GameObject.Find("QuestMgr");

        QuestMgr questMgr = questMgrObj.GetComponent<QuestMgr>();

        return questMgr;
    }

    // 스테이지 새로운 클리어 판단 스크립트
    public int GetClearNum(int nGrade1, int nGrade2, int nGrade3, int nScore)
    {
        int _nCheckClearGrade = 0;

        if (nScore >= nGrade1 && nScore < nGrade2)
        {
            _nCheckClearGrade = 1;
        }
        else if (nScore >= nGrade2 && nScore < nGrade3)
        {
            _nCheckClearGrade = 2;
        }
        else if (nScore >= nGrade3)
        {
            _nCheckClearGrade = 3;
        }

        return _nCheckClearGrade;
    }

    /// <summary>
    /// Scales and keeps one item count in memory and saves the plain count under the key "ItemCnt"
    /// followed by the type number. _nType must be from 0 to TOTAL - 1.
    /// </summary>
    public void UpdateItemCount(int _nType, int _nCount)
    {
        m_ItemCount[_nType] = _nCount * m_RanItem;
        SaveItemCnt(_nType, _nCount);
    }

    public int GetItemCount(int _nType)
    {
        return m_ItemCount[_nType] / m_RanItem;
    }

    /// <summary>
    /// Rebuilds every scaled item slot from PlayerPrefs. Missing keys load as 0. Call this after
    /// Awake, because it multiplies by m_RanItem.
    /// </summary>
    public void LoadItemCnt()
    {
        for (int i = 0; i < m_ItemCount.Length; ++i)
        {
            int nCnt = GetItemCnt(i);
            m_ItemCount[i] = nCnt * m_RanItem;
        }
    }

    /// <summary>
    /// Reads the plain saved count straight from PlayerPrefs, skipping the in-memory copy.
    /// </summary>
    public int GetItemCnt(int nType)
    {
        string sTemp = string.Format("ItemCnt{0}", nType);
        return PlayerPrefs.GetInt(sTemp);
    }

    public void SaveItemCnt(int nType, int nCnt)
    {
        string sTemp = string.Format("ItemCnt{0}", nType);
        PlayerPrefs.SetInt(sTemp, nCnt);
    }

    /// <summary>
    /// Same scheme as UpdateItemCount, using the "ClearNum" keys, m_RanClear and slots 0 to 59.
    /// </summary>
    public void UpdateClearNum(int _nType, int _nCount)
    {
        m_nClearNum[_nType] = _nCount * m_RanClear;
        SaveClearCnt(_nType, _nCount);
    }

    /// <summary>
    /// Takes one argument, which separates it from the four-argument grade helper. It returns the
    /// unscaled clear value for a slot.
    /// </summary>
    public int GetClearNum(int _nType)
    {
        return m_nClearNum[_nType] / m_RanClear;
    }

    /// <summary>
    /// Loads all 60 clear values from PlayerPrefs into the scaled array.
    /// </summary>
    public void LoadClearNum()
    {
        for (int i = 0; i < m_nClearNum.Length; ++i)
        {
            int nCnt = GetClearCnt(i);
            m_nClearNum[i] = nCnt * m_RanClear;
        }
    }

    public int GetClearCnt(int nType)
    {
        string sTemp = string.Format("ClearNum{0}", nType);
        return PlayerPrefs.GetInt(sTemp);
    }

    public void SaveClearCnt(int nType, int nCnt)
    {
        string sTemp = string.Format("ClearNum{0}", nType);
        PlayerPrefs.SetInt(sTemp, nCnt);
    }

    public int SaveStage
    {
        get { return PlayerPrefs.GetInt("SaveStage"); }
        set { PlayerPrefs.SetInt("SaveStage", value); }
    }

    public int SaveUnLock1
    {
        get { return PlayerPrefs.GetInt("SaveUnLock1"); }
        set { PlayerPrefs.SetInt("SaveUnLock1", value); }
    }

    public int SaveUnLock2
    {
        get { return PlayerPrefs.GetInt("SaveUnLock2"); }
        set { PlayerPrefs.SetInt("SaveUnLock2", value); }
    }

    public int SaveQuest1
    {
        get { return PlayerPrefs.GetInt("SaveQuest1"); }
        set { PlayerPrefs.SetInt("SaveQuest1", value); }
    }

    public int SaveQuest2
    {
        get { return PlayerPrefs.GetInt("SaveQuest2"); }
        set { PlayerPrefs.SetInt("SaveQuest2", value); }
    }

    public int SaveQuest3
    {
        get { return PlayerPrefs.GetInt("SaveQuest3"); }
        set { PlayerPrefs.SetInt("SaveQuest3", value); }
    }

    public int SaveQuest1Cnt
    {
        get { return PlayerPrefs.GetInt("SaveQuest1Cnt"); }
        set { PlayerPrefs.SetInt("SaveQuest1Cnt", value); }
    }

    public int SaveQuest2Cnt
    {
        get { return PlayerPrefs.GetInt("SaveQuest2Cnt"); }
        set { PlayerPrefs.SetInt("SaveQuest2Cnt", value); }
    }

    public int SaveQuest3Cnt
    {
        get { return PlayerPrefs.GetInt("SaveQuest3Cnt"); }
        set { PlayerPrefs.SetInt("SaveQuest3Cnt", value); }
    }

    public int SaveQuest1Value
    {
        get { return PlayerPrefs.GetInt("SaveQuest1Value"); }
        set { PlayerPrefs.SetInt("SaveQuest1Value", value); }
    }

    public int SaveQuest2Value
    {
        get { return PlayerPrefs.GetInt("SaveQuest2Value"); }
        set { PlayerPrefs.SetInt("SaveQuest2Value", value); }
    }

    public int SaveQuest3Value
    {
        get { return PlayerPrefs.GetInt("SaveQuest3Value"); }
        set { PlayerPrefs.SetInt("SaveQuest3Value", value); }
    }

    public int SaveQuest1NowCnt
    {
        get { return PlayerPrefs.GetInt("SaveQuest1NowCnt"); }
        set { PlayerPrefs.SetInt("SaveQuest1NowCnt", value); }
    }

    public int SaveQuest2NowCnt
    {
        get { return PlayerPrefs.GetInt("SaveQuest2NowCnt"); }
        set { PlayerPrefs.SetInt("SaveQuest2NowCnt", value); }
    }

    public int SaveQuest3NowCnt
    {
        get { return PlayerPrefs.GetInt("SaveQuest3NowCnt"); }
        set { PlayerPrefs.SetInt("SaveQuest3NowCnt", value); }
    }

    public int SaveQuest1RewardEnd
    {
        get { return PlayerPrefs.GetInt("SaveQuest1RewardEnd"); }
        set { PlayerPrefs.SetInt("SaveQuest1RewardEnd", value); }
    }

    public int SaveQuest2RewardEnd
    {
        get { return PlayerPrefs.GetInt("SaveQuest2RewardEnd"); }
        set { PlayerPrefs.SetInt("SaveQuest2RewardEnd", value); }
    }

    public int SaveQuest3RewardEnd
    {
        get { return PlayerPrefs.GetInt("SaveQuest3RewardEnd"); }
        set { PlayerPrefs.SetInt("SaveQuest3RewardEnd", value); }
    }

    public int SaveFirstRevival
    {
        get { return PlayerPrefs.GetInt("SaveFirstRevival"); }
        set { PlayerPrefs.SetInt("SaveFirstRevival", value); }
    }

    public int SaveTuto1
    {
        get { return PlayerPrefs.GetInt("SaveTuto1"); }
        set { PlayerPrefs.SetInt("SaveTuto1", value); }
    }

    public int SaveTuto2
    {
        get { return PlayerPrefs.GetInt("SaveTuto2"); }
        set { PlayerPrefs.SetInt("SaveTuto2", value); }
    }

    // ENJOY NUM
    public void UpdateEnjoyNum(int _nType, int _nCount)
    {
        m_nEnjoyCnt[_nType] = _nCount * m_RanEnjoy;
        SaveEnjoyCnt(_nType, _nCount);
    }

    public int GetEnjoyNum(int _nType)
    {
        return m_nEnjoyCnt[_nType] / m_RanEnjoy;
    }

    /// <summary>
    /// Loads all 60 enjoy values from PlayerPrefs into the scaled array.
    /// </summary>
    public void LoadEnjoyNum()
    {
        for (int i = 0; i < m_nEnjoyCnt.Length; ++i)
        {
            int nCnt = GetEnjoyCnt(i);
            m_nEnjoyCnt[i] = nCnt * m_RanEnjoy;
        }
    }

    public int GetEnjoyCnt(int nType)
    {
        string sTemp = string.Format("EnjoyNum{0}", nType);
        return PlayerPrefs.GetInt(sTemp);
    }

    public void SaveEnjoyCnt(int nType, int nCnt)
    {
        string sTemp = string.Format("EnjoyNum{0}", nType);
        PlayerPrefs.SetInt(sTemp, nCnt);
    }

    /// <summary>
    /// Picks a bonus skill from 1 to 6 with chances of 30, 25, 5, 15, 15 and 10 percent.
    /// Random.Range(0, 100) gives 0 to 99, so every roll lands in a band and 0 is never returned.
    /// </summary>
    public int GetBonusTurnSkill()
    {
        // 0 는 아무것도 X
        int nType = 1;

        int nRan = UnityEngine.Random.Range(0, 100);

        if (nRan < 30)
        {
            nType = 1;
        }
        else if (30 <= nRan && nRan < 55)
        {
            nType = 2;
        }
        else if (55 <= nRan && nRan < 60)
        {
            nType = 3;
        }
        else if (60 <= nRan && nRan < 75)
        {
            nType = 4;
        }
        else if (75 <= nRan && nRan < 90)
        {
            nType = 5;
        }
        else if (90 <= nRan && nRan < 100)
        {
            nType = 6;
        }

        return nType;
    }

    /// <summary>
    /// Adds one to the progress of a saved quest slot whose type matches nType. Type 1 compares the
    /// slot's value with nStage, type 3 compares it with nItem, and any other type except 2 is
    /// treated as type 4 and compares with nPetType. Type 2 counts without comparing. Slots are
    /// tried in order 1, 2, 3, and only the first slot holding the type is examined, even when its
    /// value does not match.
    /// </summary>
    public void UpdateQuest(int nType, int nStage, int nItem, int nPetType)
    {
        if (nType == 1)
        {
            if (MyInfo.Instance.SaveQuest1 == 1)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest1Value;
                if (nSaveStage == nStage)
                {
                    // Each += reads the PlayerPrefs key and writes it back, so the progress is
                    // saved at once.
                    MyInfo.Instance.SaveQuest1NowCnt += 1;
                }
            }
            else if (MyInfo.Instance.SaveQuest2 == 1)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest2Value;
                if (nSaveStage == nStage)
                {
                    MyInfo.Instance.SaveQuest2NowCnt += 1;
                }
            }
            else if (MyInfo.Instance.SaveQuest3 == 1)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest3Value;
                if (nSaveStage == nStage)
                {
                    MyInfo.Instance.SaveQuest3NowCnt += 1;
                }
            }
        }
        else if (nType == 2)
        {
            if (MyInfo.Instance.SaveQuest1 == 2)
            {
                MyInfo.Instance.SaveQuest1NowCnt += 1;
            }
            else if (MyInfo.Instance.SaveQuest2 == 2)
            {
                MyInfo.Instance.SaveQuest2NowCnt += 1;
            }
            else if (MyInfo.Instance.SaveQuest3 == 2)
            {
                MyInfo.Instance.SaveQuest3NowCnt += 1;
            }
        }
        else if (nType == 3)
        {
            if (MyInfo.Instance.SaveQuest1 == 3)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest1Value;
                if (nSaveStage == nItem)
                {
                    MyInfo.Instance.SaveQuest1NowCnt += 1;
                }
            }
            else if (MyInfo.Instance.SaveQuest2 == 3)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest2Value;
                if (nSaveStage == nItem)
                {
                    MyInfo.Instance.SaveQuest2NowCnt += 1;
                }
            }
            else if (MyInfo.Instance.SaveQuest3 == 3)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest3Value;
                if (nSaveStage == nItem)
                {
                    MyInfo.Instance.SaveQuest3NowCnt += 1;
                }
            }
        }
        else
        {
            if (MyInfo.Instance.SaveQuest1 == 4)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest1Value;
                if (nSaveStage == nPetType)
                {
                    MyInfo.Instance.SaveQuest1NowCnt += 1;
                }
            }
            else if (MyInfo.Instance.SaveQuest2 == 4)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest2Value;
                if (nSaveStage == nPetType)
                {
                    MyInfo.Instance.SaveQuest2NowCnt += 1;
                }
            }
            else if (MyInfo.Instance.SaveQuest3 == 4)
            {
                int nSaveStage = MyInfo.Instance.SaveQuest3Value;
                if (nSaveStage == nPetType)
                {
                    MyInfo.Instance.SaveQuest3NowCnt += 1;
                }
            }
        }

        // Runs after every call, including calls that changed no slot.
        StageMain.UpdateSuccessQuestCnt();
    }

    /// <summary>
    /// Returns one of six fixed display names for a pet index. Indices 0 to 4 each have a name, and
    /// any other value, including negatives, gets the sixth.
    /// </summary>
    public string GetPetName(int nSel)
    {
        string sPetName = string.Empty;

        if (nSel == 0)
        {
            sPetName = "小猪";
        }
        else if (nSel == 1)
        {
            sPetName = "猫头鹰";
        }
        else if (nSel == 2)
        {
            sPetName = "熊猫";
        }
        else if (nSel == 3)
        {
            sPetName = "小狗";
        }
        else if (nSel == 4)
        {
            sPetName = "兔子";
        }
        else
        {
            sPetName = "猴子";
        }

        return sPetName;
    }

    /// <summary>
    /// Stores the maximum row for a column, so nCol indexes m_nMaxRow and must be 0 to 7.
    /// </summary>
    public void SetMaxRow(int nCol, int nRow)
    {
        m_nMaxRow[nCol] = nRow;
    }

    /// <summary>
    /// Returns the value saved by SetMaxRow for a column. The array starts at 0 for every column.
    /// </summary>
    public int GetMaxRow(int nCol)
    {
        return m_nMaxRow[nCol];
    }

    /// <summary>
    /// Stores the maximum column for a row, so nRow indexes m_nMaxCol and must be 0 to 8.
    /// </summary>
    public void SetMaxCol(int nRow, int nCol)
    {
        m_nMaxCol[nRow] = nCol;
    }

    /// <summary>
    /// Returns the value saved by SetMaxCol for a row, using the index range of 0 to 8.
    /// </summary>
    public int GetMaxCol(int nRow)
    {
        return m_nMaxCol[nRow];
    }
}
