/*
 * Runs the daily check-in. SetAttend records today's month and day, and clears the per-day flag
 * once the saved date falls behind today. ShowAttend (stamp screen) or ShowCheckQuest (no visuals)
 * then advances the consecutive-day streak once per day and rolls three new quests through
 * ShowQuest. ShowAttend also plays the stamp for the day reached and grants its reward through
 * SetAttendChip. State is shared through the static date fields and the MyInfo singleton's save
 * fields: while the day is unchecked, SaveMonth and SaveDay hold today and SaveMonth2 and SaveDay2
 * hold the last check-in. GetReward, GetDesc and GetIconName turn the stored type, count and value
 * of quest slot 0, 1 or 2 into display strings.
 */
using UnityEngine;
using System;

public class DailyAttend : MonoBehaviour
{
    /// <summary>
    /// Today's date as set by SetAttend: the year from the system clock, the month and day from the
    /// caller. ShowAttend and ShowCheckQuest copy the month and day into the save fields.
    /// </summary>
    public static int m_nNowYear = 0;
    public static int m_nNowMonth = 0;
    public static int m_nNowDay = 0;

    //0 - Day 1, 1 - Day 2, ...
    public static GameObject[] m_AniStampObj = new GameObject[7];

    /// <summary>
    /// The array is static, so it outlives this component. Clearing it makes later ShowAttend calls
    /// skip these slots through their null checks until InitAttend fills them again.
    /// </summary>
    void OnDestroy()
    {
        for(int i = 0; i<7; i++)
        {
            m_AniStampObj[i] = null;
        }
    }
    
    /// <summary>
    /// Quest-only entry: updates the date and flag, then runs the streak update and quest roll
    /// without touching stamp objects or granting a day reward.
    /// </summary>
    public static void InitQuest(int _nDay, int _nMonth)
    {
        SetAttend(_nDay, _nMonth);
        ShowCheckQuest();
    }
    public static void InitAttend(int _nDay, int _nMonth)
    { 
        // Looks up Day-1 to Day-7 by name and stores them at index 0 to 6, since {0:N0} prints 1
        // to 7 as plain digits. GameObject.Find returns null for a missing or inactive object,
        // which leaves that slot null and its stamp skipped later.
        for(int i=1; i<8; i++)
        {
            string targetName = string.Format("Day-{0:N0}", i);
            GameObject targetObj = GameObject.Find(targetName);
            m_AniStampObj[i-1] = targetObj;
        }
        // SetAttend must run before ShowAttend, which reads m_nNowMonth and m_nNowDay and the flag
        // SetAttend may have cleared.
        SetAttend(_nDay, _nMonth);
        ShowAttend();
    }

    public static void SetAttend( int _nDay, int _nMonth)
    {
        // The year comes from DateTime.Today, while the month and day come from the arguments.
        m_nNowYear = DateTime.Today.Year;
        m_nNowMonth = _nMonth;
        m_nNowDay = _nDay;

        // While today is still unchecked, the saved date is overwritten with today, so the streak
        // step later compares it with the last check-in kept in SaveMonth2 and SaveDay2.
        if ( MyInfo.Instance.SaveCheckAttend == 0 )
        {
            MyInfo.Instance.SaveYear = m_nNowYear;
            MyInfo.Instance.SaveMonth = m_nNowMonth;
            MyInfo.Instance.SaveDay = m_nNowDay;
        }

        // Any saved year, month or day behind today reopens the check-in by setting the flag to 0.
        // The tests cascade: the month is compared only if the year is not behind, and the day
        // only if the month is not behind. For example, saved month 5 day 20 against month 6 day 1
        // resets at the month test.
        if ( MyInfo.Instance.SaveYear < m_nNowYear )
        {
            MyInfo.Instance.SaveCheckAttend = 0;
        }
        else if (MyInfo.Instance.SaveMonth < m_nNowMonth)
        {
            MyInfo.Instance.SaveCheckAttend = 0;
        }
        else if (MyInfo.Instance.SaveDay < m_nNowDay)
        {
            MyInfo.Instance.SaveCheckAttend = 0;
        }
    }

    /// <summary>
    /// nSel 0, 1 or any other value selects quest slot 1, 2 or 3. The result is the reward entry
    /// for the slot's type (type 1 gives index 0, 2 gives 1, 3 gives 2, anything else gives 3)
    /// times the slot's count, as a string. For example, an entry of 10 with count 3 gives "30".
    /// </summary>
    public static string GetReward( int nSel )
    {
        string reward = string.Empty;

		if( nSel == 0 )
		{
			int nCnt = MyInfo.Instance.SaveQuest1Cnt;

			if( MyInfo.Instance.SaveQuest1 == 1 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[0] * nCnt).ToString();
			}
			else if( MyInfo.Instance.SaveQuest1 == 2 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[1] * nCnt).ToString();
			}
			else if( MyInfo.Instance.SaveQuest1 == 3 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[2] * nCnt).ToString();
			}
			else
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[3] * nCnt).ToString();
			}
		}
		else if( nSel == 1 )
		{
			int nCnt = MyInfo.Instance.SaveQuest2Cnt;

			if( MyInfo.Instance.SaveQuest2 == 1 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[0] * nCnt).ToString();
			}
			else if( MyInfo.Instance.SaveQuest2 == 2 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[1] * nCnt).ToString();
			}
			else if( MyInfo.Instance.SaveQuest2 == 3 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[2] * nCnt).ToString();
			}
			else
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[3] * nCnt).ToString();
			}
		}
		else
		{
			int nCnt = MyInfo.Instance.SaveQuest3Cnt;

			if( MyInfo.Instance.SaveQuest3 == 1 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[0] * nCnt).ToString();
			}
			else if( MyInfo.Instance.SaveQuest3 == 2 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[1] * nCnt).ToString();
			}
			else if( MyInfo.Instance.SaveQuest3 == 3 )
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[2] * nCnt).ToString();
			}
			else
			{
				reward = (MyInfo.Instance.GetQuestMgr().m_strQuestReward[3] * nCnt).ToString();
			}
		}

        return reward;
    }
    /// <summary>
    /// Builds the quest line from the description tables at the same type index GetReward uses,
    /// wrapping numbers and names in [ff0000]…[-] color markup for the label. Type 2 has no
    /// trailing value, and the last type leaves out desc3.
    /// </summary>
    public static string GetDesc(int nSel)
    {
        string desc = string.Empty;

		if( nSel == 0 )
		{
			if( MyInfo.Instance.SaveQuest1 == 1 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[0];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[0];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[0];
				int nCnt = MyInfo.Instance.SaveQuest1Value;
				int nCnt2 = MyInfo.Instance.SaveQuest1Cnt;
				// Type 1 example: count 5 and value 12 give "desc1 [ff0000]5[-] desc3 desc2
				// [ff0000]12[-]".
				desc = desc1 + " [ff0000]" + nCnt2.ToString() +"[-] " + desc3
					+ " " + desc2 + " [ff0000]" + nCnt + "[-]";
			}
			else if( MyInfo.Instance.SaveQuest1 == 2 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[1];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[1];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[1];
				int nCnt2 = MyInfo.Instance.SaveQuest1Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() + "[-] " + desc3
					+ " " + desc2;
			}
			else if( MyInfo.Instance.SaveQuest1 == 3 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[2];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[2];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[2];
				int nCnt = MyInfo.Instance.SaveQuest1Value;
				// The value is an index into m_strItemName; ShowQuest sets it from 0 to 5.
				string itemName = MyInfo.Instance.GetItemMgr().m_strItemName[nCnt];
				int nCnt2 = MyInfo.Instance.SaveQuest1Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() +"[-] " + desc3
					+ " " + desc2 + " [ff0000]" + itemName + "[-]";
			}
			else
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[3];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[3];
				int nCnt = MyInfo.Instance.SaveQuest1Value;
				// The value goes to GetPetName instead of an item table; ShowQuest rolls it from 0
				// to 5.
				string itemName = MyInfo.Instance.GetPetName(nCnt);
				int nCnt3 = MyInfo.Instance.SaveQuest1Cnt;
				desc = desc1 + " [ff0000]" + nCnt3.ToString() + "[-] " + desc2
					+ " [ff0000]" + itemName + "[-]";
			}
		}
		else if( nSel == 1 )
		{
			if( MyInfo.Instance.SaveQuest2 == 1 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[0];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[0];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[0];
				int nCnt = MyInfo.Instance.SaveQuest2Value;
				int nCnt2 = MyInfo.Instance.SaveQuest2Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() +"[-] " + desc3
					+ " " + desc2 + " [ff0000]" + nCnt + "[-]";
			}
			else if( MyInfo.Instance.SaveQuest2 == 2 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[1];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[1];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[1];
				int nCnt2 = MyInfo.Instance.SaveQuest2Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() + "[-] " + desc3
					+ " " + desc2;
			}
			else if( MyInfo.Instance.SaveQuest2 == 3 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[2];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[2];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[2];
				int nCnt = MyInfo.Instance.SaveQuest2Value;
				string itemName = MyInfo.Instance.GetItemMgr().m_strItemName[nCnt];
				int nCnt2 = MyInfo.Instance.SaveQuest2Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() +"[-] " + desc3
					+ " " + desc2 + " [ff0000]" + itemName + "[-]";
			}
			else
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[3];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[3];
				int nCnt = MyInfo.Instance.SaveQuest2Value;
				string itemName = MyInfo.Instance.GetPetName(nCnt);
				int nCnt3 = MyInfo.Instance.SaveQuest2Cnt;
				desc = desc1 + " [ff0000]" + nCnt3.ToString() + "[-] " + desc2
					+ " [ff0000]" + itemName + "[-]";
			}
		}
		else
		{
			if( MyInfo.Instance.SaveQuest3 == 1 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[0];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[0];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[0];
				int nCnt = MyInfo.Instance.SaveQuest3Value;
				int nCnt2 = MyInfo.Instance.SaveQuest3Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() +"[-] " + desc3
					+ " " + desc2 + " [ff0000]" + nCnt + "[-]";
			}
			else if( MyInfo.Instance.SaveQuest3 == 2 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[1];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[1];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[1];
				int nCnt2 = MyInfo.Instance.SaveQuest3Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() + "[-] " + desc3
					+ " " + desc2;
			}
			else if( MyInfo.Instance.SaveQuest3 == 3 )
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[2];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[2];
				string desc3 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc3[2];
				int nCnt = MyInfo.Instance.SaveQuest3Value;
				string itemName = MyInfo.Instance.GetItemMgr().m_strItemName[nCnt];
				int nCnt2 = MyInfo.Instance.SaveQuest3Cnt;
				desc = desc1 + " [ff0000]" + nCnt2.ToString() +"[-] " + desc3
					+ " " + desc2 + " [ff0000]" + itemName + "[-]";
			}
			else
			{
				string desc1 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc1[3];
				string desc2 = MyInfo.Instance.GetQuestMgr().m_strQuestDesc2[3];
				int nCnt = MyInfo.Instance.SaveQuest3Value;
				string itemName = MyInfo.Instance.GetPetName(nCnt);
				int nCnt3 = MyInfo.Instance.SaveQuest3Cnt;
				desc = desc1 + " [ff0000]" + nCnt3.ToString() + "[-] " + desc2
					+ " [ff0000]" + itemName + "[-]";
			}
		}

        return desc;
    }
    /// <summary>
    /// Maps the slot's quest to a sprite name: type 1 gives MissionIcon-13, type 2 MissionIcon-12,
    /// type 3 the item value itself, and the last type the pet value plus 6. With ShowQuest's
    /// values of 0 to 5, items use 0 to 5 and pets 6 to 11, so no name clashes with 12 or 13. For
    /// example, pet value 2 gives MissionIcon-8.
    /// </summary>
    public static string GetIconName(int nSel)
    {
        string iconName = string.Empty;

		if( nSel == 0 )
		{
			if( MyInfo.Instance.SaveQuest1 == 1 )
			{
				iconName = "MissionIcon-13";
			}
			else if( MyInfo.Instance.SaveQuest1 == 2 )
			{
				iconName = "MissionIcon-12";
			}
			else if( MyInfo.Instance.SaveQuest1 == 3 )
			{
				string itemName = MyInfo.Instance.SaveQuest1Value.ToString();
				iconName = "MissionIcon-" + itemName;
			}
			else
			{
				int itemNum = MyInfo.Instance.SaveQuest1Value + 6;
				string itemName = itemNum.ToString();
				iconName = "MissionIcon-" + itemName;
			}
		}
		else if( nSel == 1 )
		{
			if( MyInfo.Instance.SaveQuest2 == 1 )
			{
				iconName = "MissionIcon-13";
			}
			else if( MyInfo.Instance.SaveQuest2 == 2 )
			{
				iconName = "MissionIcon-12";
			}
			else if( MyInfo.Instance.SaveQuest2 == 3 )
			{
				string itemName = MyInfo.Instance.SaveQuest2Value.ToString();
				iconName = "MissionIcon-" + itemName;
			}
			else
			{
				int itemNum = MyInfo.Instance.SaveQuest2Value + 6;
				string itemName = itemNum.ToString();
				iconName = "MissionIcon-" + itemName;
			}
		}
		else
		{
			if( MyInfo.Instance.SaveQuest3 == 1 )
			{
				iconName = "MissionIcon-13";
			}
			else if( MyInfo.Instance.SaveQuest3 == 2 )
			{
				iconName = "MissionIcon-12";
			}
			else if( MyInfo.Instance.SaveQuest3 == 3 )
			{
				string itemName = MyInfo.Instance.SaveQuest3Value.ToString();
				iconName = "MissionIcon-" + itemName;
			}
			else
			{
				int itemNum = MyInfo.Instance.SaveQuest3Value + 6;
				string itemName = itemNum.ToString();
				iconName = "MissionIcon-" + itemName;
			}
		}

        return iconName;
    }

    /// <summary>
    /// Clears each slot's progress and reward-claimed fields, then writes new types, counts and
    /// values for all three slots.
    /// </summary>
    public static void ShowQuest()
    {
        MyInfo.Instance.SaveQuest1NowCnt = 0;
        MyInfo.Instance.SaveQuest2NowCnt = 0;
        MyInfo.Instance.SaveQuest3NowCnt = 0;

        MyInfo.Instance.SaveQuest1RewardEnd = 0;
        MyInfo.Instance.SaveQuest2RewardEnd = 0;
        MyInfo.Instance.SaveQuest3RewardEnd = 0;

        // Random.Range with ints excludes the upper bound, so the first type is 1 to 4.
        int tempQuest1 = UnityEngine.Random.Range(1,5);
        MyInfo.Instance.SaveQuest1 = tempQuest1;

        // The other two slots follow the first type and wrap past 4. For a first type of 1, 2, 3
        // and 4 the slots become 1-2-3, 2-3-4, 3-4-2 and 4-1-2, so the three types always differ.
        if ((tempQuest1 + 1) > 4)
		{
			tempQuest1 = 0;
		}
        MyInfo.Instance.SaveQuest2 = tempQuest1 + 1;

        if ((tempQuest1 + 2) > 4)
		{
			tempQuest1 = 0;
		}
        MyInfo.Instance.SaveQuest3 = tempQuest1 + 2;

        int MissionCnt1Min = MyInfo.Instance.GetQuestMgr().m_strQuestCntMin[0];
        int MissionCnt1Max = MyInfo.Instance.GetQuestMgr().m_strQuestCntMax[0];
        int MissionCnt2Min = MyInfo.Instance.GetQuestMgr().m_strQuestCntMin[1];
        int MissionCnt2Max = MyInfo.Instance.GetQuestMgr().m_strQuestCntMax[1];
        int MissionCnt3Min = MyInfo.Instance.GetQuestMgr().m_strQuestCntMin[2];
        int MissionCnt3Max = MyInfo.Instance.GetQuestMgr().m_strQuestCntMax[2];
        int MissionCnt4Min = MyInfo.Instance.GetQuestMgr().m_strQuestCntMin[3];
        int MissionCnt4Max = MyInfo.Instance.GetQuestMgr().m_strQuestCntMax[3];

        // Each count is drawn from its type's minimum up to one below its maximum.
        int missionCnt1 = UnityEngine.Random.Range( MissionCnt1Min, MissionCnt1Max );
        int missionCnt2 = UnityEngine.Random.Range( MissionCnt2Min, MissionCnt2Max );
        int missionCnt3 = UnityEngine.Random.Range( MissionCnt3Min, MissionCnt3Max );
        int missionCnt4 = UnityEngine.Random.Range( MissionCnt4Min, MissionCnt4Max );

        // The target range for type 1 starts at 4 to 20 and is narrowed by the saved stage: the
        // low end rises to stage minus 8 and the high end drops to stage plus 5. Stage 20 gives 12
        // to 20 and stage 5 gives 4 to 10, and the roll then excludes the high end.
        int missionCnt2TarMin = 4;
        int missionCnt2TarMax = 20;


        int missionSaveStage = MyInfo.Instance.SaveStage;

        if (missionCnt2TarMin < ( missionSaveStage-8))
        {
            missionCnt2TarMin = (missionSaveStage-8);
        }
        if (missionCnt2TarMax >( missionSaveStage + 5 ))
        {
            missionCnt2TarMax = (missionSaveStage+5);
        }

        int missionCnt2Tar = UnityEngine.Random.Range(missionCnt2TarMin, missionCnt2TarMax);

        // Item and pet values are 0 to 5.
        int missionCntItem = UnityEngine.Random.Range(0, 6);
        int missionCntPet = UnityEngine.Random.Range(0, 6);

        // Type 1 stores a count and a target value, type 2 only a count (its value field keeps the
        // earlier one), type 3 an item value and the last type a pet value. The other two slots
        // follow the same scheme.
        if (MyInfo.Instance.SaveQuest1 == 1)
        {
            MyInfo.Instance.SaveQuest1Cnt = missionCnt1;
            MyInfo.Instance.SaveQuest1Value = missionCnt2Tar;
        }
        else if (MyInfo.Instance.SaveQuest1 == 2)
        {
			MyInfo.Instance.SaveQuest1Cnt = missionCnt2;
        }
        else if (MyInfo.Instance.SaveQuest1 == 3)
        {
			MyInfo.Instance.SaveQuest1Cnt = missionCnt3;
            MyInfo.Instance.SaveQuest1Value = missionCntItem;
        }
        else
        {
			MyInfo.Instance.SaveQuest1Cnt = missionCnt4;
            MyInfo.Instance.SaveQuest1Value = missionCntPet;
        }

        if (MyInfo.Instance.SaveQuest2 == 1)
        {
            MyInfo.Instance.SaveQuest2Cnt = missionCnt1;
            MyInfo.Instance.SaveQuest2Value = missionCnt2Tar;
        }
        else if (MyInfo.Instance.SaveQuest2 == 2)
        {
			MyInfo.Instance.SaveQuest2Cnt = missionCnt2;
        }
        else if (MyInfo.Instance.SaveQuest2 == 3)
        {
			MyInfo.Instance.SaveQuest2Cnt = missionCnt3;
            MyInfo.Instance.SaveQuest2Value = missionCntItem;
        }
        else
        {
			MyInfo.Instance.SaveQuest2Cnt = missionCnt4;
            MyInfo.Instance.SaveQuest2Value = missionCntPet;
        }

        if (MyInfo.Instance.SaveQuest3 == 1)
        {
            MyInfo.Instance.SaveQuest3Cnt = missionCnt1;
            MyInfo.Instance.SaveQuest3Value = missionCnt2Tar;
        }
        else if (MyInfo.Instance.SaveQuest3 == 2)
        {
			MyInfo.Instance.SaveQuest3Cnt = missionCnt2;
        }
        else if (MyInfo.Instance.SaveQuest3 == 3)
        {
			MyInfo.Instance.SaveQuest3Cnt = missionCnt3;
            MyInfo.Instance.SaveQuest3Value = missionCntItem;
        }
        else
        {
			MyInfo.Instance.SaveQuest3Cnt = missionCnt4;
            MyInfo.Instance.SaveQuest3Value = missionCntPet;
        }

        // Both callers run this before raising the streak, so a count of 0 means no check-in yet.
        // That case gets the fixed types 2, 1 and 3, each with count 1.
        if ( MyInfo.Instance.SaveAttendCount == 0 )
        {
            MyInfo.Instance.SaveQuest1 = 2;
            MyInfo.Instance.SaveQuest2 = 1;
            MyInfo.Instance.SaveQuest3 = 3;

            MyInfo.Instance.SaveQuest1Cnt = 1;
            MyInfo.Instance.SaveQuest2Cnt = 1;
            MyInfo.Instance.SaveQuest3Cnt = 1;

            MyInfo.Instance.SaveQuest1Value = 0;
            MyInfo.Instance.SaveQuest2Value = 2;
            MyInfo.Instance.SaveQuest3Value = 0;
        }

        StageMain.UpdateSuccessQuestCnt();
    }


    //첫 출석 체크할 시 실행 
    public static void ShowAttend()
    {
        // Everything up to SaveCheckAttend = 1 runs once per day; the stamp refresh loop after it
        // runs on every call.
        if (MyInfo.Instance.SaveCheckAttend == 0)
        {
            ShowQuest();

        // In the same month, the streak grows when today is exactly one day after the last
        // check-in, or when none was recorded (SaveDay2 of 0). Any other gap, such as last day 10
        // and today 12, restarts it at 1.
        if (MyInfo.Instance.SaveMonth == MyInfo.Instance.SaveMonth2)
        {
            if ( MyInfo.Instance.SaveDay - MyInfo.Instance.SaveDay2 == 1 )
            {
                MyInfo.Instance.SaveAttendCount += 1;
            }
            else if( MyInfo.Instance.SaveDay2 == 0 )
            {
                MyInfo.Instance.SaveAttendCount += 1;
            }
            else
            {
                MyInfo.Instance.SaveAttendCount = 1;
            }

            MyInfo.Instance.SaveDay = m_nNowDay;
            MyInfo.Instance.SaveDay2 = m_nNowDay;
        }
        else
        {
            // A last check-in month of 0 means none was recorded, so the streak grows.
            if (MyInfo.Instance.SaveMonth2 == 0)
            {
                MyInfo.Instance.SaveAttendCount += 1;
            }
            else
            {
                // Into the next month, the last check-in is shifted back by the length of its
                // month. For example, if the last check-in was 31 of a 31-day month and today is
                // day 1 of the month after, then 1 - (31 - 31) = 1 and the streak continues.
                int nLastDay = DateTime.DaysInMonth(MyInfo.Instance.SaveYear, MyInfo.Instance.SaveMonth2);

                // The month test uses % 12 + 1, so month 12 is followed by month 1. A last
                // check-in on day 29 of a 30-day month with today on day 1 gives 1 - (29 - 30) =
                // 2, which restarts the streak.
                if (MyInfo.Instance.SaveDay - (MyInfo.Instance.SaveDay2 - nLastDay) == 1 && MyInfo.Instance.SaveMonth == MyInfo.Instance.SaveMonth2 % 12 + 1)
                {
                    MyInfo.Instance.SaveAttendCount += 1;
                }
                else
                {
                    MyInfo.Instance.SaveAttendCount = 1;
                }
            }

            // Both copies of the month and day move to today, so the next day's comparison starts
            // from this check-in.
            MyInfo.Instance.SaveMonth = m_nNowMonth;
            MyInfo.Instance.SaveMonth2 = m_nNowMonth;
            MyInfo.Instance.SaveDay = m_nNowDay;
            MyInfo.Instance.SaveDay2 = m_nNowDay;
        }

            //출석 부: the seventh day of an unbroken streak
            if (MyInfo.Instance.SaveAttendCount == 7)
            {
                // Marks the seven-day run as finished and hides the object named DailyCheck, which
                // Find reaches only while it is active.
                MyInfo.Instance.SaveAttendEnd = 1;

                GameObject targetObj = GameObject.Find("DailyCheck");

                targetObj.SetActive(false);
            }

        // The array's seven slots make this index valid only for a streak of 1 to 7. A null slot
        // skips the animation, the particles and the day's reward.
        GameObject targetObj1 = m_AniStampObj[MyInfo.Instance.SaveAttendCount - 1];
        if (null != targetObj1)
        {
            Animation animation = targetObj1.GetComponent<Animation>();
            animation.Play();
            ParticleSystem particle = targetObj1.GetComponentInChildren<ParticleSystem>();
            particle.Play();
            SetAttendChip(MyInfo.Instance.SaveAttendCount);
        }

        // Setting the flag blocks a second streak update and reward until SetAttend clears it on a
        // later date.
        MyInfo.Instance.SaveCheckAttend = 1;
        }

        // Fills every stamp up to the current streak with full alpha and a full slider, so
        // reopening the screen redraws past days. Slots or components that are missing are
        // skipped.
        for (int count = 1; count <= MyInfo.Instance.SaveAttendCount; count++)
        {
            if (null == m_AniStampObj[count - 1])
            {
                continue;
            }

            AnimatedAlpha alpha = m_AniStampObj[count - 1].GetComponentInChildren<AnimatedAlpha>();
            if (null != alpha)
            {
                alpha.alpha = 1f;
            }

            UISlider slider = m_AniStampObj[count - 1].GetComponentInChildren<UISlider>();
            if (null != slider)
            {
                slider.value = 1;
            }
        }

    }

    /// <summary>
    /// Does the same daily step as ShowAttend, without stamps, the seven-day end or the day reward.
    /// Whichever of the two runs first on a day sets the flag, so the other skips the update.
    /// </summary>
    public static void ShowCheckQuest()
    {
        if (MyInfo.Instance.SaveCheckAttend == 0)
        {
            ShowQuest();

            if (MyInfo.Instance.SaveMonth == MyInfo.Instance.SaveMonth2)
            {
                if (MyInfo.Instance.SaveDay - MyInfo.Instance.SaveDay2 == 1)
                {
                    MyInfo.Instance.SaveAttendCount += 1;
                }
                else if (MyInfo.Instance.SaveDay2 == 0)
                {
                    MyInfo.Instance.SaveAttendCount += 1;
                }
                else
                {
                    MyInfo.Instance.SaveAttendCount = 1;
                }

                MyInfo.Instance.SaveDay = m_nNowDay;
                MyInfo.Instance.SaveDay2 = m_nNowDay;
            }
            else
            {
                if (MyInfo.Instance.SaveMonth2 == 0)
                {
                    MyInfo.Instance.SaveAttendCount += 1;
                }
                else
                {
                    int nLastDay = DateTime.DaysInMonth(MyInfo.Instance.SaveYear, MyInfo.Instance.SaveMonth2);

                    if (MyInfo.Instance.SaveDay - (MyInfo.Instance.SaveDay2 - nLastDay) == 1 && MyInfo.Instance.SaveMonth == MyInfo.Instance.SaveMonth2 % 12 + 1)
                    {
                        MyInfo.Instance.SaveAttendCount += 1;
                    }
                    else
                    {
                        MyInfo.Instance.SaveAttendCount = 1;
                    }
                }

                MyInfo.Instance.SaveMonth = m_nNowMonth;
                MyInfo.Instance.SaveMonth2 = m_nNowMonth;
                MyInfo.Instance.SaveDay = m_nNowDay;
                MyInfo.Instance.SaveDay2 = m_nNowDay;
            }

            MyInfo.Instance.SaveCheckAttend = 1;
        }
    }

    /// <summary>
    /// Grants the reward for streak day nCnt. Day 1 gives one chip; days 2, 4 and 6 add 10, 20 and
    /// 50 seed, each followed by StageMain.UpdateRubs; days 3, 5 and 7 add one of item 0, 1 and 2.
    /// Any other nCnt grants nothing and shows 0.
    /// </summary>
    public static void SetAttendChip(int nCnt)
    {
        int nResultCnt = 0;

        if (nCnt == 1)
        {
            int nCurChip = MyInfo.Instance.GetChip();
            MyInfo.Instance.UpdateChip(nCurChip + 1);
            nResultCnt = 1;
        }
        else if (nCnt == 2)
        {
            int nCurSeed = MyInfo.Instance.GetSeed();
            MyInfo.Instance.UpdateSeed(nCurSeed + 10);
            StageMain.UpdateRubs();
            nResultCnt = 10;
        }
        else if (nCnt == 3)
        {
            int nCurItemCnt = MyInfo.Instance.GetItemCount(0);
            MyInfo.Instance.UpdateItemCount(0, nCurItemCnt + 1);
            nResultCnt = 1;
        }
        else if (nCnt == 4)
        {
            int nCurSeed = MyInfo.Instance.GetSeed();
            MyInfo.Instance.UpdateSeed(nCurSeed + 20);
            StageMain.UpdateRubs();
            nResultCnt = 20;
        }
        else if (nCnt == 5)
        {
            int nCurItemCnt = MyInfo.Instance.GetItemCount(1);
            MyInfo.Instance.UpdateItemCount(1, nCurItemCnt + 1);
            nResultCnt = 1;
        }
        else if (nCnt == 6)
        {
            int nCurSeed = MyInfo.Instance.GetSeed();
            MyInfo.Instance.UpdateSeed(nCurSeed + 50);
            StageMain.UpdateRubs();
            nResultCnt = 50;
        }
        else if (nCnt == 7)
        {
            int nCurItemCnt = MyInfo.Instance.GetItemCount(2);
            MyInfo.Instance.UpdateItemCount(2, nCurItemCnt + 1);
            nResultCnt = 1;
        }


        // GameObject.Find returns only active objects, so these lookups come before any message is
        // deactivated.
        GameObject targetObj = GameObject.Find("Label (EggCount)");

        GameObject eggMsg = GameObject.Find("Msg (WhenGet)-Egg");
        GameObject itemMsg = GameObject.Find("Msg (WhenGet)-Item");
        GameObject rubsMsg = GameObject.Find("Msg (WhenGet)-Rubs");

        // Leaves active only the message for the reward kind and points the label at the matching
        // count: egg for day 1, rubs for the seed days, item for the rest.
        if (nCnt == 1)
        {
            itemMsg.SetActive(false);
            rubsMsg.SetActive(false);
        }
        else if (nCnt == 2 || nCnt == 4 || nCnt == 6)
        {
            eggMsg.SetActive(false);
            itemMsg.SetActive(false);
            targetObj = GameObject.Find("Label (RubsCount)");
        }
        else
        {
            eggMsg.SetActive(false);
            rubsMsg.SetActive(false);

            targetObj = GameObject.Find("Label (ItemCount)");
        }


        // Shows the amount granted, for example 20 on day 4.
        UILabel countLabel = targetObj.GetComponent<UILabel>();

        countLabel.text = nResultCnt.ToString();
    }
}
