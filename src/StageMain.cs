/*
 * Drives the stage-select map scene. Start loads saved progress from MyInfo.Instance and draws the
 * map: navigator marker, grade markers, green ground, decorations and lock areas. It also restores
 * hearts, chips and rubs, advances the daily check-in by date, and shows a tutorial or the
 * next-stage animation, chosen by the flags the previous scene left in MyInfo. The popups (stage
 * entry, unlock, shop, roulette, check-in, daily missions, settings) are instantiated under
 * "Popup" and wired with NGUI UIButtonMessage components that call back into this class by method
 * name, so a renamed handler loses its button. Progress advances through a chain of tween
 * callbacks: NextStage, MoveGround, OnGroundFin, MoveNavi, OnNaviFin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Its gameObject is the target of the UIButtonMessage components and tween callbacks created here,
/// so the handlers are private methods reached only by name.
/// </summary>
public class StageMain : MonoBehaviour
{
    /// <summary>
    /// Indexed by stage number minus one. InitStage overwrites entries with scene objects named
    /// "Stage{n}" (no dash) and UpdateMapScroll centres the map on them, so the array set in the
    /// Inspector needs at least m_nMaxStage slots.
    /// </summary>
    public GameObject[] m_NaviViewPos	= null;
	/// <summary>
	/// Grade markers parented under each "Level-{n}" object, one slot per stage. Start allocates it
	/// from m_nMaxStage and SetGround rebuilds it; slot i belongs to stage i+1.
	/// </summary>
	private GameObject[] m_ClearStage = null;

    /// <summary>
    /// Number of regular stages. The loops over stage buttons, roads and clear records use it, as
    /// do the clamps in UpdateGroundObj, SetNavi and UpdateMapScroll.
    /// </summary>
    public int m_nMaxStage 				= 60;
	/// <summary>
	/// Frontier stage the map is drawn up to, 1-based. Start copies it from SaveStage and GoLock
	/// replaces a lock value with 21 or 41. It can exceed m_nMaxStage once every stage is cleared,
	/// which several methods clamp.
	/// </summary>
	private int m_nNowStage 			= 1;
	/// <summary>
	/// Stage chosen for the entry popup, 1-based; ShowEnterPopup, UpdateMission and OnEnterStage
	/// subtract one to index the stage tables.
	/// </summary>
	private int m_nEnterStage 			= 1;

	/// <summary>
	/// Navigator marker instance. SetNavi and GoLock destroy and recreate it, and MoveNavi and
	/// UnLockStage add transform tweens to it.
	/// </summary>
	private GameObject m_Navi			= null;

	/// <summary>
	/// Entry popup opened by ShowEnterPopup; OnExitStage and OnCloseNoHeart destroy it.
	/// </summary>
	private GameObject m_EnterPopup		= null;

	private GameObject m_AttendPopupObj	= null;

	/// <summary>
	/// Roulette popup and its result popup; OnREnd destroys the first only while no spin is in
	/// progress.
	/// </summary>
	private GameObject m_RoulettePopupObj = null;
	private GameObject m_RouletteResultPopupObj = null;
	
	private GameObject m_SettingPopup   = null;
	private GameObject m_ItemShopPopup  = null;
	
	/// <summary>
	/// Full-screen "Screen Block" overlay created before the advance animation. OnNaviFin, or
	/// NextStage past the last stage, destroys it.
	/// </summary>
	private GameObject m_BlockPopup     = null;
	/// <summary>
	/// Unlock popup. OnMoveStage opens a new one only while this compares equal to null, which for
	/// Unity objects is also true once Destroy has taken effect.
	/// </summary>
	private GameObject m_LockPopup      = null;

	/// <summary>
	/// Badge showing how many daily missions await a reward. It is static so the static
	/// UpdateSuccessQuestCnt can replace it, and Start clears it because a static field keeps its
	/// value across scene loads.
	/// </summary>
	public static GameObject m_QuestSuccessObj = null;

	/// <summary>
	/// Current mission tutorial overlay; ShowTuto2 destroys it before loading the next step.
	/// </summary>
	private GameObject m_MissionTutoObj	= null;

	/// <summary>
	/// Hearts to grant for time spent away, computed and capped at a total of 5 in UpdateHeartTime.
	/// </summary>
	private int m_nAddHeart 			= 0;
	/// <summary>
	/// Seconds left in the current heart countdown. HeartTime counts it down against Time.time from
	/// m_startTime.
	/// </summary>
	private int m_nHeartTime 			= 0;	
	/// <summary>
	/// Seconds needed to regain one heart, and the full length of each countdown.
	/// </summary>
	public 	int m_nMaxHeartTime 		= 600;//10분

	/// <summary>
	/// Unit prices in rubs for the four exchange offers on the rubs tab, offers 0 to 3, used by
	/// UpdateItemCheckCnt and UpdateItemRubs.
	/// </summary>
	private int m_nExchangeItem1		= 250;
	private int m_nExchangeItem2		= 250;
	private int m_nExchangeItem3		= 250;
	private int m_nExchangeItem4		= 350;

	/// <summary>
	/// List prefab of the shown shop tab; AddItemTabList replaces it on each tab switch.
	/// </summary>
	private GameObject m_ItemShopList	= null;
	private GameObject m_NeedRubsObj	= null;

	private GameObject m_NoChip			= null;

	/// <summary>
	/// Start light of the roulette. OnRStart finds and hides it and OnResultClose shows it again,
	/// so OnResultClose depends on a spin having started first.
	/// </summary>
	private GameObject m_RStartLight	= null;
	/// <summary>
	/// Roulette light. OnRoulette finds it while it is active and then hides it; OnRStart shows it
	/// and OnRStop hides it.
	/// </summary>
	private GameObject m_RLight			= null;

	private GameObject m_NoHeartPopup	= null;
	private GameObject m_ItemBuyResultPopup = null;
	
	private GameObject m_QuestPopup		= null;

	/// <summary>
	/// Outcome of the last spin, set in OnRStop and applied in OnRulletEnd: the wheel slot (0 to 22
	/// in the result popup), the amount, and the reward type listed in OnRulletEnd.
	/// </summary>
	private int m_nRReward				= 0;
	private int m_nRRewardCnt			= 0;
	private int m_nRRewardType			= 0;

	/// <summary>
	/// Extra quantity beyond one for shop rows 0 to 7, changed by the up and down buttons. ShowItem
	/// and UpdateItemRubs reset all eight, so the item and rubs tabs share these counters.
	/// </summary>
	private int m_nItemCheckSel1		= 0;
	private int m_nItemCheckSel2		= 0;
	private int m_nItemCheckSel3		= 0;
	private int m_nItemCheckSel4		= 0;
	private int m_nItemCheckSel5		= 0;
	private int m_nItemCheckSel6		= 0;
	private int m_nItemCheckSel7		= 0;
	private int m_nItemCheckSel8		= 0;
	/// <summary>
	/// Tab shown in the shop: 0 package, 1 item, 2 rubs. Tab handlers ignore a tap on this tab.
	/// </summary>
	private int m_nItemShopTabSel		= 0;

	/// <summary>
	/// 1-based item ids of the entered stage's three item slots, with 0 meaning locked. UpdateItem
	/// sets them and SuccessBuyItem passes them to UpdateItemCnt.
	/// </summary>
	private int m_nItemUse1				= 0;
	private int m_nItemUse2				= 0;
	private int m_nItemUse3				= 0;

	/// <summary>
	/// Set by OnRStart and cleared by OnResultClose or OnRoulette. While it is set, OnREnd leaves
	/// the roulette open.
	/// </summary>
	private bool IsRouletteStart			= false;

	/// <summary>
	/// Day offset that the E key adds to today for simulated check-ins; it grows by one per press.
	/// </summary>
	private int m_nDayCnt				= 0;

	/// <summary>
	/// Lets the stage-3 tutorial advance in OnCloseQuest run once.
	/// </summary>
	private bool IsCheckTutoCloseQuest	= false;

	/// <summary>
	/// Time.time when the heart countdown began. 0 means no countdown is running, which UpdateHeart
	/// checks before starting HeartTime.
	/// </summary>
	private float m_startTime			= 0f;

    /// <summary>
    /// Places the map at a lock area. With the first lock open (SaveUnLock1 == 1) it targets
    /// "Stage-1002" and frontier 41, otherwise "Stage-1001" and frontier 21. It redraws markers and
    /// decorations, wires the lock button, and recreates the navigator on it. With IsMove it also
    /// tweens the navigator over 1.5 seconds from the stage before the lock, ending in OnNaviFin.
    /// </summary>
    void GoLock(bool IsMove)
	{
		GameObject Obj 			= null;
		GameObject ClearObj 	= null;

		if( MyInfo.Instance.SaveUnLock1 == 1 )
		{
			m_nNowStage = 41;
	    	Obj = GameObject.Find( "Stage-1002" );
			ClearObj = GameObject.Find( "Stage-40" );
		}
		else
		{
			m_nNowStage = 21;
	    	Obj = GameObject.Find( "Stage-1001" );
			ClearObj = GameObject.Find( "Stage-20" );
		}

		// SetGround and UpdateGroundObj read the new frontier, so m_nNowStage must be set before
		// these calls.
		SetGround( false );
        UpdateGroundObj( false ) ;

		// The lock button gets its handler here because InitStageBtnMsg only wires "Stage-1" to
		// "Stage-{m_nMaxStage}".
		UIButtonMessage _btnMsg 	= Obj.AddComponent<UIButtonMessage>();
	    _btnMsg.target 				= gameObject;
        _btnMsg.trigger 			= UIButtonMessage.Trigger.OnClick;
        _btnMsg.functionName 		= "OnMoveStage";

	    if( null != Obj )
		{
			if( null != m_Navi )
			{			
				Destroy(m_Navi);
			}

		    // The navigator shares the lock button's parent and local position, so it sits on the
		    // button inside the same map panel.
		    m_Navi 					= (GameObject)Instantiate(Resources.Load("Prefabs/Navi"));
		    m_Navi.transform.parent = Obj.transform.parent;
		    m_Navi.transform.localPosition = Obj.transform.localPosition;
		    m_Navi.transform.localScale = new Vector3(1, 1, 1);
		}

		if( IsMove )
		{
		    // In both callers SaveStage is 1001 or 1002 at this point, so OnNaviFin finds the lock
		    // button and OnMoveStage can open the unlock popup.
		    TweenTransform _tr 		= m_Navi.AddComponent<TweenTransform>();
		    _tr.eventReceiver 		= gameObject;
		    _tr.callWhenFinished 	= "OnNaviFin";
		    _tr.from = ClearObj.transform;
		    _tr.to = Obj.transform;
		    _tr.duration = 1.5f;
		    _tr.ignoreTimeScale = false;
		}

        // UpdateBtn lights the buttons and roads below the new frontier: stages 1 to 20, or 1 to
        // 40.
        UpdateBtn( m_nNowStage );

		MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Scene entry. It sets the attendance flags, loads items and stage records, and defaults a
    /// zero SaveStage to 1. It wires the stage buttons and view positions, then draws the map
    /// according to m_IsNext, m_IsAlready and m_IsFailRestart, which the previous scene left in
    /// MyInfo. Afterwards it restores hearts and currency, advances the daily check-in and shows
    /// help and the mission badge.
    /// </summary>
    void Start()
    {
		m_QuestSuccessObj = null;
		
		MyInfo.Instance.UpdateSound();

		MyInfo.Instance.SaveFirstAttend 	= 1;
		MyInfo.Instance.SaveSecondAttend 	= 1;
		MyInfo.Instance.SaveThirdAttend 	= 1;

		MyInfo.Instance.m_nTutoCnt 			= 0;

		// Sized here, after the Inspector value of m_nMaxStage is applied, so SetGround can index
		// it by stage.
		m_ClearStage = new GameObject[m_nMaxStage];
		
		MyInfo.Instance.LoadItemCnt();

		MyInfo.Instance.LoadClearNum();
		MyInfo.Instance.LoadEnjoyNum();

		// A zero SaveStage is treated as a fresh save that starts at stage 1.
		if( MyInfo.Instance.SaveStage == 0 )
		{
			MyInfo.Instance.SaveStage = 1;
		}
		m_nNowStage = MyInfo.Instance.SaveStage;

        // Buttons and view positions must be set up before the branches below, because SetGround
        // scrolls through m_NaviViewPos and OnMoveStage depends on the wired button names.
        InitStageBtnMsg();
        InitStage();

		// A saved stage of 1001 or 1002 means the player stands at a lock area. GoLock swaps in
		// frontier 21 or 41 and animates from the preceding stage only after a fresh clear
		// (m_IsNext).
		if( m_nNowStage == 1001 || m_nNowStage == 1002 )
		{
			if( MyInfo.Instance.m_IsNext )
			{
				GoLock(true);
			}
			else
			{
				GoLock(false);
			}
		}
		else
		{
		// Returning from a first clear of the frontier stage (m_IsNext set, m_IsAlready clear)
		// animates the advance. Stages 2 and 3 are the exception: the advance is deferred while a
		// tutorial shows, and OnGoQuest2 or OnCloseQuest starts it later.
		if( MyInfo.Instance.m_IsNext )
		{
			if( !MyInfo.Instance.m_IsAlready )
			{
				if( m_nNowStage == 2 )
				{
					ShowTuto2(1);
					SetNavi( true );
			        SetGround( false );
			        UpdateGroundObj( false ) ;
					UpdateLockMap();
				}
				else if( m_nNowStage == 3 )
				{
					ShowTuto2(4);
					SetNavi( true );
			        SetGround( false );
			        UpdateGroundObj( false ) ;
					UpdateLockMap();
				}
				else
				{
					// The overlay swallows taps during the ground and navigator tweens; OnNaviFin
					// removes it when the chain started by NextStage ends.
					GameObject movePop = GameObject.Find("Popup");		
					m_BlockPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Screen Block"));		
					m_BlockPopup.transform.parent = movePop.transform;
					m_BlockPopup.transform.localPosition = new Vector3( 0, 0, 0 );
					m_BlockPopup.transform.localScale = new Vector3( 1, 1, 1 );					

					NextStage();
					UpdateLockMap();
				}
			}
			else
			{
				SetNavi( true );
		        SetGround( false );
		        UpdateGroundObj( false );
				UpdateLockMap();
			}
		}
		else if( MyInfo.Instance.m_IsFailRestart )
		{
	        // After a failed stage the map is drawn in place and the entry popup for the same
	        // stage reopens through OnMoveStage, which parses the number back out of "Stage-N".
	        SetNavi( true );
	        SetGround( false );
	        UpdateGroundObj( false );
			UpdateLockMap();

			// N0 is fine for stage numbers below 1000. For 1001 and 1002 it adds a group separator
			// under cultures that use one, and the lock buttons are always looked up by literal
			// name.
			string BtnName = string.Format("Stage-{0:N0}", m_nNowStage);

			GameObject obj = GameObject.Find(BtnName);
			if( null != obj )
			{
				OnMoveStage( obj );
			}
		}
		else
		{
	        SetNavi( true );
	        SetGround( false );
	        UpdateGroundObj( false );
			UpdateLockMap();
		}
		}

        // Converts time spent away into hearts and starts the countdown label.
        UpdateHeartTime();
        
 		MyInfo.Instance.UpdateChip( MyInfo.Instance.SaveChip );
		MyInfo.Instance.UpdateSeed( MyInfo.Instance.SaveSeed );
		// Refreshes the rubs label from the seed count.
		UpdateRubs();

		// Today's date is compared with the last saved date field by field. A later year, month or
		// day counts as a new day and stores today.
		int _myYear 	= System.DateTime.Today.Year;
		int _myMonth 	= System.DateTime.Today.Month;
		int _myDay 		= System.DateTime.Today.Day;

		if( MyInfo.Instance.SaveTodayYear < _myYear )
		{
			MyInfo.Instance.SaveTodayYear 	= _myYear;
			MyInfo.Instance.SaveTodayMonth 	= _myMonth;
			MyInfo.Instance.SaveTodayDay 	= _myDay;

			// Third is checked before Second is raised, so each new day moves the chain First,
			// Second, Third by at most one step. From flags 1,0,0 a new day gives 1,1,0 and the
			// next day gives 1,1,1; reversing the two checks would jump to 1,1,1 at once.
			if( MyInfo.Instance.SaveSecondAttend == 1 && MyInfo.Instance.SaveThirdAttend == 0 )
			{
				MyInfo.Instance.SaveThirdAttend = 1;
			}

			if( MyInfo.Instance.SaveFirstAttend == 1 && MyInfo.Instance.SaveSecondAttend == 0 )
			{
				MyInfo.Instance.SaveSecondAttend = 1;
			}
		}
		else if( MyInfo.Instance.SaveTodayMonth < _myMonth )
		{
			MyInfo.Instance.SaveTodayMonth 	= _myMonth;
			MyInfo.Instance.SaveTodayDay 	= _myDay;

			if( MyInfo.Instance.SaveSecondAttend == 1 && MyInfo.Instance.SaveThirdAttend == 0 )
			{
				MyInfo.Instance.SaveThirdAttend = 1;
			}

			if( MyInfo.Instance.SaveFirstAttend == 1 && MyInfo.Instance.SaveSecondAttend == 0 )
			{
				MyInfo.Instance.SaveSecondAttend = 1;
			}
		}
		else if( MyInfo.Instance.SaveTodayDay < _myDay )
		{
			MyInfo.Instance.SaveTodayDay 	= _myDay;

			if( MyInfo.Instance.SaveSecondAttend == 1 && MyInfo.Instance.SaveThirdAttend == 0 )
			{
				MyInfo.Instance.SaveThirdAttend = 1;
			}

			if( MyInfo.Instance.SaveFirstAttend == 1 && MyInfo.Instance.SaveSecondAttend == 0 )
			{
				MyInfo.Instance.SaveSecondAttend = 1;
			}
		}

		// A save that never checked in starts the chain here, after the date step, so its first
		// day does not also raise Second.
		if( MyInfo.Instance.SaveFirstAttend == 0 )
		{
			MyInfo.Instance.SaveFirstAttend = 1;
		}

		// Once the chain reaches Third, DailyAttend records today's check-in. The popup opens by
		// itself only while SaveCheckAttend is 0.
		if( MyInfo.Instance.SaveThirdAttend == 1 )
		{
			DailyAttend.SetAttend(
				System.DateTime.Today.Day, 
				System.DateTime.Today.Month);

			if( MyInfo.Instance.SaveCheckAttend == 0 )
			{
				ShowAttendPopup(System.DateTime.Today.Day, System.DateTime.Today.Month);
			}
		}

		// After check-ins have ended, the map's check-in button is hidden.
		if( MyInfo.Instance.SaveAttendEnd == 1 )
		{
			GameObject AttendObj		= GameObject.Find( "DailyCheck" );
			// the seventh check-in of this start has hidden it already
			if( null != AttendObj )
			{
				AttendObj.SetActive(false);
			}
		}

		// ShowHelp reads the final m_nNowStage, so it runs after the map branches.
		ShowHelp();

		UpdateSuccessQuestCnt();
    }

	/// <summary>
	/// Counts daily missions that reached their target but are unclaimed, then replaces the "MC
	/// Counter" badge under "MC Counter Location" with one showing that count. No badge is created
	/// when the count is 0. With missions at 3/3 unclaimed, 5/2 claimed and 1/4, the count is 1.
	/// </summary>
	public static void UpdateSuccessQuestCnt()
	{
		int _cnt = 0;

		int SaveQuest1NowCnt	= MyInfo.Instance.SaveQuest1NowCnt;
		int SaveQuest1Cnt		= MyInfo.Instance.SaveQuest1Cnt;

		int SaveQuest2NowCnt	= MyInfo.Instance.SaveQuest2NowCnt;
		int SaveQuest2Cnt		= MyInfo.Instance.SaveQuest2Cnt;

		int SaveQuest3NowCnt	= MyInfo.Instance.SaveQuest3NowCnt;
		int SaveQuest3Cnt		= MyInfo.Instance.SaveQuest3Cnt;

		if( SaveQuest1NowCnt >= SaveQuest1Cnt && MyInfo.Instance.SaveQuest1RewardEnd == 0 )
		{
			++_cnt;
		}
		if( SaveQuest2NowCnt >= SaveQuest2Cnt && MyInfo.Instance.SaveQuest2RewardEnd == 0 )
		{
			++_cnt;
		}
		if( SaveQuest3NowCnt >= SaveQuest3Cnt && MyInfo.Instance.SaveQuest3RewardEnd == 0 )
		{
			++_cnt;
		}

		// The old badge is destroyed first, so repeated calls never stack badges.
		if( null != m_QuestSuccessObj )
		{
			Destroy( m_QuestSuccessObj );
			m_QuestSuccessObj = null;
		}

		if( 0 != _cnt )
		{
			// Without the location object no badge is made and the field stays null.
			GameObject SuccessCntLocationObj 	= GameObject.Find( "MC Counter Location" );
			if( null != SuccessCntLocationObj )
			{
				m_QuestSuccessObj 			= (GameObject)Instantiate(Resources.Load("Prefabs/MC Counter"));
				m_QuestSuccessObj.transform.parent = SuccessCntLocationObj.transform;
				m_QuestSuccessObj.transform.localPosition = new Vector3( 0, 0, 0 );
				m_QuestSuccessObj.transform.localScale = new Vector3( 1, 1, 1 );

				UILabel _label 				= m_QuestSuccessObj.GetComponentInChildren<UILabel>();
				if( null != _label )
				{
					_label.text 				= _cnt.ToString();
				}
			}
		}
	}

	/// <summary>
	/// Replaces the mission tutorial overlay. It destroys the current one, then loads the prefab
	/// for step 1 to 4 under "Popup". Any other value, such as 0, only removes the current overlay;
	/// OnQuest and OnGoQuest2 use that to clear it.
	/// </summary>
	private void ShowTuto2(int nSel)
	{
		Destroy(m_MissionTutoObj);

		GameObject PopupObj = GameObject.Find("Popup");

		if( nSel == 1 )
		{
			m_MissionTutoObj				= (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission2)-1"));
		}
		else if( nSel == 2 )
		{
			m_MissionTutoObj				= (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission2)-2"));
		}
		else if( nSel == 3 )
		{
			m_MissionTutoObj				= (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission2)-3"));
		}
		else if( nSel == 4 )
		{
			m_MissionTutoObj				= (GameObject)Instantiate(Resources.Load("Prefabs/Tutorial/Tutorial (Mission3)-5"));
		}

		if( null != m_MissionTutoObj )
		{
			m_MissionTutoObj.transform.parent = PopupObj.transform;
			m_MissionTutoObj.transform.localPosition = new Vector3( 0, 0, 0 );
			m_MissionTutoObj.transform.localScale = new Vector3( 1, 1, 1 );
		}

	}

	/// <summary>
	/// Puts a "Help" marker on the level object after the frontier: with m_nNowStage 5 it looks for
	/// "Level-6". Nothing is added when that object is not found.
	/// </summary>
	private void ShowHelp()
	{
		string _strTemp = string.Format("Level-{0:N0}",(m_nNowStage+1));
        GameObject _objTemp = GameObject.Find( _strTemp );

		if( null != _objTemp )
		{
			GameObject _EffObj 				= (GameObject)Instantiate(Resources.Load("Prefabs/Help"));
			_EffObj.transform.parent = _objTemp.transform;
			_EffObj.transform.localPosition = new Vector3( 0, 0, 0 );
			_EffObj.transform.localScale = new Vector3( 1, 1, 1 );
		}
	}

	/// <summary>
	/// Draws the lock areas to match progress. At frontier 21 or 41 the green ground jumps to the
	/// lock's clear point and the background tile grows by the vertical gap between the preceding
	/// stage's clear point and the lock's. Each lock at or below the frontier then loses its cloud,
	/// gets the unlocked effect and shows its road: 41 and above opens both locks, 21 to 40 the
	/// first.
	/// </summary>
	private void UpdateLockMap()
	{
		if( m_nNowStage == 21 )
		{
			string ClearName		= string.Format("Clear-{0:N0}", 20);
        	GameObject _ClearObj 	= GameObject.Find( ClearName );

			GameObject _ClearObj2 	= GameObject.Find( "Clear-1001" );

			if( null != _ClearObj && null != _ClearObj2 )
			{
				GameObject Ground 		= GameObject.Find( "Ground (Green)" );
				Ground.transform.localPosition = _ClearObj2.transform.localPosition;

				GameObject SpriteObj 	= GameObject.Find( "Sprite (BgTile(Green))" );
				UISprite _sprite 		= SpriteObj.GetComponent<UISprite>();

				int _k = 0;
				// Positions are truncated to int before subtracting. With Clear-20 at y 4000 and
				// Clear-1001 at y 4300 the tile grows by 300.
				_k = ((int)_ClearObj2.transform.localPosition.y - (int)_ClearObj.transform.localPosition.y);

				_sprite.height += _k;
			}
		}
		else if( m_nNowStage == 41 )
		{
			string ClearName		= string.Format("Clear-{0:N0}", 40);
        	GameObject _ClearObj 	= GameObject.Find( ClearName );

			GameObject _ClearObj2 	= GameObject.Find( "Clear-1002" );

			if( null != _ClearObj && null != _ClearObj2 )
			{
				GameObject Ground 		= GameObject.Find( "Ground (Green)" );
				Ground.transform.localPosition = _ClearObj2.transform.localPosition;

				GameObject SpriteObj 	= GameObject.Find( "Sprite (BgTile(Green))" );
				UISprite _sprite 		= SpriteObj.GetComponent<UISprite>();

				int _k = 0;
				_k = ((int)_ClearObj2.transform.localPosition.y - (int)_ClearObj.transform.localPosition.y);

				_sprite.height += _k;
			}
		}

		// Each call adds a new "UnlockStage (Release)" instance under the lock buttons it handles.
		if(41 <= m_nNowStage)
		{
			GameObject _CloudAObj					= GameObject.Find( "Image (Lock)-1001" );
			_CloudAObj.SetActive(false);

			//unlock icon
			GameObject LockAObj						= GameObject.Find( "Stage-1001" );
			GameObject UnlockAObj					= (GameObject)Instantiate(Resources.Load("Prefabs/MapObject/UnlockStage (Release)"));
			UnlockAObj.transform.parent 			= LockAObj.transform;
			UnlockAObj.transform.localPosition 		= new Vector3( 0, 0, 0 );
			UnlockAObj.transform.localScale 		= new Vector3( 1, 1, 1 );

			//road
			GameObject _RoadObj 					= GameObject.Find( "Sprite (Road)-1001" );
			UISprite _RoadSprite 					= _RoadObj.GetComponent<UISprite>();
			_RoadSprite.enabled						= true;

			////disroad
			GameObject _RoadDisObj 					= GameObject.Find( "Sprite (Road) D-1001" );
			// The disabled-road object can hold several sprites, so each child sprite is turned
			// off.
			UISprite[] _sprite 						= _RoadDisObj.GetComponentsInChildren<UISprite>();
    		if(_sprite != null) 
			{ 
				for(int a=0; a<_sprite.Length; a++) 
				{ 
					_sprite[a].enabled = false; 
				} 
			}

			GameObject _CloudBObj					= GameObject.Find( "Image (Lock)-1002" );
			_CloudBObj.SetActive(false);

			GameObject LockObj						= GameObject.Find( "Stage-1002" );
			GameObject UnlockObj					= (GameObject)Instantiate(Resources.Load("Prefabs/MapObject/UnlockStage (Release)"));
			UnlockObj.transform.parent 				= LockObj.transform;
			UnlockObj.transform.localPosition 		= new Vector3( 0, 0, 0 );
			UnlockObj.transform.localScale 			= new Vector3( 1, 1, 1 );

			//road
			GameObject _RoadObj2 					= GameObject.Find( "Sprite (Road)-1002" );
			UISprite _RoadSprite2 					= _RoadObj2.GetComponent<UISprite>();
			_RoadSprite2.enabled					= true;

			////disroad
			GameObject _RoadDisObj2 				= GameObject.Find( "Sprite (Road) D-1002" );
			UISprite[] _sprite2 					= _RoadDisObj2.GetComponentsInChildren<UISprite>();
    		if(_sprite2 != null) 
			{ 
				for(int a=0; a<_sprite2.Length; a++) 
				{ 
					_sprite2[a].enabled = false; 
				} 
			}
		}
		else if(21 <= m_nNowStage)
		{
			GameObject CloudObj					= GameObject.Find( "Image (Lock)-1001" );
			CloudObj.SetActive(false);

			GameObject LockObj					= GameObject.Find( "Stage-1001" );
			GameObject UnlockObj				= (GameObject)Instantiate(Resources.Load("Prefabs/MapObject/UnlockStage (Release)"));
			UnlockObj.transform.parent 			= LockObj.transform;
			UnlockObj.transform.localPosition 	= new Vector3( 0, 0, 0 );
			UnlockObj.transform.localScale 		= new Vector3( 1, 1, 1 );

			//road
			GameObject _RoadObj 				= GameObject.Find( "Sprite (Road)-1001" );
			UISprite _RoadSprite 				= _RoadObj.GetComponent<UISprite>();
			_RoadSprite.enabled					= true;

			////disroad
			GameObject _RoadDisObj 				= GameObject.Find( "Sprite (Road) D-1001" );
			UISprite[] _sprite 					= _RoadDisObj.GetComponentsInChildren<UISprite>();
    		if(_sprite != null) 
			{ 
				for(int a=0; a<_sprite.Length; a++) 
				{ 
					_sprite[a].enabled = false; 
				} 
			}
		}
	}

    /// <summary>
    /// Turns the time since the last saved heart tick into hearts and sets the countdown. With
    /// m_nMaxHeartTime 600, an elapsed time of 1500 grants 2 hearts and restarts at a full 600,
    /// dropping the 300 left over. An elapsed 200 grants none and leaves 400. Exactly 600 grants
    /// none here but leaves 0 seconds, so HeartTime grants that heart on its next tick.
    /// </summary>
    private void UpdateHeartTime()
    {
		m_nAddHeart = 0;
        int nTime = MyInfo.Instance.ShowNowHeartTime();

        // A negative elapsed time is treated as a full refill of 5 hearts.
        if (nTime < 0)
        {
			m_nAddHeart = 5;
            MyInfo.Instance.SaveNowHeartTime();
            nTime = 0;
        }
        else if (nTime > m_nMaxHeartTime)
        {
			// Integer division: 1500 / 600 gives 2 whole hearts.
			m_nAddHeart 	= nTime / m_nMaxHeartTime;
            MyInfo.Instance.SaveNowHeartTime();
            nTime 			= 0;
        }

        m_nHeartTime 		= m_nMaxHeartTime - nTime;
		if( m_nHeartTime >= m_nMaxHeartTime )
		{
			m_nHeartTime	= m_nMaxHeartTime;
		}

		int _saveHeartCnt 	= MyInfo.Instance.SaveHeartCnt;
		// At 5 or more hearts nothing is granted and the countdown shows full.
		if( 5 <= _saveHeartCnt)
		{
			m_nAddHeart 	= 0;
			m_nHeartTime 	= m_nMaxHeartTime;
		}

		if( 0 < m_nAddHeart )
		{
			if( 5 > _saveHeartCnt)
			{
				// Grants stop at a total of 5: 4 hearts plus 2 earned gives 1 granted.
				if( m_nAddHeart + _saveHeartCnt >= 5 )
				{
					m_nAddHeart 	= 5 - _saveHeartCnt;
				}
			}
		}

		// The total is written even when nothing was granted, which also refreshes the heart
		// state.
		MyInfo.Instance.UpdateHeart(_saveHeartCnt + m_nAddHeart);

        UpdateHeart(false);
    }
	
	/// <summary>
	/// Countdown coroutine, restarted by name each delayTime seconds. Below 5 hearts it shows the
	/// seconds left as minutes and two-digit seconds: 125 shows "2:05" and 45 shows "0:45". At 0 or
	/// less it grants one heart, resets the countdown to m_nMaxHeartTime and lets UpdateHeart begin
	/// a new run. It is started by its string name so that StopCoroutine("HeartTime") elsewhere can
	/// end it.
	/// </summary>
	private IEnumerator HeartTime(float delayTime)
	{
		GameObject _objHeartLabel 	= GameObject.Find( "Label (ChargeTime)" );
		if( null != _objHeartLabel )
        {
			UILabel _HeartTime 		= _objHeartLabel.GetComponent<UILabel>();
	    	int _nHeart 			= MyInfo.Instance.GetHeart();
			if( _nHeart < 5)
	    	{
				// Remaining time is m_nHeartTime minus the seconds since m_startTime, rounded to
				// the nearest second.
				float _flowtime 	= Time.time - m_startTime;
				float _time 		= m_nHeartTime - _flowtime;
				_time 				= Mathf.Round(_time);
				int _flowTime 		= (int)_time;
			    if( 0 < _flowTime )
	    		{
					if( 60 <= _flowTime)
		    		{
						int _nMin 		= _flowTime / 60;
						int _nSec		= _flowTime % 60;
					
						string _Time 	= string.Format("{0}:{1:D2}", _nMin, _nSec);
						_HeartTime.text = _Time;
					}
					else
					{
						string _Time = string.Format("{0}:{1:D2}", 0, _flowTime);
						_HeartTime.text = _Time;
					}
	    		}
	    		else
	    		{
					// Clearing m_startTime makes UpdateHeart treat the next countdown as new and
					// start it from now.
					m_startTime 		= 0f;
			        StopCoroutine("HeartTime");
			        MyInfo.Instance.UpdateHeart(_nHeart + 1);

			        m_nHeartTime = m_nMaxHeartTime;

			        UpdateHeart(false);

			        MyInfo.Instance.SaveNowHeartTime();
	    		}
	    	}
		}

		// Each run waits once and then starts a fresh copy of itself by name, instead of looping.
		yield return new WaitForSeconds(delayTime);
       	StartCoroutine("HeartTime", delayTime);
	}

    /// <summary>
    /// Syncs the heart display with the stored count. At 5 or more the charge label shows its fixed
    /// full text and the countdown stops; exactly 5 also clears m_startTime. Below 5 a countdown
    /// starts only when m_startTime is 0. In every case it ends by writing the heart count label.
    /// </summary>
    private void UpdateHeart(bool IsStart)
    {
		if( 5 < MyInfo.Instance.GetHeart())
		{
			GameObject _objHeartLabel 	= GameObject.Find( "Label (ChargeTime)" );
	    	UILabel _HeartTime 			= _objHeartLabel.GetComponent<UILabel>();
			_HeartTime.text 			= "满";
			StopCoroutine("HeartTime");
		}
        else if (MyInfo.Instance.GetHeart() == 5)
        {
			GameObject _objHeartLabel 	= GameObject.Find( "Label (ChargeTime)" );
	    	UILabel _HeartTime 			= _objHeartLabel.GetComponent<UILabel>();
			_HeartTime.text 			= "满";
			StopCoroutine("HeartTime");

			m_startTime 				= 0;
        }
		else
        {
			// A countdown that is already running keeps its start time, so repeated calls do not
			// reset it.
			if( m_startTime == 0 )
			{
				m_startTime = Time.time;
				if( IsStart )
				{
					if( MyInfo.Instance.GetHeart() >= 5 )
					{
						m_startTime = 0;
					}
				}
				StartCoroutine("HeartTime", 1);
			}
		}

		UpdateHeartCnt(MyInfo.Instance.GetHeart());
    }

	/// <summary>
	/// Static refresh for callers without an instance. It shows the full label at 5 or more hearts
	/// and updates the count, but neither starts nor stops the countdown.
	/// </summary>
	public static void RefreshHeart()
	{
		//충전
		if( 5 <= MyInfo.Instance.GetHeart() )
		{
			GameObject _objHeartLabel 	= GameObject.Find( "Label (ChargeTime)" );
	    	UILabel _HeartTime 			= _objHeartLabel.GetComponent<UILabel>();
			_HeartTime.text 			= "满";
		}

        UpdateHeartCnt(MyInfo.Instance.GetHeart());
	}
	
	/// <summary>
	/// Writes the number to "Label (Heart)"; that label must exist in the loaded scene.
	/// </summary>
	public static void UpdateHeartCnt(int nCnt)
	{
		GameObject _objHeartLabel 	= GameObject.Find( "Label (Heart)" );
		UILabel _HeartCnt 			= _objHeartLabel.GetComponent<UILabel>();
		_HeartCnt.text 				= nCnt.ToString();
	}

    /// <summary>
    /// Recomputes hearts earned while away and the countdown, through the same path Start uses.
    /// </summary>
    void OnApplicationPause()
    {
        UpdateHeartTime();
    }

    /// <summary>
    /// Starts the advance animation. Past the last stage it draws the map in place and removes the
    /// block overlay. Otherwise it puts the navigator on the previous stage, redraws the ground
    /// with the newest grade mark animated, and tweens the ground; the chain continues in
    /// OnGroundFin.
    /// </summary>
    private void NextStage()
    {
        // With m_nMaxStage 60, a frontier of 61 means every stage is cleared.
        if (m_nMaxStage < m_nNowStage)
        {
            Debug.Log("ClearAllStage");

            SetNavi(true);
            SetGround(false);
            UpdateGroundObj(false);
			Destroy(m_BlockPopup);
        }
        else
        {
            SetNavi(false);
            SetGround(true);
            MoveGround();
        }
    }

	/// <summary>
	/// Map button handler that reopens the check-in popup for today.
	/// </summary>
	private void OnDailyCheck()
	{
		ShowAttendPopup(System.DateTime.Today.Day, System.DateTime.Today.Month);
	}

	private void OnCloseAttend()
	{
		NGUITools.Destroy(m_AttendPopupObj);
	}

	/// <summary>
	/// Opens the daily check-in popup for the given date. After check-ins have ended it only calls
	/// DailyAttend.InitQuest and returns. Otherwise it shows the popup, hides either the
	/// already-received message (while SaveCheckAttend is 0) or the three reward messages, and lets
	/// DailyAttend.InitAttend fill it.
	/// </summary>
	private void ShowAttendPopup(int _nDay, int _nMonth)
	{
		if( MyInfo.Instance.SaveAttendEnd == 1 )
		{
			DailyAttend.InitQuest( _nDay, _nMonth );
			return;
		}

		GameObject PopupObj		= GameObject.Find( "Popup" );
		m_AttendPopupObj 		= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Daily Event"));
		m_AttendPopupObj.transform.parent = PopupObj.transform;
		m_AttendPopupObj.transform.localPosition = new Vector3( 0, 0, 0 );
		m_AttendPopupObj.transform.localScale = new Vector3( 1, 1, 1 );

		//Close Msg
		GameObject CloseObj 		= GameObject.Find("Button (CloseDailyEvent)");
		UIButtonMessage btnMsg 		= CloseObj.AddComponent<UIButtonMessage>();
		btnMsg.target 				= gameObject;
		btnMsg.trigger 				= UIButtonMessage.Trigger.OnClick;
		btnMsg.functionName 		= "OnCloseAttend";

		// These messages are found before being hidden, since GameObject.Find cannot see inactive
		// objects.
		if( MyInfo.Instance.SaveCheckAttend == 0 )
		{
			GameObject _objWhenGetAlready 		= GameObject.Find( "Msg (AlreadyGot)" );
			if( null != _objWhenGetAlready )
			{
				_objWhenGetAlready.SetActive(false);
			}
		}
		else
		{
			GameObject _objWhenGetEgg 		= GameObject.Find( "Msg (WhenGet)-Egg" );
			GameObject _objWhenGetItem 		= GameObject.Find( "Msg (WhenGet)-Item" );
			GameObject _objWhenGetRubs 		= GameObject.Find( "Msg (WhenGet)-Rubs" );
			_objWhenGetEgg.SetActive(false);
			_objWhenGetItem.SetActive(false);
			_objWhenGetRubs.SetActive(false);
		}

		MyInfo.Instance.UpdateSound();

		DailyAttend.InitAttend( _nDay, _nMonth );
	}

	////
	private void UpdateItemShopDesc(int nSelItem)
	{
		GameObject _objLabelDesc 	= GameObject.Find( "Label (ItemDesc)" );
		UILabel _labelDesc 			= _objLabelDesc.GetComponent<UILabel>();
		_labelDesc.text 			= MyInfo.Instance.GetItemMgr().m_strItemDesc[nSelItem];

		GameObject _objLabelName 	= GameObject.Find( "Label (ItemName)" );
		UILabel _labelName 			= _objLabelName.GetComponent<UILabel>();
		_labelName.text 			= MyInfo.Instance.GetItemMgr().m_strItemName[nSelItem];
	}

	/// <summary>
	/// Shop selection handlers; each passes its own number minus one as the item index.
	/// </summary>
	private void OnSelItem1()
	{
		UpdateItemShopDesc(0);
	}
	
	private void OnSelItem2()
	{
		UpdateItemShopDesc(1);
	}
	
	private void OnSelItem3()
	{
		UpdateItemShopDesc(2);
	}
	
	private void OnSelItem4()
	{
		UpdateItemShopDesc(3);
	}
	
	private void OnSelItem5()
	{
		UpdateItemShopDesc(4);
	}
	
	private void OnSelItem6()
	{
		UpdateItemShopDesc(5);
	}

	/// <summary>
	/// Refreshes owned counts on shop rows 0 to 7, skipping rows whose label is absent.
	/// </summary>
	private void UpdateItemShopCnt()
	{
		for( int i=0;i<8;i++ )
		{
			string strName			= string.Format("Label (ItemQuanty)-{0:N0}", i);

			GameObject _objLabel 	= GameObject.Find( strName );
			if(null != _objLabel)
			{
				UILabel _LabelCnt 		= _objLabel.GetComponent<UILabel>();
				_LabelCnt.text 			= MyInfo.Instance.GetItemCount(i).ToString();
			}
		}
	}
	
	/// <summary>
	/// Reads the total rub price back from the row's label, which UpdateItemCheckCnt keeps equal to
	/// unit price times quantity. Returns 0 when the label is absent.
	/// </summary>
	private int GetBuyExchangeItemPrice(int nSel)
	{
		int _nPrice 				= 0;

		string strName				= string.Format("Label (RubPrice)-{0:N0}", nSel);
		
		GameObject _objLabelPrice 	= GameObject.Find( strName );
		if( null != _objLabelPrice )
		{
			UILabel _LabelPrice 		= _objLabelPrice.GetComponent<UILabel>();
			_nPrice 					= int.Parse( _LabelPrice.text );
		}

		return _nPrice;
	}
	
	/// <summary>
	/// Parses a price from the "Label (ItemName)-n" label; unlike the exchange version, this label
	/// must exist.
	/// </summary>
	private int GetBuyItemPrice(int nSel)
	{
		int _nPrice 				= 0;

		string strName				= string.Format("Label (ItemName)-{0:N0}", nSel);
		
		GameObject _objLabelPrice 	= GameObject.Find( strName );
		UILabel _LabelPrice 		= _objLabelPrice.GetComponent<UILabel>();
		_nPrice 					= int.Parse( _LabelPrice.text );

		return _nPrice;
	}

	/// <summary>
	/// Reads the chosen quantity from the row label, defaulting to 1 without a label.
	/// </summary>
	private int GetBuyItemCnt(int nSel)
	{
		int _nCnt 				= 1;

		string strName			= string.Format("Label (Items)-{0:N0}", nSel);
		
		GameObject _objLabelCnt	= GameObject.Find( strName );
		if( null != _objLabelCnt )
		{
			UILabel _LabelCnt 		= _objLabelCnt.GetComponent<UILabel>();
			_nCnt 					= int.Parse( _LabelCnt.text );
		}

		return _nCnt;
	}
	
	/// <summary>
	/// 0-based item chosen for purchase. OnItem1 to OnItem6 in the entry popup or
	/// SuccessResultBuyItem in the shop set it, and OnBuyItem and SuccessBuyItem read it. It is -1
	/// until something is chosen.
	/// </summary>
	private int m_nSelItemIdx			= -1;

	/// <summary>
	/// Records row 0 to 5 and asks NativeHelper to buy that item. SuccessBuyItem later grants one
	/// of m_nSelItemIdx, so the index must not change in between.
	/// </summary>
	private void SuccessResultBuyItem(int nSel)
	{
		m_nSelItemIdx = nSel;

		if( m_nSelItemIdx == 0 )
        {
            NativeHelper.Instance.BuyItem1( );
        }
        else if( m_nSelItemIdx == 1)
        {
            NativeHelper.Instance.BuyItem2( );
        }
        else if( m_nSelItemIdx == 2)
        {
            NativeHelper.Instance.BuyItem3( );
        }
        else if( m_nSelItemIdx == 3)
        {
            NativeHelper.Instance.BuyItem4( );
        }
        else if( m_nSelItemIdx == 4)
        {
            NativeHelper.Instance.BuyItem5( );
        }
        else if( m_nSelItemIdx == 5)
        {
            NativeHelper.Instance.BuyItem6( );
        }
	}
	
	/// <summary>
	/// ShowItem wires "OnBuyItem1" to "OnBuyItem8" to shop rows 0 to 7, so each handler's number is
	/// one more than its row.
	/// </summary>
	private void OnBuyItem1()
	{
		SuccessResultBuyItem(0);
	}
	
	private void OnBuyItem2()
	{
		SuccessResultBuyItem(1);
	}
	
	private void OnBuyItem3()
	{
		SuccessResultBuyItem(2);
	}
	
	private void OnBuyItem4()
	{
		SuccessResultBuyItem(3);
	}

	private void OnBuyItem5()
	{
		SuccessResultBuyItem(4);
	}
	
	private void OnBuyItem6()
	{
		SuccessResultBuyItem(5);
	}

	/// <summary>
	/// Row 7 buys a heart rather than an item.
	/// </summary>
	private void OnBuyItem7()
	{
		NativeHelper.Instance.BuyHeart( );
	}

	/// <summary>
	/// Grants one heart after a purchase, refreshes the heart display and shows the success popup.
	/// The response string is not read.
	/// </summary>
	private void BuyHeart(string response)
	{
			int _nYourHeart = MyInfo.Instance.GetHeart();
			MyInfo.Instance.UpdateHeart(_nYourHeart+1);

			MyInfo.Instance.SaveNowHeartTime();
			UpdateHeart(false);

			ShowItemBuyResultPopup( true, 0 );
			
	        NativeHelper.Instance.TalkingDataCharge( 2 );
            NativeHelper.Instance.TalkingDataItem( "heart", 2 );
	}

	/// <summary>
	/// Row 8 buys a chip.
	/// </summary>
	private void OnBuyItem8()
	{
		NativeHelper.Instance.BuyChip( );
	}

	/// <summary>
	/// Grants one chip, refreshes the egg-count label and shows the success popup. The response
	/// string is not read.
	/// </summary>
	private void BuyChip(string response)
	{
			int _nYourChip = MyInfo.Instance.GetChip();
			MyInfo.Instance.UpdateChip(_nYourChip+1);

			UpdateAttendChip();

			ShowItemBuyResultPopup( true, 1 );
			
	        NativeHelper.Instance.TalkingDataCharge( 2 );
            NativeHelper.Instance.TalkingDataItem( "chip", 2 );
	}

	/// <summary>
	/// Steps row nSel's quantity counter up or down, updates the arrows, then writes the total
	/// price and quantity labels. The counter holds extra units, so the label shows counter plus
	/// one: counter 2 on row 0 gives 250 × 3 = 750 and quantity 3. Rows 1 to 3 use their own unit
	/// price; every other row falls back to row 0's.
	/// </summary>
	private void UpdateItemCheckCnt( int nSel, bool IsUp )
	{
		int _nItemCheckCnt				= 0;

		if( nSel == 0 )
		{
			if( IsUp )
			{
				m_nItemCheckSel1 			+= 1;
			}
			else
			{
				m_nItemCheckSel1 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel1;
		}
		else if( nSel == 1 )
		{
			if( IsUp )
			{
				m_nItemCheckSel2 			+= 1;
			}
			else
			{
				m_nItemCheckSel2 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel2;
		}
		else if( nSel == 2 )
		{
			if( IsUp )
			{
				m_nItemCheckSel3 			+= 1;
			}
			else
			{
				m_nItemCheckSel3 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel3;
		}
		else if( nSel == 3 )
		{
			if( IsUp )
			{
				m_nItemCheckSel4 			+= 1;
			}
			else
			{
				m_nItemCheckSel4 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel4;
		}
		else if( nSel == 4 )
		{
			if( IsUp )
			{
				m_nItemCheckSel5 			+= 1;
			}
			else
			{
				m_nItemCheckSel5 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel5;
		}
		else if( nSel == 5 )
		{
			if( IsUp )
			{
				m_nItemCheckSel6 			+= 1;
			}
			else
			{
				m_nItemCheckSel6 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel6;
		}
		else if( nSel == 6 )
		{
			if( IsUp )
			{
				m_nItemCheckSel7 			+= 1;
			}
			else
			{
				m_nItemCheckSel7 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel7;
		}
		else if( nSel == 7 )
		{
			if( IsUp )
			{
				m_nItemCheckSel8 			+= 1;
			}
			else
			{
				m_nItemCheckSel8 			-= 1;
			}

			_nItemCheckCnt					 = m_nItemCheckSel8;
		}
		
		// Arrow state follows the counter value just changed.
		UpdateCheckUpDownBtn( _nItemCheckCnt, nSel );

		int _nPrice 					= m_nExchangeItem1;

		if( nSel == 1)
		{
			_nPrice 					= m_nExchangeItem2;
		}
		else if( nSel == 2)
		{
			_nPrice 					= m_nExchangeItem3;
		}
		else if( nSel == 3)
		{
			_nPrice 					= m_nExchangeItem4;
		}

		int _nTotal 					= _nPrice * (_nItemCheckCnt+1);

		// These two labels are the only record of quantity and price that UpdateBuyRubs reads
		// back.
		string strName					= string.Format("Label (RubPrice)-{0:N0}", nSel);
		
		GameObject _objLabelPrice 		= GameObject.Find( strName );
		UILabel _LabelPrice 			= _objLabelPrice.GetComponent<UILabel>();
		_LabelPrice.text 				= _nTotal.ToString();

		string strName1					= string.Format("Label (Items)-{0:N0}", nSel);
		
		GameObject _objName 			= GameObject.Find( strName1 );
		UILabel _LabelName 				= _objName.GetComponent<UILabel>();
		_LabelName.text 				=(_nItemCheckCnt+1).ToString();
	}

	/// <summary>
	/// Disables the up arrow at 8 or more and the down arrow at 0 or less by swapping the sprite
	/// and turning off the collider. The shown quantity therefore stays between 1 and 9.
	/// </summary>
	private void UpdateCheckUpDownBtn(int nItemCheckSel, int nSel)
	{
		int _nMax						= 8;

		if( nItemCheckSel >= _nMax )//max
		{
			string strName						= string.Format("Sprite (CountUp)-{0:N0}", nSel);

			GameObject _obj						= GameObject.Find( strName );
			UISprite _objSprite					= _obj.GetComponent<UISprite>();
			_objSprite.spriteName				= "Buy-Disable";
			BoxCollider _objBox					= _obj.GetComponent<BoxCollider>();
			_objBox.enabled						= false;
		}
		else
		{
			string strName						= string.Format("Sprite (CountUp)-{0:N0}", nSel);

			GameObject _obj						= GameObject.Find( strName );
			UISprite _objSprite					= _obj.GetComponent<UISprite>();
			_objSprite.spriteName				= "Buy";

			BoxCollider _objBox					= _obj.GetComponent<BoxCollider>();
			_objBox.enabled						= true;
		}

		if( nItemCheckSel <= 0 )
		{
			string strName						= string.Format("Sprite (CountDown)-{0:N0}", nSel);

			GameObject _obj						= GameObject.Find( strName );
			UISprite _objSprite					= _obj.GetComponent<UISprite>();
			_objSprite.spriteName				= "Buy-Disable";
			BoxCollider _objBox					= _obj.GetComponent<BoxCollider>();
			_objBox.enabled						= false;
		}
		else
		{
			string strName						= string.Format("Sprite (CountDown)-{0:N0}", nSel);

			GameObject _obj						= GameObject.Find( strName );
			UISprite _objSprite					= _obj.GetComponent<UISprite>();
			_objSprite.spriteName				= "Buy";
			BoxCollider _objBox					= _obj.GetComponent<BoxCollider>();
			_objBox.enabled						= true;
		}
	}

	/// <summary>
	/// Arrow handlers: "OnItemCntU1" maps to row 0, matching the names ShowItem and UpdateItemRubs
	/// assign.
	/// </summary>
	private void OnItemCntU1()
	{
		UpdateItemCheckCnt(0, true);
	}
	
	private void OnItemCntU2()
	{
		UpdateItemCheckCnt(1, true);
	}
	
	private void OnItemCntU3()
	{
		UpdateItemCheckCnt(2, true);
	}
	
	private void OnItemCntU4()
	{
		UpdateItemCheckCnt(3, true);
	}
	
	private void OnItemCntU5()
	{
		UpdateItemCheckCnt(4, true);
	}

	private void OnItemCntU6()
	{
		UpdateItemCheckCnt(5, true);
	}
	
	private void OnItemCntU7()
	{
		UpdateItemCheckCnt(6, true);
	}
	
	private void OnItemCntU8()
	{
		UpdateItemCheckCnt(7, true);
	}

	private void OnItemCntD1()
	{
		UpdateItemCheckCnt(0, false);
	}
	
	private void OnItemCntD2()
	{
		UpdateItemCheckCnt(1, false);
	}
	
	private void OnItemCntD3()
	{
		UpdateItemCheckCnt(2, false);
	}
	
	private void OnItemCntD4()
	{
		UpdateItemCheckCnt(3, false);
	}
	
	private void OnItemCntD5()
	{
		UpdateItemCheckCnt(4, false);
	}

	private void OnItemCntD6()
	{
		UpdateItemCheckCnt(5, false);
	}
	
	private void OnItemCntD7()
	{
		UpdateItemCheckCnt(6, false);
	}
	
	private void OnItemCntD8()
	{
		UpdateItemCheckCnt(7, false);
	}

	/// <summary>
	/// Closes the shop; ShowItemShop rebuilds the list and tab state next time.
	/// </summary>
	private void OnItemShopClose()
	{
		Destroy(m_ItemShopPopup);
	}

	/// <summary>
	/// The map's shop button opens on the package tab.
	/// </summary>
	private void OnItemShop()
	{
		ShowItemShop(0, false);
	}

	/// <summary>
	/// Swaps the list prefab for a tab: nType 0 package, 1 item, anything else rubs, each placed
	/// under its tab object. The previous list is destroyed first.
	/// </summary>
	private void AddItemTabList(int nType)
	{
		GameObject _objPopup = null;

		if( null != m_ItemShopList )
		{
			Destroy(m_ItemShopList);
		}

		if( nType == 0)
		{
			_objPopup = GameObject.Find( "Tab-Package" );

			m_ItemShopList 				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Item List (Package)"));
		}
		else if( nType == 1)
		{
			_objPopup = GameObject.Find( "Tab-Item" );

			m_ItemShopList 				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Item List (Item)"));
		}
		else
		{
			_objPopup = GameObject.Find( "Tab-Rubs" );

			m_ItemShopList 				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Item List (Rubs)"));
		}

		m_ItemShopList.transform.parent 			= _objPopup.transform;
		m_ItemShopList.transform.localPosition 		= new Vector3( 0, 0, 0 );
		m_ItemShopList.transform.localScale 		= new Vector3( 1, 1, 1 );
	}

	/// <summary>
	/// Builds the shop popup, wires the close button and three tabs, then loads and fills the list
	/// for nType with OnGift, ShowItem or UpdateItemRubs. IsCheck scrolls the package or item list
	/// to a fixed offset; the rubs tab ignores it.
	/// </summary>
	private void ShowItemShop(int nType, bool IsCheck)
	{
		GameObject _objPopup 		= GameObject.Find("Popup");

		m_ItemShopPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/ItemShop"));
		m_ItemShopPopup.transform.parent 			= _objPopup.transform;
		m_ItemShopPopup.transform.localPosition 	= new Vector3( 0, 0, 0 );
		m_ItemShopPopup.transform.localScale 		= new Vector3( 1, 1, 1 );
		
		//Close Msg
		GameObject CloseObj 		= GameObject.Find("Button (CloseItemShop)");
		UIButtonMessage btnMsg 		= CloseObj.AddComponent<UIButtonMessage>();
		btnMsg.target 				= gameObject;
		// No trigger is set on these three, so they use UIButtonMessage's default trigger.
		btnMsg.functionName 		= "OnItemShopClose";

		//Item Shop Tab
		GameObject Tab0Obj 				= GameObject.Find("Tab-0");
		UIButtonMessage Tab0btnMsg 		= Tab0Obj.AddComponent<UIButtonMessage>();
		Tab0btnMsg.target 				= gameObject;
		Tab0btnMsg.functionName 		= "OnItemTab0";

		GameObject Tab1Obj 				= GameObject.Find("Tab-1");
		UIButtonMessage Tab1btnMsg 		= Tab1Obj.AddComponent<UIButtonMessage>();
		Tab1btnMsg.target 				= gameObject;
		Tab1btnMsg.functionName 		= "OnItemTab1";

		GameObject Tab2Obj 				= GameObject.Find("Tab-2");
		UIButtonMessage Tab2btnMsg 		= Tab2Obj.AddComponent<UIButtonMessage>();
		Tab2btnMsg.target 				= gameObject;
		Tab2btnMsg.functionName 		= "OnItemTab2";

		AddItemTabList(nType);

		if( nType == 0 )
		{
			UpdateItemTab(0);
			OnGift();

			if( IsCheck )
			{
				// The panel position and its clip centre are set to fixed values for this list
				// layout, so a list prefab change needs new numbers.
				UIPanel _panel	= m_ItemShopList.GetComponent<UIPanel>();
		        _panel.transform.localPosition = new Vector3( 0, 287, 0 );
		        _panel.clipRange = new Vector4(_panel.clipRange.x, -232, _panel.clipRange.z, _panel.clipRange.w);
			}
		}
		else if( nType == 1 )
		{
			UpdateItemTab(1);

			if( IsCheck )
			{
				UIPanel _panel	= m_ItemShopList.GetComponent<UIPanel>();
		        _panel.transform.localPosition = new Vector3( 0, 1165, 0 );
		        _panel.clipRange = new Vector4(_panel.clipRange.x, -1125, _panel.clipRange.z, _panel.clipRange.w);
			}

			ShowItem();
		}
		else
		{
			UpdateItemTab(2);
			UpdateItemRubs();
		}

		MyInfo.Instance.UpdateSound();
	}
	
	/// <summary>
	/// Marks tab nSel as selected by enabling its select sprite and the normal sprites of the other
	/// two. Any value other than 0 or 1 selects tab 2.
	/// </summary>
	private void UpdateItemTab(int nSel)
	{
		m_nItemShopTabSel 			= nSel;

		GameObject _objTab0 			= GameObject.Find( "Sprite (Tab)-0" );
		GameObject _objTabSel0 			= GameObject.Find( "Sprite (Tab-Select)-0" );
		UISprite _Tab0 					= _objTab0.GetComponent<UISprite>();
		UISprite _TabSel0 				= _objTabSel0.GetComponent<UISprite>();
		_Tab0.enabled					= false;
		_TabSel0.enabled				= false;

		GameObject _objTab1 			= GameObject.Find( "Sprite (Tab)-1" );
		GameObject _objTabSel1 			= GameObject.Find( "Sprite (Tab-Select)-1" );
		UISprite _Tab1 					= _objTab1.GetComponent<UISprite>();
		UISprite _TabSel1 				= _objTabSel1.GetComponent<UISprite>();
		_Tab1.enabled					= false;
		_TabSel1.enabled				= false;

		GameObject _objTab2 			= GameObject.Find( "Sprite (Tab)-2" );
		GameObject _objTabSel2 			= GameObject.Find( "Sprite (Tab-Select)-2" );
		UISprite _Tab2 					= _objTab2.GetComponent<UISprite>();
		UISprite _TabSel2 				= _objTabSel2.GetComponent<UISprite>();
		_Tab2.enabled					= false;
		_TabSel2.enabled				= false;

		if( nSel == 0 )
		{
			_Tab0.enabled				= false;
			_TabSel0.enabled			= true;

			_Tab1.enabled				= true;
			_TabSel1.enabled			= false;

			_Tab2.enabled				= true;
			_TabSel2.enabled			= false;
		}
		else if( nSel == 1 )
		{
			_Tab0.enabled				= true;
			_TabSel0.enabled			= false;

			_Tab1.enabled				= false;
			_TabSel1.enabled			= true;

			_Tab2.enabled				= true;
			_TabSel2.enabled			= false;
		}
		else
		{
			_Tab0.enabled				= true;
			_TabSel0.enabled			= false;

			_Tab1.enabled				= true;
			_TabSel1.enabled			= false;

			_Tab2.enabled				= false;
			_TabSel2.enabled			= true;
		}
	}
	
	/// <summary>
	/// Tab handlers return when the tab is already shown, so the list is not rebuilt and the
	/// counters are kept.
	/// </summary>
	private void OnItemTab0()
	{
		if( m_nItemShopTabSel == 0 )
		{
			return;
		}

		UpdateItemTab(0);

		AddItemTabList(0);

		OnGift();
	}
	
	private void OnItemTab1()
	{
		if( m_nItemShopTabSel == 1 )
		{
			return;
		}

		UpdateItemTab(1);

		AddItemTabList(1);

		ShowItem();
	}

	private void OnItemTab2()
	{
		if( m_nItemShopTabSel == 2 )
		{
			return;
		}

		UpdateItemTab(2);

		AddItemTabList(2);

		UpdateItemRubs();
	}
	
	/// <summary>
	/// Fills the item tab's rows 0 to 7. It resets the quantity counters and wires the buy and
	/// arrow buttons. From ItemPackMgr and the item manager it writes pack quantity, total price,
	/// name, description, unit price and sale value. Down arrows start disabled and up arrows
	/// enabled to match counters of 0.
	/// </summary>
	private void ShowItem()
	{
		m_nItemCheckSel1 				= 0;
		m_nItemCheckSel2 				= 0;
		m_nItemCheckSel3 				= 0;
		m_nItemCheckSel4 				= 0;
		m_nItemCheckSel5 				= 0;
		m_nItemCheckSel6 				= 0;
		m_nItemCheckSel7				= 0;
		m_nItemCheckSel8 				= 0;

		for(int i=0;i<8;i++)
		{
			//Buy button msg
			string strName					= string.Format("Sprite (Buy)-{0:N0}", i);

			GameObject _objBuyBtn 			= GameObject.Find( strName );
			UIButtonMessage _btnMsg 		= _objBuyBtn.AddComponent<UIButtonMessage>();
			_btnMsg.target 					= gameObject;
			_btnMsg.functionName 			= "OnBuyItem" + (i+1);

			// Only the first pack unit of each row is read.
			int _nCnt 						= ItemPackMgr.m_ItemPackData[i].m_ItemPackUnit[0].m_ItemPackNum;
			string strName1					= string.Format("Label (Items)-{0:N0}", i);
			
			GameObject _objLabelCnt			= GameObject.Find( strName1 );
			if( null != _objLabelCnt )
			{
				UILabel _LabelCnt 			= _objLabelCnt.GetComponent<UILabel>();
				_LabelCnt.text 				= _nCnt.ToString();
			}

			// Price strings are parsed as float and the product truncated: price "1.5" with
			// quantity 3 shows 4, since 4.5 is cut down.
			float _price 						= float.Parse(MyInfo.Instance.GetItemMgr().m_strItemPrice[ i ]);
			int _total							= (int)(_price * _nCnt);
			string strTotalPrice				= string.Format("Label (ItemPrice)-Origin-{0:N0}", i);
			GameObject _objTotalPrice			= GameObject.Find( strTotalPrice );
			if( null != _objTotalPrice )
			{
				UILabel _objLabelTotal 			= _objTotalPrice.GetComponent<UILabel>();
				_objLabelTotal.text 			= _total.ToString();
			}

			//Up down button
	        string CntD 					= string.Format("Sprite (CountDown)-{0:N0}", i);
	        GameObject btnCntDownObj 		= GameObject.Find(CntD);

			if( null != btnCntDownObj )
			{
				UISprite _objSprite			= btnCntDownObj.GetComponent<UISprite>();
				_objSprite.spriteName		= "Buy-Disable";
				BoxCollider _objBox			= btnCntDownObj.GetComponent<BoxCollider>();
				_objBox.enabled				= false;
		        UIButtonMessage btnCntMsg	= btnCntDownObj.AddComponent<UIButtonMessage>();
		        btnCntMsg.target 			= gameObject;
		        btnCntMsg.functionName 		= "OnItemCntD" + (i+1);
			}

	        string CntU 					= string.Format("Sprite (CountUp)-{0:N0}", i);
	        GameObject btnCntUpObj 			= GameObject.Find(CntU);

			if( null != btnCntUpObj )
			{
				UISprite _objSprite			= btnCntUpObj.GetComponent<UISprite>();
				_objSprite.spriteName		= "Buy";
				BoxCollider _objBox			= btnCntUpObj.GetComponent<BoxCollider>();
				_objBox.enabled				= true;

		        UIButtonMessage btnCntMsg	= btnCntUpObj.AddComponent<UIButtonMessage>();
		        btnCntMsg.target 			= gameObject;
		        btnCntMsg.functionName 		= "OnItemCntU" + (i+1);
			}

			string _strTitle				= string.Format("Label (Title)-{0:N0}", i);
			GameObject _objTitleTxt			= GameObject.Find( _strTitle );
			UILabel _labelName 				= _objTitleTxt.GetComponent<UILabel>();
			// The item manager's name, description and price tables need at least eight entries
			// for this loop.
			_labelName.text 				= MyInfo.Instance.GetItemMgr().m_strItemName[i];

			string _strDesc					= string.Format("Label (Desc)-{0:N0}", i);
			GameObject _objDescTxt			= GameObject.Find( _strDesc );
			UILabel _labelDescName 			= _objDescTxt.GetComponent<UILabel>();
			_labelDescName.text 			= MyInfo.Instance.GetItemMgr().m_strItemDesc[i];

			string _strBuy					= string.Format("Label (Price)-{0:N0}", i);
			GameObject _objBuyTxt			= GameObject.Find( _strBuy );
			UILabel _labelBuyName 			= _objBuyTxt.GetComponent<UILabel>();

			// The sale label shows this value, while the price label shows the unit price string
			// unchanged.
			int _nBase						= ItemPackMgr.m_ItemPackData[i].m_ItemPackUnit[0].m_ItemPackSalePer;
			_labelBuyName.text 				= MyInfo.Instance.GetItemMgr().m_strItemPrice[ i ];

            string _strItemSale				= string.Format("Label (ItemSale)-{0:N0}", i);
            GameObject _objSale				= GameObject.Find( _strItemSale );
			if( null != _objSale )
			{
				UILabel _labelSale			= _objSale.GetComponent<UILabel>();
				_labelSale.text				= _nBase.ToString();
			}
		}
	}
	
	/// <summary>
	/// Opens the shop on the rubs tab.
	/// </summary>
	private void OnRubs()
	{
		ShowItemShop(2, false);
	}

	/// <summary>
	/// Buys exchange offer nSel with rubs, the seed count, reading price and quantity from the row
	/// labels. When affordable it adds the goods and deducts the price: offer 0 adds chips, 1 item
	/// 0, 2 item 1 and 3 item 4. With 1000 rubs and a label price of 750, 250 remain. Otherwise the
	/// need-rubs notice opens.
	/// </summary>
	private void UpdateBuyRubs(int nSel)
	{
		int _nYourRubs = MyInfo.Instance.GetSeed();
		int _nItemPrice	= GetBuyExchangeItemPrice(nSel);

		if( _nYourRubs >= _nItemPrice )
		{
			int _nItemCnt = GetBuyItemCnt(nSel);

			if( nSel == 0 )
			{
				int _nChip = MyInfo.Instance.GetChip();
				MyInfo.Instance.UpdateChip(_nChip + _nItemCnt);
			}
			else if( nSel == 1 )
			{
				int _nItem = MyInfo.Instance.GetItemCount(0);
				MyInfo.Instance.UpdateItemCount(0, _nItem + _nItemCnt);
			}
			else if( nSel == 2 )
			{
				int _nItem = MyInfo.Instance.GetItemCount(1);
				MyInfo.Instance.UpdateItemCount(1, _nItem + _nItemCnt);
			}
			else if( nSel == 3 )
			{
				int _nItem = MyInfo.Instance.GetItemCount(4);
				MyInfo.Instance.UpdateItemCount(4, _nItem + _nItemCnt);
			}

			// The label price already includes the quantity, so it is deducted as read.
			MyInfo.Instance.UpdateSeed(_nYourRubs-_nItemPrice);
			UpdateRubs();

			ShowItemBuyResultPopup( true, 2 );
		}
		else
		{
			ShowNeedRubs();
		}
	}
	
	/// <summary>
	/// Shows the not-enough-rubs notice over the shop. Its "Button (NeedHeart)" is reused and sends
	/// OnCloseNeedRubs.
	/// </summary>
	private void ShowNeedRubs()
	{
		GameObject _objPopup = GameObject.Find("Popup");

		m_NeedRubsObj				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Need (Rubs)"));
		m_NeedRubsObj.transform.parent 				= _objPopup.transform;
		m_NeedRubsObj.transform.localPosition 		= new Vector3( 0, 0, 0 );
		m_NeedRubsObj.transform.localScale 			= new Vector3( 1, 1, 1 );

		//Buy Msg
		GameObject BtnObj 				= GameObject.Find("Button (NeedHeart)");
		UIButtonMessage btnMsg 			= BtnObj.AddComponent<UIButtonMessage>();
		btnMsg.target 					= gameObject;
		btnMsg.trigger 					= UIButtonMessage.Trigger.OnClick;
		btnMsg.functionName 			= "OnCloseNeedRubs";

		MyInfo.Instance.UpdateSound();
	}
	
	/// <summary>
	/// Switches the still-open shop to the package tab, then closes the notice.
	/// </summary>
	private void OnCloseNeedRubs()
	{
		UpdateItemTab(0);
		AddItemTabList(0);
		OnGift();

		Destroy( m_NeedRubsObj );
	}
	
	/// <summary>
	/// Rubs buy buttons; UpdateItemRubs names them 0-based to match the offer index.
	/// </summary>
	private void OnSelRubsItem0()
	{
		UpdateBuyRubs(0);
	}
	
	private void OnSelRubsItem1()
	{
		UpdateBuyRubs(1);
	}
	
	private void OnSelRubsItem2()
	{
		UpdateBuyRubs(2);
	}
	
	private void OnSelRubsItem3()
	{
		UpdateBuyRubs(3);
	}
	
	private void OnSelRubsItem4()
	{
		UpdateBuyRubs(4);
	}

	/// <summary>
	/// Fills the four exchange offers. It resets the counters, writes the unit prices 250, 250, 250
	/// and 350, and wires the buy buttons and arrows. Arrow handlers are numbered from 1, so row 0
	/// gets OnItemCntU1 and OnItemCntD1.
	/// </summary>
	private void UpdateItemRubs()
	{
		m_nItemCheckSel1 				= 0;
		m_nItemCheckSel2 				= 0;
		m_nItemCheckSel3 				= 0;
		m_nItemCheckSel4 				= 0;
		m_nItemCheckSel5 				= 0;
		m_nItemCheckSel6 				= 0;
		m_nItemCheckSel7				= 0;
		m_nItemCheckSel8 				= 0;

		for( int i=0;i<4;i++ )
		{
			string strName					= string.Format("Label (RubPrice)-{0:N0}", i);

			GameObject _objLabelPrice 		= GameObject.Find( strName );
			UILabel _LabelPrice 			= _objLabelPrice.GetComponent<UILabel>();

			int _nPrice 					= m_nExchangeItem1;
			if( i == 1)
			{
				_nPrice 					= m_nExchangeItem2;
			}
			else if( i == 2)
			{
				_nPrice 					= m_nExchangeItem3;
			}
			else if( i == 3)
			{
				_nPrice 					= m_nExchangeItem4;
			}

			_LabelPrice.text 				= _nPrice.ToString();
			
			//// Buy Msg
			string strName1					= string.Format("Sprite (RubsBuy)-{0:N0}", i);

			GameObject _objBuyBtn 			= GameObject.Find( strName1 );
			UIButtonMessage _btnMsg 		= _objBuyBtn.AddComponent<UIButtonMessage>();
			_btnMsg.target 					= gameObject;
			_btnMsg.functionName 			= "OnSelRubsItem" + (i);

			//// Up down button
	        string _strTemp1 				= string.Format("Sprite (CountUp)-{0:N0}", i);
	        GameObject _objU 				= GameObject.Find(_strTemp1);
			if( null != _objU )
			{
				UISprite _objSprite			= _objU.GetComponent<UISprite>();
				_objSprite.spriteName		= "Buy";
				BoxCollider _objBox			= _objU.GetComponent<BoxCollider>();
				_objBox.enabled				= true;

		        UIButtonMessage btnCntMsg	= _objU.AddComponent<UIButtonMessage>();
		        btnCntMsg.target 			= gameObject;
		        btnCntMsg.functionName 		= "OnItemCntU" + (i+1);
			}

	        string _strTemp2 				= string.Format("Sprite (CountDown)-{0:N0}", i);
	        GameObject _objD 				= GameObject.Find(_strTemp2);

			if( null != _objD )
			{
				UISprite _objSprite			= _objD.GetComponent<UISprite>();
				_objSprite.spriteName		= "Buy-Disable";
				BoxCollider _objBox			= _objD.GetComponent<BoxCollider>();
				_objBox.enabled				= false;
		        UIButtonMessage btnCntMsg	= _objD.AddComponent<UIButtonMessage>();
		        btnCntMsg.target 			= gameObject;
		        btnCntMsg.functionName 		= "OnItemCntD" + (i+1);
			}
		}
	}

	/// <summary>
	/// Fills the four package rows from PackageItemMgr. Each row shows up to four contents as "x"
	/// plus the amount, the discounted and original prices, and their difference in the percentage
	/// label; a click on the row starts its purchase. With original 30 and discounted 20 that label
	/// shows 10.
	/// </summary>
	private void OnGift()
	{
		for( int i=0;i<4;i++ )
		{
			int _nCnt1 						= PackageItemMgr.m_PackItemData[i].m_PackItemItem1Num;
			int _nCnt2 						= PackageItemMgr.m_PackItemData[i].m_PackItemItem2Num;
			int _nCnt3 						= PackageItemMgr.m_PackItemData[i].m_PackItemItem3Num;
			int _nCnt4 						= PackageItemMgr.m_PackItemData[i].m_PackItemItem4Num;

			string _strCnt1					= string.Format("Label (Package){0:N0}-1", i);
			GameObject _objCnt1				= GameObject.Find( _strCnt1 );
			if( null != _objCnt1 )
			{
				UILabel _labelCnt1 				= _objCnt1.GetComponent<UILabel>();
				_labelCnt1.text 				= "x" + _nCnt1.ToString();
			}
			
			string _strCnt2					= string.Format("Label (Package){0:N0}-2", i);
			GameObject _objCnt2				= GameObject.Find( _strCnt2 );
			if( null != _objCnt2 )
			{
				UILabel _labelCnt2 				= _objCnt2.GetComponent<UILabel>();
				_labelCnt2.text 				= "x" + _nCnt2.ToString();
			}
			
			string _strCnt3					= string.Format("Label (Package){0:N0}-3", i);
			GameObject _objCnt3				= GameObject.Find( _strCnt3 );
			if( null != _objCnt3 )
			{
				UILabel _labelCnt3 				= _objCnt3.GetComponent<UILabel>();
				_labelCnt3.text 				= "x" + _nCnt3.ToString();
			}
			
			string _strCnt4					= string.Format("Label (Package){0:N0}-4", i);
			GameObject _objCnt4				= GameObject.Find( _strCnt4 );
			if( null != _objCnt4 )
			{
				UILabel _labelCnt4 				= _objCnt4.GetComponent<UILabel>();
				_labelCnt4.text 				= "x" + _nCnt4.ToString();
			}
			
			int _nCostNew					= PackageItemMgr.m_PackItemData[i].m_PackItemDisCntPrice;
			string _strItemPrice			= string.Format("Label (Price)-Discount-{0:N0}", i);
			GameObject _objItemPrice		= GameObject.Find( _strItemPrice );
			if( null != _objItemPrice )
			{
				UILabel _labelItemPrice 		= _objItemPrice.GetComponent<UILabel>();
				_labelItemPrice.text 			= _nCostNew.ToString();
			}

			int _nPriceOri					= PackageItemMgr.m_PackItemData[i].m_PackItemOrignPrice;
			string _strPriceOri				= string.Format("Label (Price)-Origin-{0:N0}", i);
			GameObject _objPriceOri			= GameObject.Find( _strPriceOri );
			if( null != _objPriceOri )
			{
				UILabel _labelPriceOri 			= _objPriceOri.GetComponent<UILabel>();
				_labelPriceOri.text 			= _nPriceOri.ToString();
			}

			int _nPricePer					= _nPriceOri - _nCostNew;
			string _strPricePer				= string.Format("Label (Price)-Percentage-{0:N0}", i);
			GameObject _objPricePer			= GameObject.Find( _strPricePer );
			if( null != _objPricePer )
			{
				UILabel _labelPricePer 			= _objPricePer.GetComponent<UILabel>();
				_labelPricePer.text 			= _nPricePer.ToString();
			}

			string _strPack					= string.Format("PackageList-{0:N0}", i);
			GameObject _objPack				= GameObject.Find( _strPack );
			UIButtonMessage _btnMsg 		= _objPack.AddComponent<UIButtonMessage>();
			_btnMsg.target 					= gameObject;
			_btnMsg.functionName 			= "OnSelPackItem" + i;
		}

		MyInfo.Instance.UpdateSound();
	}
	
	/// <summary>
	/// Asks NativeHelper to buy package 0 to 3; the SuccessBuyPackItem method with the next number
	/// up adds the goods.
	/// </summary>
	private void UpdateItemPackCnt(int nSel)
	{
		if( nSel == 0)
		{
			NativeHelper.Instance.BuyItemPack1( );
		}
		else if( nSel == 1)
		{
			NativeHelper.Instance.BuyItemPack2( );
		}
		else if( nSel == 2)
		{
			NativeHelper.Instance.BuyItemPack3( );
		}
		else if( nSel == 3)
		{
			NativeHelper.Instance.BuyItemPack4( );
		}
	}

	/// <summary>
	/// Package 0: its first amount goes to rubs, the second to item 0 and the third to item 1. The
	/// response string is not read.
	/// </summary>
	private void SuccessBuyPackItem1(string response)
	{
			int _nRubs = PackageItemMgr.m_PackItemData[0].m_PackItemItem1Num;
			int _nChip = PackageItemMgr.m_PackItemData[0].m_PackItemItem2Num;
			int _nItem = PackageItemMgr.m_PackItemData[0].m_PackItemItem3Num;
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nRubs);
			UpdateRubs();

			int _yourChip = MyInfo.Instance.GetItemCount(0);
			MyInfo.Instance.UpdateItemCount(0, _yourChip+_nChip);
			
			int _yourItem = MyInfo.Instance.GetItemCount(1);
			MyInfo.Instance.UpdateItemCount(1, _yourItem+_nItem);

			ShowItemBuyResultPopup( true, 3 );
			
	        NativeHelper.Instance.TalkingDataCharge( 10 );
            NativeHelper.Instance.TalkingDataItem( "pack1", 10 );
	}
	
	/// <summary>
	/// Package 1: rubs and hearts. The countdown is reset to full after the hearts are added.
	/// </summary>
	private void SuccessBuyPackItem2(string response)
	{
			int _nRubs = PackageItemMgr.m_PackItemData[1].m_PackItemItem1Num;
			int _nHeart = PackageItemMgr.m_PackItemData[1].m_PackItemItem2Num;
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nRubs);
			UpdateRubs();

			int _yourHeart = MyInfo.Instance.GetHeart();
			MyInfo.Instance.UpdateHeart(_yourHeart+_nHeart);


			MyInfo.Instance.SaveNowHeartTime();
			m_nHeartTime = m_nMaxHeartTime;
			UpdateHeart(false);

			ShowItemBuyResultPopup( true, 3 );

	        NativeHelper.Instance.TalkingDataCharge( 15 );
            NativeHelper.Instance.TalkingDataItem( "pack2", 15 );
	}
	
	/// <summary>
	/// Package 2: rubs, chips and hearts, refreshing the rubs, egg and heart displays.
	/// </summary>
	private void SuccessBuyPackItem3(string response)
	{
			int _nRubs = PackageItemMgr.m_PackItemData[2].m_PackItemItem1Num;
			int _nChip = PackageItemMgr.m_PackItemData[2].m_PackItemItem2Num;
			int _nHeart = PackageItemMgr.m_PackItemData[2].m_PackItemItem3Num;
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nRubs);
			UpdateRubs();

			int _yourChip = MyInfo.Instance.GetChip();
			MyInfo.Instance.UpdateChip(_yourChip+_nChip);
			UpdateAttendChip();

			int _yourHeart = MyInfo.Instance.GetHeart();
			MyInfo.Instance.UpdateHeart(_yourHeart+_nHeart);

			MyInfo.Instance.SaveNowHeartTime();
			m_nHeartTime = m_nMaxHeartTime;
			UpdateHeart(false);
			
			ShowItemBuyResultPopup( true, 3 );

	        NativeHelper.Instance.TalkingDataCharge( 20 );
            NativeHelper.Instance.TalkingDataItem( "pack3", 20 );
	}
	
	/// <summary>
	/// Package 3: items 3, 4 and 5 from the first three amounts, and rubs from the fourth.
	/// </summary>
	private void SuccessBuyPackItem4(string response)
	{
			int _nItem1 = PackageItemMgr.m_PackItemData[3].m_PackItemItem1Num;
			int _nItem2 = PackageItemMgr.m_PackItemData[3].m_PackItemItem2Num;
			int _nItem3 = PackageItemMgr.m_PackItemData[3].m_PackItemItem3Num;
			int _nRubs = PackageItemMgr.m_PackItemData[3].m_PackItemItem4Num;
		
			int _yourItem1 = MyInfo.Instance.GetItemCount(3);
			MyInfo.Instance.UpdateItemCount(3, _yourItem1+_nItem1);

			int _yourItem2 = MyInfo.Instance.GetItemCount(4);
			MyInfo.Instance.UpdateItemCount(4, _yourItem2+_nItem2);

			int _yourItem3 = MyInfo.Instance.GetItemCount(5);
			MyInfo.Instance.UpdateItemCount(5, _yourItem3+_nItem3);
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nRubs);
			UpdateRubs();

			ShowItemBuyResultPopup( true, 3 );
	        
	        NativeHelper.Instance.TalkingDataCharge( 30 );
            NativeHelper.Instance.TalkingDataItem( "pack4", 30 );
	}
	
	/// <summary>
	/// Package row handlers that OnGift wires as "OnSelPackItem0" to "OnSelPackItem3".
	/// </summary>
	private void OnSelPackItem0()
	{
		UpdateItemPackCnt(0);
	}
	
	private void OnSelPackItem1()
	{
		UpdateItemPackCnt(1);
	}
	
	private void OnSelPackItem2()
	{
		UpdateItemPackCnt(2);
	}
	
	private void OnSelPackItem3()
	{
		UpdateItemPackCnt(3);
	}

	/// <summary>
	/// Readies the roulette for another spin. It shows the start light saved by OnRStart, clears
	/// the spinning flag and closes the result popup. It then re-enables Start, swaps the Start and
	/// Stop sprites back, and resets the roll tween.
	/// </summary>
	private void OnResultClose()
	{
		m_RStartLight.SetActive(true);

		IsRouletteStart = false;
		Destroy(m_RouletteResultPopupObj);

		GameObject _objStart 			= GameObject.Find( "Button (Start)" );
		if( null != _objStart )
		{
			BoxCollider _boxStart 			= _objStart.GetComponent<BoxCollider>();
			_boxStart.enabled				= true;
		}

		GameObject _objStartSprite 			= GameObject.Find( "Sprite (Start)" );
		if( null != _objStartSprite )
		{
			UISprite _spriteStart 			= _objStartSprite.GetComponent<UISprite>();
			_spriteStart.enabled			= true;
		}

		GameObject _objStopSprite 			= GameObject.Find( "Sprite (Stop)" );
		if( null != _objStopSprite )
		{
			UISprite _spriteStop 			= _objStopSprite.GetComponent<UISprite>();
			_spriteStop.enabled				= false;
		}

		GameObject _objAni 						= GameObject.Find( "Roll Ani" );
		if( null != _objAni )
		{
			TweenPosition _aniCom 				= _objAni.GetComponent<TweenPosition>();
			_aniCom.Reset();
		}
	}
	
	/// <summary>
	/// Runs when the roll tween ends. It opens the result popup, leaves visible only the slot icon
	/// matching m_nRReward, labels the reward, and applies it by m_nRRewardType as the comment
	/// below lists.
	/// </summary>
	private void OnRulletEnd()
	{
		GameObject PopupObj		= GameObject.Find( "Popup" );
		m_RouletteResultPopupObj 	= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Roulette Result"));
		m_RouletteResultPopupObj.transform.parent = PopupObj.transform;
		m_RouletteResultPopupObj.transform.localPosition = new Vector3( 0, 0, 0 );
		m_RouletteResultPopupObj.transform.localScale = new Vector3( 1, 1, 1 );

		GameObject BtnObj 					= GameObject.Find("Button (Ok)");
		UIButtonMessage btnMsg 				= BtnObj.AddComponent<UIButtonMessage>();
		btnMsg.target 						= gameObject;
		btnMsg.trigger 						= UIButtonMessage.Trigger.OnClick;
		btnMsg.functionName 				= "OnResultClose";

		//reward
		for( int i=0;i<=22;i++ )
		{
			// D2 gives two digits, so slot 7 is "Item-07-S"; the result popup needs all 23 slot
			// objects from 00 to 22.
			string strName				= string.Format("Item-{0:D2}-S", i);
			GameObject _objTemp1 		= GameObject.Find( strName );
			if( m_nRReward != i)
			{
				_objTemp1.SetActive( false );
			}
		}

		string _strName 				= MyInfo.Instance.GetItemMgr().m_strItemName[m_nRRewardType];
		
		GameObject _objName 			= GameObject.Find( "Label (ItemName)" );
		UILabel _LabelName 				= _objName.GetComponent<UILabel>();
		_LabelName.text 				= _strName;

		GameObject _objCnt 				= GameObject.Find( "Label (ItemQ)" );
		UILabel _LabelCnt 				= _objCnt.GetComponent<UILabel>();
		_LabelCnt.text 					= m_nRRewardCnt.ToString();

		//(0-5) item - 6 heart - 7 chip - 8 rubs - 9 ALL Item1's - 10 Nothing 

		if( m_nRRewardType == 0 || m_nRRewardType == 1 || m_nRRewardType == 2
			|| m_nRRewardType == 3 || m_nRRewardType == 4 || m_nRRewardType == 5 )
		{
			int _yourItem = MyInfo.Instance.GetItemCount(m_nRRewardType);
			MyInfo.Instance.UpdateItemCount(m_nRRewardType, _yourItem+m_nRRewardCnt);
		}
		else if( m_nRRewardType == 6 )
		{
			int _yourHeart = MyInfo.Instance.GetHeart();
			MyInfo.Instance.UpdateHeart(_yourHeart+m_nRRewardCnt);
			UpdateHeart(false);
		}
		else if( m_nRRewardType == 7 )
		{
			int _yourChip = MyInfo.Instance.GetChip();
			MyInfo.Instance.UpdateChip(_yourChip+m_nRRewardCnt);
			UpdateAttendChip();
		}
		else if( m_nRRewardType == 8 )
		{
			int _yourSeed = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourSeed+m_nRRewardCnt);
			UpdateRubs();
		}
		else if( m_nRRewardType == 9 )
		{
			// Type 9 adds one of every item type, from 0 up to E_ITEM_TYPE.TOTAL.
			for( int i=0;i<(int)E_ITEM_TYPE.TOTAL;i++ )
			{
				int _yourItem = MyInfo.Instance.GetItemCount(i);
				MyInfo.Instance.UpdateItemCount(i, _yourItem+1);
			}
		}
		else if( m_nRRewardType == 10 )
		{
			// Type 10 hides the text and count labels, leaving only the name.
			GameObject _nothingObj 			= GameObject.Find( "Label (Txt)" );
			if( null != _nothingObj )
			{
				_nothingObj.SetActive( false );
			}
			_objCnt.SetActive( false );
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Stops the spin: disables Stop and halts the pattern animation. One draw from 0 to 9999,
	/// mapped by MyInfo, gives the reward type, count and wheel slot. The roll strip then tweens to
	/// x = -(3450 + slot × 150 + pattern x): slot 4 with the pattern at x -20 gives -4030. The
	/// tween's end calls OnRulletEnd.
	/// </summary>
	private void OnRStop()
	{
		SoundEffect.Instance.PlaySound(SoundEffect.Roulette, 1, false);

		GameObject _objStop 				= GameObject.Find( "Button (Stop)" );
		BoxCollider _box 					= _objStop.GetComponent<BoxCollider>();
		_box.enabled						= false;

		GameObject _objPattern 				= GameObject.Find( "Pattern" );
		Animation _anim 					= _objPattern.GetComponent<Animation>();
		_anim.Stop();

		int _nX 							= (int)_objPattern.transform.localPosition.x;

		// Random.Range with int arguments excludes the upper bound, so the draw is 0 to 9999 and
		// one value decides all three results.
		int _nTemp 							= Random.Range( 0, 10000 );

		int _nType							= MyInfo.Instance.GetRouletteRewardType( _nTemp );
		int _nCnt							= MyInfo.Instance.GetRouletteRewardCount( _nTemp );
		int _nPos							= MyInfo.Instance.GetRouletteReward( _nTemp );

		m_nRReward							= _nPos;
		m_nRRewardCnt						= _nCnt;
		m_nRRewardType						= _nType;

		int _nTo 							= (3450+(_nPos * 150) + _nX) * -1;

		GameObject _objAni 					= GameObject.Find( "Roll Ani" );
		TweenPosition _aniCom 				= _objAni.GetComponent<TweenPosition>();
		_aniCom.enabled						= true;
		_aniCom.to							= new Vector3(_nTo, 0, 0);	
		_aniCom.eventReceiver 				= gameObject;
		_aniCom.callWhenFinished 			= "OnRulletEnd";
		_aniCom.ignoreTimeScale				= false;

		m_RLight.SetActive( false );

		MyInfo.Instance.UpdateQuest( 2, 0, 0, 0 );
	}

	/// <summary>
	/// From the no-chip notice: closes it and the roulette, then opens the package tab scrolled to
	/// its fixed offset.
	/// </summary>
	private void OnGoBuyEgg()
	{
		Destroy(m_NoChip);
		Destroy(m_RoulettePopupObj);

		ShowItemShop(0, true);
	}

	private void OnNoChipEnd()
	{
		Destroy(m_NoChip);
	}

	/// <summary>
	/// Starts a spin when at least one chip is held; otherwise it shows the need-egg notice, whose
	/// button sends OnGoBuyEgg. A spin lights the wheel, hides the start light and keeps it for
	/// OnResultClose, swaps Start for Stop, plays the pattern and spends one chip, so 3 chips
	/// become 2.
	/// </summary>
	private void OnRStart()
	{
		int _nChip = MyInfo.Instance.GetChip();
		if( 0 >= _nChip )
		{
			GameObject _objPopup 	= GameObject.Find("Popup");

			m_NoChip				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Need (GoldenEgg)"));
			m_NoChip.transform.parent 				= _objPopup.transform;
			m_NoChip.transform.localPosition 		= new Vector3( 0, 0, 0 );
			m_NoChip.transform.localScale 			= new Vector3( 1, 1, 1 );

			//Buy Msg
			GameObject BtnObj 					= GameObject.Find("Button (NeedHeart)");
			UIButtonMessage btnMsg 				= BtnObj.AddComponent<UIButtonMessage>();
			btnMsg.target 						= gameObject;
			btnMsg.trigger 						= UIButtonMessage.Trigger.OnClick;
			btnMsg.functionName 				= "OnGoBuyEgg";

			MyInfo.Instance.UpdateSound();

			return;
		}

		// m_RLight was found by OnRoulette, which must open the popup before a spin.
		m_RLight.SetActive( true );

		// Found before it is hidden; OnResultClose shows it again so the next spin can find it.
		m_RStartLight 						= GameObject.Find( "Start Light" );
		m_RStartLight.SetActive( false );

		GameObject _objStart 				= GameObject.Find( "Button (Start)" );
		BoxCollider _boxStart 				= _objStart.GetComponent<BoxCollider>();
		_boxStart.enabled					= false;

		GameObject _objStop 				= GameObject.Find( "Button (Stop)" );
		BoxCollider _boxStop 				= _objStop.GetComponent<BoxCollider>();
		_boxStop.enabled					= true;

		GameObject _objStartSprite 			= GameObject.Find( "Sprite (Start)" );
		UISprite _spriteStart 				= _objStartSprite.GetComponent<UISprite>();
		_spriteStart.enabled				= false;

		GameObject _objStopSprite 			= GameObject.Find( "Sprite (Stop)" );
		UISprite _spriteStop 				= _objStopSprite.GetComponent<UISprite>();
		_spriteStop.enabled					= true;

		GameObject _objPattern 				= GameObject.Find( "Pattern" );
		Animation _anim 					= _objPattern.GetComponent<Animation>();
		_anim.Play();

		MyInfo.Instance.UpdateChip( _nChip-1 );
		UpdateAttendChip();

		IsRouletteStart = true;

		SoundEffect.Instance.PlaySound(SoundEffect.Roulette, 0, true);

		MyInfo.Instance.UpdateSound();
	}
	
	/// <summary>
	/// The close button works only between spins. From OnRStart until the result is closed it is
	/// ignored.
	/// </summary>
	private void OnREnd()
	{
		if( !IsRouletteStart )
		{
			Destroy(m_RoulettePopupObj);
		}
	}
	
	/// <summary>
	/// Opens the roulette popup and wires Close, Start and Stop. Stop starts disabled and hidden,
	/// and a text texture and the roulette light are hidden until a spin.
	/// </summary>
	private void OnRoulette()
	{
		IsRouletteStart = false;

		GameObject PopupObj		= GameObject.Find( "Popup" );
		m_RoulettePopupObj 	= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Roulette"));
		m_RoulettePopupObj.transform.parent = PopupObj.transform;
		m_RoulettePopupObj.transform.localPosition = new Vector3( 0, 0, 0 );
		m_RoulettePopupObj.transform.localScale = new Vector3( 1, 1, 1 );

		GameObject BtnObj 					= GameObject.Find("Button (RouletteClose)");
		UIButtonMessage btnMsg 				= BtnObj.AddComponent<UIButtonMessage>();
		btnMsg.target 						= gameObject;
		btnMsg.trigger 						= UIButtonMessage.Trigger.OnClick;
		btnMsg.functionName 				= "OnREnd";
		
		GameObject BtnStart 				= GameObject.Find("Button (Start)");
		UIButtonMessage btnStart 			= BtnStart.AddComponent<UIButtonMessage>();
		btnStart.target 					= gameObject;
		btnStart.trigger 					= UIButtonMessage.Trigger.OnClick;
		btnStart.functionName 				= "OnRStart";

		GameObject BtnStop 					= GameObject.Find("Button (Stop)");
		UIButtonMessage btnStop 			= BtnStop.AddComponent<UIButtonMessage>();
		btnStop.target 						= gameObject;
		btnStop.trigger 					= UIButtonMessage.Trigger.OnClick;
		btnStop.functionName 				= "OnRStop";

		BoxCollider _box 					= BtnStop.GetComponent<BoxCollider>();
		_box.enabled						= false;

		GameObject _objStopSprite 			= GameObject.Find( "Sprite (Stop)" );
		UISprite _spriteStop 				= _objStopSprite.GetComponent<UISprite>();
		_spriteStop.enabled					= false;

		GameObject _txtObj 					= GameObject.Find("Texture (Text)");
		_txtObj.SetActive( false );
		
		// GameObject.Find only finds active objects, so the light is found while active, kept in
		// m_RLight and then hidden.
		m_RLight 							= GameObject.Find( "Roulette Light" ); 
		m_RLight.SetActive( false );

		UpdateAttendChip();

		MyInfo.Instance.UpdateSound();
	}

    /// <summary>
    /// Writes the seed count to "Label (Rubs)" when that label exists, so it is harmless in scenes
    /// without it.
    /// </summary>
    public static void UpdateRubs()
    {
		GameObject _objRubs 			= GameObject.Find( "Label (Rubs)" );
		if( null != _objRubs )
		{
			UILabel _LabelRubs 				= _objRubs.GetComponent<UILabel>();
			_LabelRubs.text 				= MyInfo.Instance.GetSeed().ToString();
		}
    }

    /// <summary>
    /// Writes "x" and the chip count to the egg label when present, e.g. "x3".
    /// </summary>
    public static void UpdateAttendChip()
    {
		GameObject _objAttendChip 			= GameObject.Find( "Label (EggQuanty)" );
		if( null != _objAttendChip )
		{
			UILabel _LabelAttendChip 			= _objAttendChip.GetComponent<UILabel>();
			_LabelAttendChip.text 				= "x" + MyInfo.Instance.GetChip().ToString();
		}
    }
	
	/// <summary>
	/// Opens the map settings popup and sets its toggles from the saved sound flags.
	/// </summary>
	private void OnOption()
	{
		GameObject PopupObj		= GameObject.Find( "Popup" );
		m_SettingPopup 			= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Option (Map)"));
		m_SettingPopup.transform.parent = PopupObj.transform;
		m_SettingPopup.transform.localPosition = new Vector3( 0, 0, 0 );
		m_SettingPopup.transform.localScale = new Vector3( 1, 1, 1 );

		//Close Msg
		GameObject CloseObj 			= GameObject.Find("Button (CloseSetting)");
		UIButtonMessage btnMsg 			= CloseObj.AddComponent<UIButtonMessage>();
		btnMsg.target 					= gameObject;
		btnMsg.trigger 					= UIButtonMessage.Trigger.OnClick;
		btnMsg.functionName 			= "OnCloseSetting";

		SettingValue();

		MyInfo.Instance.UpdateSound();
	}
	
	private void OnCloseSetting()
	{
		NGUITools.Destroy(m_SettingPopup);
	}

	/// <summary>
	/// Points each toggle's existing UIButtonMessage at this object and checks the toggle that
	/// matches the saved state. A flag of 1 means the sound is off, as OnBgmOff and OnFxSoundOff
	/// set 1. The prefab must already carry these components, since GetComponent is used rather
	/// than AddComponent.
	/// </summary>
	private void SettingValue()
	{
		GameObject _objBgmOff 			= GameObject.Find( "Toggle (BgmOff)" );
		UIButtonMessage _btnBgmOffMsg 	= _objBgmOff.GetComponent<UIButtonMessage>();
		_btnBgmOffMsg.target 			= gameObject;
		UIToggle _toggleBgmOff 			= _objBgmOff.GetComponent<UIToggle>();
		if( MyInfo.Instance.IsBGSound == 1 )
		{
			_toggleBgmOff.value 		= true;
		}

		GameObject _objBgmOn 			= GameObject.Find( "Toggle (BgmOn)" );
		UIButtonMessage _btnBgmOnMsg 	= _objBgmOn.GetComponent<UIButtonMessage>();
		_btnBgmOnMsg.target 			= gameObject;
		UIToggle _toggleBgmOn 			= _objBgmOn.GetComponent<UIToggle>();
		if( MyInfo.Instance.IsBGSound == 0 )
		{
			_toggleBgmOn.value 		= true;
		}

		GameObject _objFxSoundOff 		= GameObject.Find( "Toggle (FxSound-Off)" );
		UIButtonMessage _btnFxSoundOffMsg 	= _objFxSoundOff.GetComponent<UIButtonMessage>();
		_btnFxSoundOffMsg.target 		= gameObject;
		UIToggle _toggleFxSoundOff 		= _objFxSoundOff.GetComponent<UIToggle>();
		if( MyInfo.Instance.IsEffSound == 1 )
		{
			_toggleFxSoundOff.value 		= true;
		}

		GameObject _objFxSoundOn 		= GameObject.Find( "Toggle (FxSound-On)" );
		UIButtonMessage _btnFxSoundOnMsg 	= _objFxSoundOn.GetComponent<UIButtonMessage>();
		_btnFxSoundOnMsg.target 		= gameObject;
		UIToggle _toggleFxSoundOn 		= _objFxSoundOn.GetComponent<UIToggle>();
		if( MyInfo.Instance.IsEffSound == 0 )
		{
			_toggleFxSoundOn.value 		= true;
		}
	}
	
	/// <summary>
	/// Flag 0 means on and 1 means off; UpdateSound applies the change.
	/// </summary>
	private void OnBgmOn()
	{
		MyInfo.Instance.IsBGSound 		= 0;

		MyInfo.Instance.UpdateSound();
	}
	
	private void OnBgmOff()
	{
		MyInfo.Instance.IsBGSound 		= 1;
		
		MyInfo.Instance.UpdateSound();
	}
	
	private void OnFxSoundOn()
	{
		MyInfo.Instance.IsEffSound 		= 0;
		
		MyInfo.Instance.UpdateSound();
	}
	
	private void OnFxSoundOff()
	{
		MyInfo.Instance.IsEffSound 		= 1;
		
		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// The map's heart button starts the same purchase as shop row 7.
	/// </summary>
	private void OnHeart()
	{
		NativeHelper.Instance.BuyHeart( );
	}

    /// <summary>
    /// Escape quits. Keys A to F change saved progress directly. A advances one stage, through the
    /// lock areas after 20 and 40, wrapping to 1 past the last stage. B resets to stage 1 with
    /// locks and tutorials cleared; C resets currency, items, hearts, chips and stage records. D
    /// resets check-in and mission progress, E simulates a check-in on a later day, and F sets
    /// every stage's clear value to 3.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
	        // Past the last stage, A wraps to stage 1 and redraws with animation.
	        if (m_nMaxStage < MyInfo.Instance.SaveStage)
	        {
				MyInfo.Instance.SaveStage = 1;
				m_nNowStage = MyInfo.Instance.SaveStage;
	            SetNavi(true);
	            SetGround(true);
	            UpdateGroundObj(true);
	        }
	        else if (MyInfo.Instance.SaveStage == 20)
	        {
	            MyInfo.Instance.SaveStage = 1001;

	            GoLock(true);
	        }
	        else if (MyInfo.Instance.SaveStage == 40)
	        {
	            MyInfo.Instance.SaveStage = 1002;

	            GoLock(true);
	        }
	        else
	        {
	            // Otherwise the next stage is saved and the advance animation plays, as after a
	            // first clear.
	            MyInfo.Instance.SaveStage += 1;
				m_nNowStage = MyInfo.Instance.SaveStage;
	            NextStage();
	        }

			ShowHelp();
        }

        if (Input.GetKeyUp(KeyCode.B))
        {
			MyInfo.Instance.SaveStage = 1;
			m_nNowStage = MyInfo.Instance.SaveStage;
            SetNavi(true);
            SetGround(true);
            UpdateGroundObj(true);

			MyInfo.Instance.SaveUnLock1 	= 0;
			MyInfo.Instance.SaveUnLock2 	= 0;

			MyInfo.Instance.SaveTuto1		= 0;
			MyInfo.Instance.SaveTuto2		= 0;

			ShowHelp();
        }

		if (Input.GetKeyUp(KeyCode.C))
        {
			MyInfo.Instance.UpdateSeed(0);
			UpdateRubs();

			for( int i=0;i<(int)E_ITEM_TYPE.TOTAL;i++ )
			{
	        	MyInfo.Instance.UpdateItemCount(i, 1);
			}

			MyInfo.Instance.UpdateHeart(5);

			MyInfo.Instance.SaveNowHeartTime();
			m_nHeartTime = m_nMaxHeartTime;
			UpdateHeart(false);

			MyInfo.Instance.UpdateChip(0);

			// Clear and enjoy records are indexed 0 to m_nMaxStage - 1.
			for( int i=0;i<m_nMaxStage;i++ )
			{
				MyInfo.Instance.UpdateEnjoyNum(i, 0);
				MyInfo.Instance.UpdateClearNum(i, 0);
			}
        }

		if (Input.GetKeyUp(KeyCode.D))
        {
			MyInfo.Instance.SaveAttendCount 	= 0;
			MyInfo.Instance.SaveCheckAttend 	= 0;
			MyInfo.Instance.SaveYear 			= 0;
			MyInfo.Instance.SaveMonth 			= 0;
			MyInfo.Instance.SaveMonth2 			= 0;
			MyInfo.Instance.SaveDay 			= 0;
			MyInfo.Instance.SaveDay2 			= 0;
			MyInfo.Instance.SaveChip 			= 0;

			MyInfo.Instance.SaveFirstAttend 	= 0;
			MyInfo.Instance.SaveSecondAttend 	= 0;
			MyInfo.Instance.SaveThirdAttend 	= 0;

			MyInfo.Instance.SaveAttendEnd 		= 0;

			MyInfo.Instance.SaveQuest1NowCnt	= 0;
			MyInfo.Instance.SaveQuest2NowCnt	= 0;
			MyInfo.Instance.SaveQuest3NowCnt	= 0;

			MyInfo.Instance.SaveQuest1RewardEnd	= 0;
			MyInfo.Instance.SaveQuest2RewardEnd	= 0;
			MyInfo.Instance.SaveQuest3RewardEnd	= 0;

			UpdateSuccessQuestCnt();
        }

		if (Input.GetKeyUp(KeyCode.E))
        {
			MyInfo.Instance.SaveFirstAttend 	= 1;
			MyInfo.Instance.SaveSecondAttend 	= 1;
			MyInfo.Instance.SaveThirdAttend 	= 1;

			// Each press moves the simulated date one more day ahead: on day 30 the first press
			// gives 31 and the second 32.
			++m_nDayCnt;
			int _today 	= System.DateTime.Today.Day + m_nDayCnt;
	        int _month 	= System.DateTime.Today.Month;

			DailyAttend.SetAttend(_today, _month);
			if( MyInfo.Instance.SaveCheckAttend == 0 )
			{
				ShowAttendPopup(_today, _month);
			}
	        Debug.Log( _today );
        }
		
		if (Input.GetKeyUp(KeyCode.F))
        {
			for( int i=0;i<m_nMaxStage;i++ )
			{
				MyInfo.Instance.UpdateClearNum(i, 3);
			}
        }
    }

    /// <summary>
    /// Swaps map decorations from their "-A" object to a "-B" prefab: five per stage below the
    /// frontier, plus each opened lock area. A swapped "-A" object is deactivated, and
    /// GameObject.Find skips inactive objects, so later calls only swap what is new. IsAni plays
    /// the show animation, particles and alpha tween; without it the alpha tween is disabled.
    /// </summary>
    private void UpdateGroundObj( bool IsAni )
    {
		// The clamp changes the field itself: a frontier of 61 becomes 60 from here on.
		if( m_nNowStage > m_nMaxStage )
		{
			m_nNowStage = m_nMaxStage;
		}

		// At 41 or more with the second lock open both lock areas are swapped; at 21 or more with
		// the first lock open, only the first.
		if( m_nNowStage >= 41 && MyInfo.Instance.SaveUnLock2 == 1)
		{
			for( int i=1;i<6;i++ )
			{
				string strT  				= string.Format("Obj-1001-{0:N0}-A", i);

				GameObject objT 			= GameObject.Find( strT );
				if(null != objT)
				{
					objT.SetActive( false );

					string str 				= string.Format("Position-1001-{0:N0}", i);
					GameObject TempObj 		= GameObject.Find( str );

					string str1 			= string.Format("Prefabs/MapObject/Obj-1001-{0:N0}-B", i);

					GameObject _newObj 		= (GameObject)Instantiate(Resources.Load(str1));
					_newObj.transform.parent = TempObj.transform;
					_newObj.transform.localPosition = new Vector3( 0, 0, 0 );
					_newObj.transform.localScale = new Vector3( 1, 1, 1 );

					if( IsAni)
					{
						//Play
						Animation _aniC 		= _newObj.GetComponent<Animation>();
						if( null != _aniC )
						{
							_aniC.Play("MapObjShow");
						}
						
						//particle
						ParticleSystem _PC		= _newObj.GetComponentInChildren<ParticleSystem>();
						if( null != _PC )
						{
							_PC.Play();
						}
						
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.Play( true );
						}
					}
					else
					{
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.enabled		= false;
						}
					}
				}
			}

			for( int i=1;i<6;i++ )
			{
				string strT  				= string.Format("Obj-1002-{0:N0}-A", i);

				GameObject objT 			= GameObject.Find( strT );
				if(null != objT)
				{
					objT.SetActive( false );

					string str 				= string.Format("Position-1002-{0:N0}", i);
					GameObject TempObj 		= GameObject.Find( str );

					string str1 			= string.Format("Prefabs/MapObject/Obj-1002-{0:N0}-B", i);

					GameObject _newObj 		= (GameObject)Instantiate(Resources.Load(str1));
					_newObj.transform.parent = TempObj.transform;
					_newObj.transform.localPosition = new Vector3( 0, 0, 0 );
					_newObj.transform.localScale = new Vector3( 1, 1, 1 );

					if( IsAni)
					{
						//Play
						Animation _aniC 		= _newObj.GetComponent<Animation>();
						if( null != _aniC )
						{
							_aniC.Play("MapObjShow");
						}
						
						ParticleSystem _PC		= _newObj.GetComponentInChildren<ParticleSystem>();
						if( null != _PC )
						{
							_PC.Play();
						}
						
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.Play( true );
						}
					}
					else
					{
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.enabled		= false;
						}
					}
				}
			}
		}
		else if( m_nNowStage >= 21 && MyInfo.Instance.SaveUnLock1 == 1)
		{
			for( int i=1;i<6;i++ )
			{
				string strT  				= string.Format("Obj-1001-{0:N0}-A", i);

				GameObject objT 			= GameObject.Find( strT );
				if(null != objT)
				{
					objT.SetActive( false );

					string str 				= string.Format("Position-1001-{0:N0}", i);
					GameObject TempObj 		= GameObject.Find( str );

					string str1 			= string.Format("Prefabs/MapObject/Obj-1001-{0:N0}-B", i);

					GameObject _newObj 		= (GameObject)Instantiate(Resources.Load(str1));
					_newObj.transform.parent = TempObj.transform;
					_newObj.transform.localPosition = new Vector3( 0, 0, 0 );
					_newObj.transform.localScale = new Vector3( 1, 1, 1 );

					if( IsAni)
					{
						//Play
						Animation _aniC 		= _newObj.GetComponent<Animation>();
						if( null != _aniC )
						{
							_aniC.Play("MapObjShow");
						}
						
						ParticleSystem _PC		= _newObj.GetComponentInChildren<ParticleSystem>();
						if( null != _PC )
						{
							_PC.Play();
						}
						
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.Play( true );
						}
					}
					else
					{
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.enabled		= false;
						}
					}
				}
			}
		}

        // Stages 1 to m_nNowStage - 1: with frontier 4, stages 1, 2 and 3 are swapped.
        for (int i = 1; i < m_nNowStage; i++)
        {
			for( int j=1;j<6;j++ )
			{
				string strT  				= string.Format("Obj-{0:N0}-{1:N0}-A", i, j);

				GameObject objT 			= GameObject.Find( strT );
				if(null != objT)
				{
					objT.SetActive( false );

					string str 				= string.Format("Position-{0:N0}-{1:N0}", i, j);
					GameObject TempObj 		= GameObject.Find( str );

					string str1 			= string.Format("Prefabs/MapObject/Obj-{0:N0}-{1:N0}-B", i, j);

					GameObject _newObj 		= (GameObject)Instantiate(Resources.Load(str1));
					_newObj.transform.parent = TempObj.transform;
					_newObj.transform.localPosition = new Vector3( 0, 0, 0 );
					_newObj.transform.localScale = new Vector3( 1, 1, 1 );

					if( IsAni)
					{
						//Play
						Animation _aniC 		= _newObj.GetComponent<Animation>();
						if( null != _aniC )
						{
							_aniC.Play("MapObjShow");
						}
						
						ParticleSystem _PC		= _newObj.GetComponentInChildren<ParticleSystem>();
						if( null != _PC )
						{
							_PC.Play();
						}
						
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.Play( true );
						}
					}
					else
					{
						TweenAlpha _aniCA 		= _newObj.GetComponentInChildren<TweenAlpha>();
						if( null != _aniCA )
						{
							_aniCA.enabled		= false;
						}
					}
				}
			}
        }
    }

    /// <summary>
    /// Redraws progress markers. It scrolls the map and destroys the old grade markers. A
    /// "Stage-Level-{value}" marker then goes under each cleared stage below the frontier, with
    /// only the newest animated when IsAni. Finally the green ground moves to the last cleared
    /// stage's clear point and the background tile is resized to reach it.
    /// </summary>
    private void SetGround( bool IsAni )
    {
        UpdateMapScroll();
		for ( int i = 0; i < m_nMaxStage; i++ )
        {
			if( null != m_ClearStage[i] )
			{
				Destroy(m_ClearStage[i]);
			}
		}

        for (int i = 0; i < m_nNowStage-1; i++)
        {
			string _strTemp 		= string.Format("Level-{0:N0}", (i+1));
			GameObject _objTemp 	= GameObject.Find( _strTemp );

			// A clear value of 0 gets no marker. The value names the prefab, so 2 loads
			// "Prefabs/Stage-Level-2".
			int _nTemp				= MyInfo.Instance.GetClearNum(i);

			if( 0 != _nTemp )
			{
				string _strTemp1 		= string.Format("Prefabs/Stage-Level-{0:N0}", _nTemp);
				m_ClearStage[i]			= (GameObject)Instantiate(Resources.Load(_strTemp1));
				m_ClearStage[i].transform.parent = _objTemp.transform;
				m_ClearStage[i].transform.localPosition = new Vector3( 0, 0, 0 );
				m_ClearStage[i].transform.localScale = new Vector3( 1, 1, 1 );
				
				// m_nNowStage - 2 is the stage cleared last: with frontier 6 that is index 4,
				// stage 5.
				if( i == (m_nNowStage-2) && IsAni )
				{
					//Play
					Animation _aniC 		= m_ClearStage[i].GetComponent<Animation>();
					_aniC.Play("LevelMarkShow");
				}
			}
        }

		string ClearName		= string.Format("Clear-{0:N0}", (m_nNowStage - 2));
        GameObject _ClearObj 	= GameObject.Find( ClearName );

		string ClearName1		= string.Format("Clear-{0:N0}", (m_nNowStage - 1));
        GameObject _ClearObj1 	= GameObject.Find( ClearName1 );

		// If either clear point is missing, the ground and tile keep their current state.
		if( null != _ClearObj && null != _ClearObj1 )
		{
			GameObject Ground 		= GameObject.Find( "Ground (Green)" );
			Ground.transform.localPosition = _ClearObj1.transform.localPosition;

			GameObject SpriteObj 	= GameObject.Find( "Sprite (BgTile(Green))" );
			UISprite _sprite 		= SpriteObj.GetComponent<UISprite>();
			
			int _k 		= 0;
			// The tile height is 225 plus the gaps of each consecutive pair of clear points that
			// both exist. With only Clear-1 at y 0, Clear-2 at y 120 and Clear-3 at y 300,
			// frontier 4 gives 120 + 180 = 300 and a height of 525.
			for(int i=0;i<m_nNowStage;i++)
			{
				string TempName1		= string.Format( "Clear-{0:N0}", i );
				GameObject TempObj1 	= GameObject.Find( TempName1 );

				string TempName2		= string.Format( "Clear-{0:N0}", (i-1) );
				GameObject TempObj2 	= GameObject.Find( TempName2 );

				if( null != TempObj1 && null != TempObj2 )
				{
					_k += ((int)TempObj1.transform.localPosition.y - (int)TempObj2.transform.localPosition.y);
				}
			}
			_sprite.height = 225+_k;
		}
    }

    /// <summary>
    /// Places the green ground at the newest clear point and adds a position tween to it from the
    /// previous clear point, ending in OnGroundFin. Without both clear points no tween is added and
    /// the chain stops here.
    /// </summary>
    private void MoveGround()
    {
		string ClearName1		= string.Format("Clear-{0:N0}", (m_nNowStage - 2));
        GameObject _ClearObj 	= GameObject.Find( ClearName1 );

		string ClearName		= string.Format("Clear-{0:N0}", (m_nNowStage - 1));
        GameObject _ClearObj1 	= GameObject.Find( ClearName );

		if( null != _ClearObj && null != _ClearObj1 )
		{
			GameObject Ground 		= GameObject.Find( "Ground (Green)" );
			Ground.transform.localPosition = _ClearObj1.transform.localPosition;

			//Tween Media
	        TweenPosition tr 		= Ground.AddComponent<TweenPosition>();
	        tr.from 				= _ClearObj.transform.localPosition;
	        tr.to 					= _ClearObj1.transform.localPosition;
	        tr.eventReceiver 		= gameObject;
	        tr.callWhenFinished 	= "OnGroundFin";
	        tr.ignoreTimeScale 		= false;
		}
    }

    /// <summary>
    /// Recreates the navigator on a stage button and plays its idle animation. With IsStart it uses
    /// the frontier stage, clamped to the last; without it, the stage before, so NextStage can walk
    /// it forward. Frontier 7 without IsStart gives "Stage-6". While SaveStage is 1001 or 1002 the
    /// lock button is used instead. UpdateBtn refreshes buttons and roads first.
    /// </summary>
    private void SetNavi( bool IsStart )
    {
        UpdateBtn( m_nNowStage );

        int nTemp = m_nNowStage;
        if (m_nNowStage > m_nMaxStage)
        {
			nTemp 					= m_nMaxStage;
        }
        if (!IsStart)
        {
            nTemp--;
        }

        string BtnName 					= string.Format("Stage-{0:N0}", nTemp);
		if( MyInfo.Instance.SaveStage == 1001 )
        {
			BtnName 					= "Stage-1001";
		}
		else if( MyInfo.Instance.SaveStage == 1002 )
		{
			BtnName 					= "Stage-1002";
		}

        GameObject _objNavi 			= GameObject.Find(BtnName);

		if( null != _objNavi )
		{
			if( null != m_Navi )
			{			
				Destroy(m_Navi);
			}

		    m_Navi 					= (GameObject)Instantiate(Resources.Load("Prefabs/Navi"));
		    m_Navi.transform.parent = _objNavi.transform.parent;
		    m_Navi.transform.localPosition = _objNavi.transform.localPosition;
		    m_Navi.transform.localScale = new Vector3(1, 1, 1);
		}
		
		// When the button is not found, the existing navigator is reused as it is.
		Animation _aniNavi 			= m_Navi.GetComponentInChildren<Animation>();
		_aniNavi.Play("Navi-idle");

		MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Second step of the advance: swaps in the newly earned decorations with animation, puts the
    /// navigator on the frontier and starts its walk.
    /// </summary>
    private void OnGroundFin()
    {
        UpdateGroundObj( true );
        SetNavi( true );
        MoveNavi();
    }

    /// <summary>
    /// Plays the walk animation and adds a 1.5-second transform tween from the previous stage
    /// button to the frontier button, ending in OnNaviFin. While SaveStage is 1001 or 1002 the lock
    /// button is the start point. The sprite is flipped (x scale -1) when the target lies to the
    /// right and unflipped otherwise.
    /// </summary>
    private void MoveNavi()
    {
		Animation _aniNavi 				= m_Navi.GetComponentInChildren<Animation>();
		_aniNavi.Play("Navi-move");

		string ObjName1 				= string.Format("Stage-{0:N0}", m_nNowStage -1);
		if( MyInfo.Instance.SaveStage == 1001 )
        {
			ObjName1 					= "Stage-1001";
		}
		else if( MyInfo.Instance.SaveStage == 1002 )
		{
			ObjName1 					= "Stage-1002";
		}

		GameObject _obj1 				= GameObject.Find(ObjName1);
		// If either button is missing, no tween is added, OnNaviFin does not run and the walk
		// animation keeps playing.
		if( null == _obj1 )
		{
			return;
		}
		
		string ObjName 					= string.Format("Stage-{0:N0}", m_nNowStage);

		GameObject _obj 				= GameObject.Find(ObjName);
		if( null == _obj )
		{
			return;
		}

		//Tween Media
        TweenTransform _trans 			= m_Navi.AddComponent<TweenTransform>();
		_trans.eventReceiver 			= gameObject;
		_trans.callWhenFinished 		= "OnNaviFin";

		_trans.from 					= _obj1.transform;
		_trans.to 						= _obj.transform;

        _trans.duration 				= 1.5f;
        _trans.ignoreTimeScale 			= false;
		
		bool _bIsRight 					= false;
		if( (_obj.transform.localPosition.x) > (_obj1.transform.localPosition.x) )
		{
			_bIsRight					= true;
		}

		if( _bIsRight )
		{
			_aniNavi.transform.localScale 	= new Vector3(-1, 1, 1);
		}
		else
		{
			_aniNavi.transform.localScale 	= new Vector3(1, 1, 1);
		}
    }

    /// <summary>
    /// Last step of the advance: removes the block overlay and opens the stage popup for the
    /// frontier through OnMoveStage, or the lock popup at a lock area. The navigator then returns
    /// to idle.
    /// </summary>
    private void OnNaviFin()
    {
		Destroy(m_BlockPopup);

		string ObjName 					= string.Format("Stage-{0:N0}", m_nNowStage);
		if( MyInfo.Instance.SaveStage == 1001 )
        {
			ObjName 					= "Stage-1001";
		}
		else if( MyInfo.Instance.SaveStage == 1002 )
		{
			ObjName 					= "Stage-1002";
		}

		GameObject _obj 				= GameObject.Find(ObjName);
		if( null != _obj )
		{
			OnMoveStage( _obj );
		}

		Animation _aniNavi 				= m_Navi.GetComponentInChildren<Animation>();
		_aniNavi.Play("Navi-idle");
    }

    /// <summary>
    /// Marks buttons 1 to nStage - 1 as cleared and shows their roads; from nStage to m_nMaxStage -
    /// 1 it shows the disabled road instead. With nStage 5 and 60 stages, roads 1 to 4 show and 5
    /// to 59 are disabled. Every named object in these ranges must exist.
    /// </summary>
    private void UpdateBtn(int nStage)
    {
        for (int i = 1; i < nStage; i++)
        {
            string BtnName = string.Format("StageBtn-{0:N0}", i);

            GameObject obj = GameObject.Find(BtnName);
            UISprite sprite = obj.GetComponent<UISprite>();
            sprite.spriteName = "StageButton";

			//road
			string _roadName				= string.Format("Sprite (Road)-{0:N0}", i);
			GameObject _roadObj 			= GameObject.Find(_roadName);
            UISprite _roadSprite 			= _roadObj.GetComponent<UISprite>();
			_roadSprite.enabled 			= true;

			//dis road
			string _roadDisName				= string.Format("Sprite (Road) D-{0:N0}", i);
            GameObject _roadDisObj 			= GameObject.Find( _roadDisName );
            UISprite[] _sprite 				= _roadDisObj.GetComponentsInChildren<UISprite>();
    		if(_sprite != null) 
			{ 
				for(int a=0; a<_sprite.Length; a++) 
				{ 
					_sprite[a].enabled 		= false; 
				} 
			}
        }

        for (int i = nStage; i < m_nMaxStage; i++)
        {
			//road
			string _roadName				= string.Format("Sprite (Road)-{0:N0}", i);
			GameObject _roadObj 			= GameObject.Find(_roadName);
            UISprite _roadSprite 			= _roadObj.GetComponent<UISprite>();
			_roadSprite.enabled 			= false;

			//dis road
			string _roadDisName				= string.Format("Sprite (Road) D-{0:N0}", i);
            GameObject _roadDisObj 			= GameObject.Find( _roadDisName );
            UISprite[] _sprite 				= _roadDisObj.GetComponentsInChildren<UISprite>();
    		if(_sprite != null) 
			{ 
				for(int a=0; a<_sprite.Length; a++) 
				{ 
					_sprite[a].enabled 		= true; 
				} 
			}
        }
    }

    /// <summary>
    /// Centres the map panel on the frontier stage's view position, index m_nNowStage - 1, clamped
    /// to the last stage. The panel moves to the negative of that position and the clip centre to
    /// its opposite, keeping the visible window over the point. iPhone uses a 640 by 860 window;
    /// other platforms use 560 by 960.
    /// </summary>
    private void UpdateMapScroll()
    {
        int nTemp = m_nNowStage-1;
        if (m_nNowStage > m_nMaxStage)
        {
			nTemp 			= m_nMaxStage - 1;
        }

        GameObject _obj 	= GameObject.Find("Panel");
        UIPanel panel 		= _obj.GetComponent<UIPanel>();
        panel.transform.localPosition = -m_NaviViewPos[nTemp].transform.localPosition;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            panel.clipRange = new Vector4(-panel.transform.localPosition.x, -panel.transform.localPosition.y, 640, 860);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            panel.clipRange = new Vector4(-panel.transform.localPosition.x, -panel.transform.localPosition.y, 560, 960);
        }
        else
        {
            panel.clipRange = new Vector4(-panel.transform.localPosition.x, -panel.transform.localPosition.y, 560, 960);
        }
    }

    /// <summary>
    /// Wires "Stage-1" to "Stage-{m_nMaxStage}" to OnMoveStage, skipping buttons that are not
    /// found. GoLock wires the lock buttons.
    /// </summary>
    private void InitStageBtnMsg()
    {
        for (int i = 1; i <= m_nMaxStage; i++)
        {
            string strT = string.Format("Stage-{0:N0}", i);

            GameObject obj = GameObject.Find(strT);
			if( null != obj )
			{
				UIButtonMessage btnMsg = obj.AddComponent<UIButtonMessage>();
				btnMsg.target = gameObject;
				btnMsg.trigger = UIButtonMessage.Trigger.OnClick;
				btnMsg.functionName = "OnMoveStage";
			}
        }
    }

    /// <summary>
    /// Collects "Stage1" to "Stage{m_nMaxStage}" (no dash) into m_NaviViewPos at index stage - 1.
    /// Entries whose object is missing keep their Inspector value.
    /// </summary>
    private void InitStage()
    {
        for (int i = 1; i <= m_nMaxStage; i++)
        {
            string strT = string.Format("Stage{0:N0}", i);

            GameObject obj = GameObject.Find(strT);
			if( null != obj )
			{
            	m_NaviViewPos[i-1] = obj;
			}
        }
    }

    /// <summary>
    /// Opens the entry popup for m_nEnterStage only when that stage is reachable: up to the saved
    /// stage normally, up to 20 at the first lock area and up to 40 at the second. With SaveStage
    /// 12, stages 1 to 12 open and 13 does not. The popup then loads the stage's level data,
    /// missions, earned grade and item slots.
    /// </summary>
    private void ShowEnterPopup()
    {
		if( MyInfo.Instance.SaveStage == 1001 && m_nEnterStage > 20 )
        {
			return;
        }
		else if( MyInfo.Instance.SaveStage == 1002 && m_nEnterStage > 40 )
		{
			return;
		}
		else
		{
			if( m_nEnterStage > MyInfo.Instance.SaveStage )
			{
				return;
			}
		}

		GameObject _objPopup 		= GameObject.Find("Popup");

		m_EnterPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Stage"));
		m_EnterPopup.transform.parent 				= _objPopup.transform;
		m_EnterPopup.transform.localPosition 		= new Vector3( 0, 0, 0 );
		m_EnterPopup.transform.localScale 			= new Vector3( 1, 1, 1 );

        GameObject BtnObj = GameObject.Find("Button (Play)");
        UIButtonMessage btnMsg = BtnObj.AddComponent<UIButtonMessage>();
        btnMsg.target = gameObject;
        btnMsg.trigger = UIButtonMessage.Trigger.OnClick;
        btnMsg.functionName = "OnEnterStage";

        GameObject BtnObj1 = GameObject.Find("Button (Close)");
        UIButtonMessage btnMsg1 = BtnObj1.AddComponent<UIButtonMessage>();
        btnMsg1.target = gameObject;
        btnMsg1.trigger = UIButtonMessage.Trigger.OnClick;
        btnMsg1.functionName = "OnExitStage";

		GameObject _objLabelStage 	= GameObject.Find( "Label (StageNum)" );
		UILabel _LabelStage 		= _objLabelStage.GetComponent<UILabel>();
		_LabelStage.text 			= m_nEnterStage.ToString();

		// The stage tables are 0-based, so stage 5 loads index 4.
		LevelData.LoadDataFromLocal(m_nEnterStage-1);

		UpdateMission();

		UpdateClearGrade(m_nEnterStage-1);
		
		UpdateItem(m_nEnterStage-1);

		MyInfo.Instance.UpdateSound();
    }

	/// <summary>
	/// Adds the popup grade marker for a cleared stage: a value of 2 loads "StagePop-Level-2", and
	/// 0 adds nothing.
	/// </summary>
	private void UpdateClearGrade(int nStage)
	{
		GameObject _objGrade 		= GameObject.Find( "Sprite (Level-Star)" );
		int _nClear					= MyInfo.Instance.GetClearNum(nStage);
		if( 0 != _nClear )
		{
			string _strTemp1			= string.Format("Prefabs/Popup/StagePop-Level-{0:N0}", _nClear);

			GameObject _objTemp1 		= (GameObject)Instantiate(Resources.Load(_strTemp1));
			_objTemp1.transform.parent 				= _objGrade.transform;
			_objTemp1.transform.localPosition 		= new Vector3( 0, 0, 0 );
			_objTemp1.transform.localScale 			= new Vector3( 1, 1, 1 );
		}
	}

	private void OnLockClose()
	{
		Destroy(m_LockPopup);
	}

	/// <summary>
	/// Opens the next lock area: the first (1001) while SaveUnLock1 is 0, otherwise the second. It
	/// sets the unlock flag, saves stage 21 or 41, hides the clouds and tweens the navigator from
	/// the lock toward that stage. It then extends the ground and tile, plays the unlock effect,
	/// swaps decorations and shows the road. The response string is not read.
	/// </summary>
	private void UnLockStage(string response)
	{
		GameObject Obj 			= null;
		GameObject ClearObj 	= null;

		string ClearName		= string.Empty;
		GameObject _ClearObj 	= null;
		GameObject _ClearObj2 	= null;
		
		GameObject _RoadObj		= null;
		GameObject _RoadDisObj	= null;

		if( MyInfo.Instance.SaveUnLock1 == 0 )
		{
	    	Obj = GameObject.Find( "Stage-1001" );
			ClearObj = GameObject.Find( "Stage-21" );

			MyInfo.Instance.SaveUnLock1 = 1;
			MyInfo.Instance.SaveStage = 21;

			ClearName = string.Format("Clear-{0:N0}", 20);
			_ClearObj = GameObject.Find( ClearName );
			_ClearObj2 = GameObject.Find( "Clear-1001" );

			_RoadObj 		= GameObject.Find( "Sprite (Road)-1001" );
			_RoadDisObj 	= GameObject.Find( "Sprite (Road) D-1001" );
			
			GameObject _CloudAObj		= GameObject.Find("Image (Lock)-1001");
			if( null != _CloudAObj )
			{
				_CloudAObj.SetActive(false);
			}
		}
		else
		{
	    	Obj = GameObject.Find( "Stage-1002" );
			ClearObj = GameObject.Find( "Stage-41" );

			MyInfo.Instance.SaveUnLock2 = 1;
			MyInfo.Instance.SaveStage = 41;

			ClearName = string.Format("Clear-{0:N0}", 40);
			_ClearObj = GameObject.Find( ClearName );
			_ClearObj2 = GameObject.Find( "Clear-1002" );

			_RoadObj 		= GameObject.Find( "Sprite (Road)-1002" );
			_RoadDisObj 	= GameObject.Find( "Sprite (Road) D-1002" );

			GameObject _CloudAObj		= GameObject.Find("Image (Lock)-1001");
			if( null != _CloudAObj )
			{
				_CloudAObj.SetActive(false);
			}

			GameObject _CloudBObj		= GameObject.Find("Image (Lock)-1002");
			if( null != _CloudBObj )
			{
				_CloudBObj.SetActive(false);
			}
		}

		// This tween has no finish callback, so no stage popup opens after it.
		TweenTransform _tr 				= m_Navi.AddComponent<TweenTransform>();
		_tr.eventReceiver 				= gameObject;
		_tr.from 						= Obj.transform;
		_tr.to 							= ClearObj.transform;
		_tr.duration 					= 1.5f;
		_tr.ignoreTimeScale 			= false;

		if( null != _ClearObj && null != _ClearObj2 )
		{
			GameObject Ground 		= GameObject.Find( "Ground (Green)" );
			Ground.transform.localPosition = _ClearObj2.transform.localPosition;

			GameObject SpriteObj 	= GameObject.Find( "Sprite (BgTile(Green))" );
			UISprite _sprite 		= SpriteObj.GetComponent<UISprite>();

			int _k = 0;
			_k = ((int)_ClearObj2.transform.localPosition.y - (int)_ClearObj.transform.localPosition.y);

			// With Clear-40 at y 5000 and Clear-1002 at y 5250 the tile grows by 250.
			_sprite.height += _k;
		}

		GameObject _newObj 				= (GameObject)Instantiate(Resources.Load("Prefabs/MapObject/UnlockStage (Release)"));
		_newObj.transform.parent 		= Obj.transform;
		_newObj.transform.localPosition = new Vector3( 0, 0, 0 );
		_newObj.transform.localScale 	= new Vector3( 1, 1, 1 );
		
		Animation _aniC = _newObj.GetComponentInChildren<Animation>();
		if( null != _aniC )
		{
			_aniC.Play();
		}
		ParticleSystem _PC = _newObj.GetComponentInChildren<ParticleSystem>();
		if( null != _PC )
		{
			_PC.Play();
		}

		UpdateGroundObj(true);

		UISprite _sprite1				= _RoadObj.GetComponent<UISprite>();
		_sprite1.enabled 				= true;

		UISprite[] _sprite2 			= _RoadDisObj.GetComponentsInChildren<UISprite>();
		if(_sprite2 != null) 
		{ 
			for(int a=0; a<_sprite2.Length; a++) 
			{ 
				_sprite2[a].enabled = false; 
			} 
		}

		NativeHelper.Instance.TalkingDataCharge( 6 );
		NativeHelper.Instance.TalkingDataItem("unlock", 6);
	}

	/// <summary>
	/// Closes the unlock popup and requests the paid unlock from NativeHelper.
	/// </summary>
	private void OnUnLockMoney()
	{
		Destroy(m_LockPopup);

		NativeHelper.Instance.UnLock( );
	}

	private void OnNotEnoughFlower()
	{
		Destroy(m_LockPopup);
	}

	/// <summary>
	/// Unlocks with flowers. While the first lock is closed it totals the clear values of the first
	/// 20 stages against a need of 60, otherwise of the first 40 against 120. With every stage at
	/// 3, 20 stages give exactly 60. When short it shows the need-flowers notice; otherwise it
	/// calls UnLockStage directly.
	/// </summary>
	private void OnUnLockFlower()
	{
		Destroy(m_LockPopup);

		int _nFlowerCnt = 0;
		int _nNeedFlower = 60;

		if( MyInfo.Instance.SaveUnLock1 == 0 )
		{
	    	for(int i=0;i<20;i++)
			{
				_nFlowerCnt += MyInfo.Instance.GetClearNum(i);
			}
			_nNeedFlower = 60;
		}
		else if( MyInfo.Instance.SaveUnLock2 == 0 )
		{
			for(int i=0;i<40;i++)
			{
				_nFlowerCnt += MyInfo.Instance.GetClearNum(i);
			}
			_nNeedFlower = 120;
		}

		if( _nFlowerCnt < _nNeedFlower )
		{
			GameObject _objPopup 			= GameObject.Find("Popup");

			m_LockPopup						= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage (NeedFlowers)"));
			m_LockPopup.transform.parent 				= _objPopup.transform;
			m_LockPopup.transform.localPosition 		= new Vector3( 0, 0, 0 );
			m_LockPopup.transform.localScale 			= new Vector3( 1, 1, 1 );

			//Buy Msg
			GameObject BtnObj 				= GameObject.Find("Button (NotEnoughEgg)");
			UIButtonMessage btnMsg 			= BtnObj.AddComponent<UIButtonMessage>();
			btnMsg.target 					= gameObject;
			btnMsg.trigger 					= UIButtonMessage.Trigger.OnClick;
			btnMsg.functionName 			= "OnNotEnoughFlower";
			
			MyInfo.Instance.UpdateSound();
		}
		else
		{
			UnLockStage("Success");
			
			MyInfo.Instance.UpdateSound();
		}
	}

    /// <summary>
    /// Click handler for stage and lock buttons; it parses the number after the first '-' in the
    /// name, so "Stage-14" gives 14. A closed lock whose area is the saved stage opens an unlock
    /// popup when none is open: the "(ByRMB)" one if flowers are short, else "Unlock Stage". A
    /// regular stage sets m_nEnterStage and opens the entry popup. Any other lock click only plays
    /// sound.
    /// </summary>
    private void OnMoveStage(GameObject obj)
    {
        string[] strArray 		= obj.name.Split('-');
        int nStage 				= int.Parse(strArray[1]);

		if(((nStage == 1001) && (MyInfo.Instance.SaveUnLock1 == 0) &&(MyInfo.Instance.SaveStage == 1001))
			|| ((nStage == 1002) && (MyInfo.Instance.SaveUnLock2 == 0) &&(MyInfo.Instance.SaveStage == 1002)) )
		{
			if( null == m_LockPopup )
			{
			int _nFlowerCnt = 0;
			int _nNeedFlower = 60;

			if( MyInfo.Instance.SaveUnLock1 == 0 )
			{
	    		for(int i=0;i<20;i++)
					{
						_nFlowerCnt += MyInfo.Instance.GetClearNum(i);
					}
					_nNeedFlower = 60;
			}
			else if( MyInfo.Instance.SaveUnLock2 == 0 )
			{
				for(int i=0;i<40;i++)
					{
						_nFlowerCnt += MyInfo.Instance.GetClearNum(i);
					}
					_nNeedFlower = 120;
			}

			GameObject _objPopup 		= GameObject.Find("Popup");

			if( _nFlowerCnt < _nNeedFlower )
			{
				m_LockPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage (ByRMB)"));
			}
			else
			{
				m_LockPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Unlock Stage"));
			}
			
			m_LockPopup.transform.parent 				= _objPopup.transform;
			m_LockPopup.transform.localPosition 		= new Vector3( 0, 0, 0 );
			m_LockPopup.transform.localScale 			= new Vector3( 1, 1, 1 );

			GameObject BtnObj2 			= GameObject.Find("Button (CloseUnlock)");
	        if( null != BtnObj2 )
	        {
		        UIButtonMessage btnMsg2 	= BtnObj2.AddComponent<UIButtonMessage>();
		        btnMsg2.target 				= gameObject;
		        btnMsg2.functionName 		= "OnLockClose";		
			}
		
			GameObject BtnObj3 			= GameObject.Find("Button (Unlock Flower)");
	        if( null != BtnObj3 )
	        {
		        UIButtonMessage btnMsg3	= BtnObj3.AddComponent<UIButtonMessage>();
		        btnMsg3.target 			= gameObject;
		        btnMsg3.functionName 	= "OnUnLockFlower";		
			}

			GameObject BtnObj4 			= GameObject.Find("Button (Unlock)");
	        if( null != BtnObj4 )
	        {
		        UIButtonMessage btnMsg4	= BtnObj4.AddComponent<UIButtonMessage>();
		        btnMsg4.target 			= gameObject;
		        btnMsg4.functionName 	= "OnUnLockMoney";		
			}
			}
		}
        else if (nStage != 1001 && nStage != 1002)
        {
            m_nEnterStage = nStage;
            ShowEnterPopup();
        }

		MyInfo.Instance.UpdateSound();
    }

    /// <summary>
    /// Starts the stage when a heart is available. It requests the "Main" scene and records the
    /// 0-based stage and whether it is a replay, then stops the countdown and spends a heart.
    /// m_IsAlready is false only when the entered stage equals SaveStage: with SaveStage 7, stage 7
    /// gives false and stage 3 gives true. Without hearts the need-heart notice opens, leading to
    /// the shop.
    /// </summary>
    private void OnEnterStage()
    {
        int nHeartCnt = MyInfo.Instance.GetHeart();
        if (nHeartCnt > 0)
        {
            Application.LoadLevel("Main");

          MyInfo.Instance.m_nStage = m_nEnterStage-1;
            if ((MyInfo.Instance.m_nStage+1) == MyInfo.Instance.SaveStage)
            {
	            MyInfo.Instance.m_IsAlready = false;
	        }
	        else
	        {
	        	MyInfo.Instance.m_IsAlready = true;
	        }

            // UpdateHeart(true) starts a countdown when m_startTime is 0, as it is after the count
            // stood at 5.
            StopCoroutine("HeartTime");
            MyInfo.Instance.UpdateHeart(nHeartCnt - 1);

            UpdateHeart(true);
        }
        else
        {
			GameObject _objPopup 	= GameObject.Find("Popup");

			m_NoHeartPopup			= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Need (Heart)"));
			m_NoHeartPopup.transform.parent 				= _objPopup.transform;
			m_NoHeartPopup.transform.localPosition 			= new Vector3( 0, 0, 0 );
			m_NoHeartPopup.transform.localScale 			= new Vector3( 1, 1, 1 );

			//Buy Msg
			GameObject BtnObj 				= GameObject.Find("Button (NeedHeart)");
			UIButtonMessage btnMsg 			= BtnObj.AddComponent<UIButtonMessage>();
			btnMsg.target 					= gameObject;
			btnMsg.trigger 					= UIButtonMessage.Trigger.OnClick;
			btnMsg.functionName 			= "OnCloseNoHeart";
        }
		
		MyInfo.Instance.UpdateSound();
    }

	/// <summary>
	/// From the need-heart notice: closes it and the entry popup and opens the shop on the package
	/// tab.
	/// </summary>
	private void OnCloseNoHeart()
	{
		Destroy(m_NoHeartPopup);
		Destroy(m_EnterPopup);

		ShowItemShop(0, false);
	}

    private void OnExitStage()
    {
		Destroy(m_EnterPopup);
    }

	/// <summary>
	/// Fills the entry popup's item description for 0-based item nItem, with sprite "Item-{nItem}",
	/// or clears and hides it for -1.
	/// </summary>
	private void UpdateItemDesc(int nItem)
	{
		GameObject _objLabelDesc 	= GameObject.Find( "Label (ItemDescTxt)" );
		UILabel _labelDesc 			= _objLabelDesc.GetComponent<UILabel>();

		GameObject _objLabelName 	= GameObject.Find( "Label (ItemName)" );
		UILabel _labelName 			= _objLabelName.GetComponent<UILabel>();

		GameObject _objLabelPrice 	= GameObject.Find( "Label (ItemPrice)" );
		UILabel _labelPrice 		= _objLabelPrice.GetComponent<UILabel>();

		GameObject _objLabelCnt 	= GameObject.Find( "Label (ItemQuantity)" );
		UILabel _labelCnt 			= _objLabelCnt.GetComponent<UILabel>();

		GameObject _objLabelItemDesc 	= GameObject.Find( "Label (ItemDesc)" );
		UILabel _labelItemDesc 			= _objLabelItemDesc.GetComponent<UILabel>();

		GameObject _objSprite 			= GameObject.Find( "Sprite (Desc Item-0)" );
		UISprite _sprite 				= _objSprite.GetComponent<UISprite>();
		
		GameObject _objLabelItemPriceTxt			= GameObject.Find( "Label (ItemPriceTxt)" );
		UILabel _labelItemPriceTxt 					= _objLabelItemPriceTxt.GetComponent<UILabel>();
		
		if( nItem == -1 )
		{
			_labelDesc.enabled 			= false;

			_labelName.text 			= string.Empty;
			_labelPrice.text 			= string.Empty;
			_labelCnt.text 				= string.Empty;
			_labelItemDesc.text 		= string.Empty;
			_labelItemPriceTxt.text 	= string.Empty;

			_sprite.enabled 			= false;
		}
		else
		{
			_labelDesc.enabled 			= true;
			
			_labelName.text 			= MyInfo.Instance.GetItemMgr().m_strItemName[nItem];
			_labelPrice.text 			= MyInfo.Instance.GetItemMgr().m_strItemPrice[nItem];
			_labelCnt.text 				= MyInfo.Instance.GetItemMgr().m_strItemCnt[nItem];
			_labelItemDesc.text 		= MyInfo.Instance.GetItemMgr().m_strItemDesc[nItem];

			_sprite.enabled 			= true;

			string _strTemp 			= string.Format("Item-{0:N0}", nItem);
			_sprite.spriteName 			= _strTemp;
		}
	}
	
	/// <summary>
	/// Slot handlers select item N-1 for OnBuyItem; UpdateItem builds the handler name from the
	/// 1-based slot id.
	/// </summary>
	private void OnItem1()
	{
		UpdateItemDesc(0);
		m_nSelItemIdx 				= 0;
	}
	
	private void OnItem2()
	{
		UpdateItemDesc(1);
		m_nSelItemIdx 				= 1;
	}
	
	private void OnItem3()
	{
		UpdateItemDesc(2);
		m_nSelItemIdx 				= 2;
	}
	
	private void OnItem4()
	{
		UpdateItemDesc(3);
		m_nSelItemIdx 				= 3;
	}
	
	private void OnItem5()
	{
		UpdateItemDesc(4);
		m_nSelItemIdx 				= 4;
	}
	
	private void OnItem6()
	{
		UpdateItemDesc(5);
		m_nSelItemIdx 				= 5;
	}
	
	/// <summary>
	/// Buys the item last chosen in the entry popup; -1 and values above 5 request nothing.
	/// </summary>
	private void OnBuyItem()
	{
		if( m_nSelItemIdx == 0 )
        {
            NativeHelper.Instance.BuyItem1( );
        }
        else if( m_nSelItemIdx == 1)
        {
            NativeHelper.Instance.BuyItem2( );
		}
        else if( m_nSelItemIdx == 2)
        {
            NativeHelper.Instance.BuyItem3( );
		}
        else if( m_nSelItemIdx == 3)
        {
            NativeHelper.Instance.BuyItem4( );
		}
        else if( m_nSelItemIdx == 4)
        {
            NativeHelper.Instance.BuyItem5( );
		}
        else if( m_nSelItemIdx == 5)
        {
            NativeHelper.Instance.BuyItem6( );
        }
	}
	
	/// <summary>
	/// Shows the purchase success or fail popup and wires its button to OnCloseBuyResult; nType is
	/// not read.
	/// </summary>
	private void ShowItemBuyResultPopup( bool IsSuccess, int nType )
	{
		GameObject _objPopup 		= GameObject.Find("Popup");
		if( IsSuccess )
		{
			m_ItemBuyResultPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Purchase Ok"));
		}
		else
		{
			m_ItemBuyResultPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Shop/Purchase Fail"));
		}
		m_ItemBuyResultPopup.transform.parent 				= _objPopup.transform;
		m_ItemBuyResultPopup.transform.localPosition 		= new Vector3( 0, 0, 0 );
		m_ItemBuyResultPopup.transform.localScale 			= new Vector3( 1, 1, 1 );

		//Buy Msg
		GameObject BtnObj 				= GameObject.Find("Button (Purchase)");
		UIButtonMessage btnMsg 			= BtnObj.AddComponent<UIButtonMessage>();
		btnMsg.target 					= gameObject;
		btnMsg.trigger 					= UIButtonMessage.Trigger.OnClick;
		btnMsg.functionName 			= "OnCloseBuyResult";

		MyInfo.Instance.UpdateSound();
	}

	private void OnCloseBuyResult()
	{
		Destroy(m_ItemBuyResultPopup);
	}

	/// <summary>
	/// Grants one of item m_nSelItemIdx, then refreshes the entry popup's slot counts and the shop
	/// counts and shows the success popup. The amount passed to the two NativeHelper calls depends
	/// on the item. The response string is not read.
	/// </summary>
	private void SuccessBuyItem(string response)
	{
			int _nItemCnt = 1;

			int _nItem = MyInfo.Instance.GetItemCount(m_nSelItemIdx);
			MyInfo.Instance.UpdateItemCount(m_nSelItemIdx, _nItem + _nItemCnt);

			UpdateItemCnt(m_nItemUse1, m_nItemUse2, m_nItemUse3);

			UpdateItemShopCnt();

			ShowItemBuyResultPopup( true, 4 );

		if( m_nSelItemIdx == 0)
        {
	        NativeHelper.Instance.TalkingDataCharge( 2 );
	        NativeHelper.Instance.TalkingDataItem("item1", 2);
        }
        else if( m_nSelItemIdx == 1)
        {
	        NativeHelper.Instance.TalkingDataCharge( 2 );
	        NativeHelper.Instance.TalkingDataItem("item2", 2);
        }
        else if( m_nSelItemIdx == 2)
        {
	        NativeHelper.Instance.TalkingDataCharge( 5 );
	        NativeHelper.Instance.TalkingDataItem("item3", 5);
        }
        else if( m_nSelItemIdx == 3)
        {
	        NativeHelper.Instance.TalkingDataCharge( 4 );
	        NativeHelper.Instance.TalkingDataItem("item4", 4);
        }
        else if( m_nSelItemIdx == 4)
        {
	        NativeHelper.Instance.TalkingDataCharge( 10 );
	        NativeHelper.Instance.TalkingDataItem("item5", 10);
        }
        else if( m_nSelItemIdx == 5)
        {
	        NativeHelper.Instance.TalkingDataCharge( 10 );
	        NativeHelper.Instance.TalkingDataItem("item6", 10);
        }
	}
	
	/// <summary>
	/// Rewrites the three slot counts in the entry popup from 1-based item ids, so id 3 shows item
	/// 2's count. It returns when the first slot label is absent.
	/// </summary>
	public static void UpdateItemCnt(int _nItemUse1, int _nItemUse2, int _nItemUse3)
	{
		GameObject _objItem1 		= GameObject.Find( "Label (ItemQuanty-0)" );
		GameObject _objItem2 		= GameObject.Find( "Label (ItemQuanty-1)" );
		GameObject _objItem3 		= GameObject.Find( "Label (ItemQuanty-2)" );

		if( null == _objItem1 )
		{
			return;
		}

		UILabel _LabelItem1 		= _objItem1.GetComponent<UILabel>();
		_LabelItem1.text 			= MyInfo.Instance.GetItemCount(_nItemUse1 - 1).ToString();
		
		UILabel _LabelItem2 		= _objItem2.GetComponent<UILabel>();
		_LabelItem2.text 			= MyInfo.Instance.GetItemCount(_nItemUse2 - 1).ToString();

		UILabel _LabelItem3 		= _objItem3.GetComponent<UILabel>();
		_LabelItem3.text 			= MyInfo.Instance.GetItemCount(_nItemUse3 - 1).ToString();
	}

	/// <summary>
	/// Sets up the entry popup's three item slots from StageData for 0-based stage nStage. Each id
	/// is 1-based and 0 means locked: id 4 shows sprite "Item-3", item 3's count, and sends
	/// "OnItem4". The first slot also controls the buy button and preselects its item; when that
	/// slot is locked, the buy button and description are hidden.
	/// </summary>
	private void UpdateItem(int nStage)
	{
		int _nTemp1 				= StageData.m_ItemData[nStage].m_Item1;
		int _nTemp2 				= StageData.m_ItemData[nStage].m_Item2;
		int _nTemp3 				= StageData.m_ItemData[nStage].m_Item3;

		m_nItemUse1 				= _nTemp1;
		m_nItemUse2 				= _nTemp2;
		m_nItemUse3 				= _nTemp3;

		GameObject _objBuy 			= GameObject.Find( "Button (ItemBuy)" );
		
		GameObject _objUnLock1 		= GameObject.Find( "ItemBox-0" );
		GameObject _objLock1 		= GameObject.Find( "ItemBox-Lock-0" );
		GameObject _objItem1 		= GameObject.Find( "Sprite (Item)-0" );
		GameObject _objItemCnt1 	= GameObject.Find( "Label (ItemQuanty-0)" );

		if( _nTemp1 == 0 )
		{
			_objBuy.SetActive( false );

			_objUnLock1.SetActive( false );
			_objLock1.SetActive( true );

        	UpdateItemDesc(-1);
		}
		else
		{
			_objBuy.SetActive( true );
			UIButtonMessage _btnMsg 		= _objBuy.AddComponent<UIButtonMessage>();
			_btnMsg.target 					= gameObject;
			_btnMsg.trigger 				= UIButtonMessage.Trigger.OnClick;
			_btnMsg.functionName 			= "OnBuyItem";

			_objUnLock1.SetActive( true );
			_objLock1.SetActive( false );

			UIButtonMessage _btnMsg1 		= _objUnLock1.AddComponent<UIButtonMessage>();
			_btnMsg1.target 				= gameObject;
			_btnMsg1.trigger 				= UIButtonMessage.Trigger.OnClick;

			string _strTemp 				= string.Format("OnItem{0:N0}", _nTemp1);
			_btnMsg1.functionName 			= _strTemp;

			if( _nTemp1 == 1 )
			{
				OnItem1();
			}
			else if( _nTemp1 == 2 )
			{
				OnItem2();
			}
			else if( _nTemp1 == 3 )
			{
				OnItem3();
			}
			else if( _nTemp1 == 4 )
			{
				OnItem4();
			}
			else if( _nTemp1 == 5 )
			{
				OnItem5();
			}
			else if( _nTemp1 == 6 )
			{
				OnItem6();
			}

			UISprite _objItem1Tex 			= _objItem1.GetComponent<UISprite>();
			string _strTemp1 				= string.Format("Item-{0:N0}", (_nTemp1-1));
			_objItem1Tex.spriteName 		= _strTemp1;

			UILabel _objItemCnt1Label 		= _objItemCnt1.GetComponent<UILabel>();
			_objItemCnt1Label.text 			= MyInfo.Instance.GetItemCount((_nTemp1-1)).ToString();
		}

		GameObject _objUnLock2 		= GameObject.Find( "ItemBox-1" );
		GameObject _objLock2 		= GameObject.Find( "ItemBox-Lock-1" );
		GameObject _objItem2 		= GameObject.Find( "Sprite (Item)-1" );
		GameObject _objItemCnt2 		= GameObject.Find( "Label (ItemQuanty-1)" );

		if( _nTemp2 == 0 )
		{
			_objUnLock2.SetActive( false );
			_objLock2.SetActive( true );
		}
		else
		{
			_objUnLock2.SetActive( true );
			_objLock2.SetActive( false );

			UIButtonMessage _btnMsg2 		= _objUnLock2.AddComponent<UIButtonMessage>();
			_btnMsg2.target 				= gameObject;
			_btnMsg2.trigger 				= UIButtonMessage.Trigger.OnClick;

			string _strTemp 				= string.Format("OnItem{0:N0}", _nTemp2);
			_btnMsg2.functionName 			= _strTemp;

			UISprite _objItem2Tex 			= _objItem2.GetComponent<UISprite>();
			string _strTemp2 				= string.Format("Item-{0:N0}", (_nTemp2-1));
			_objItem2Tex.spriteName 		= _strTemp2;

			UILabel _objItemCnt2Label 		= _objItemCnt2.GetComponent<UILabel>();
			_objItemCnt2Label.text 			= MyInfo.Instance.GetItemCount((_nTemp2-1)).ToString();
		}

		GameObject _objUnLock3 		= GameObject.Find( "ItemBox-2" );
		GameObject _objLock3 		= GameObject.Find( "ItemBox-Lock-2" );
		GameObject _objItem3 		= GameObject.Find( "Sprite (Item)-2" );
		GameObject _objItemCnt3 		= GameObject.Find( "Label (ItemQuanty-2)" );

		if( _nTemp3 == 0 )
		{
			_objUnLock3.SetActive( false );
			_objLock3.SetActive( true );
		}
		else
		{
			_objUnLock3.SetActive( true );
			_objLock3.SetActive( false );

			UIButtonMessage _btnMsg3 		= _objUnLock3.AddComponent<UIButtonMessage>();
			_btnMsg3.target 				= gameObject;
			_btnMsg3.trigger 				= UIButtonMessage.Trigger.OnClick;

			string _strTemp 				= string.Format("OnItem{0:N0}", _nTemp3);
			_btnMsg3.functionName 			= _strTemp;

			UISprite _objItem3Tex 			= _objItem3.GetComponent<UISprite>();
			string _strTemp3 				= string.Format("Item-{0:N0}", (_nTemp3-1));
			_objItem3Tex.spriteName 		= _strTemp3;

			UILabel _objItemCnt3Label 		= _objItemCnt3.GetComponent<UILabel>();
			_objItemCnt3Label.text 			= MyInfo.Instance.GetItemCount((_nTemp3-1)).ToString();
		}
	}

	/// <summary>
	/// Shows the missions of stage m_nEnterStage. It counts one per non-zero mission type plus one
	/// for a block mission (m_nMissionBlockCnt not 0) and picks the 1, 2 or 3 icon layout. A block
	/// mission takes the first icon (Box or Dish) and shifts missions 1 and 2 along: block count 5
	/// plus a type-2 mission of 10 gives Box or Dish with 5, then Mission-2 with 10. Any other
	/// count shows the score target.
	/// </summary>
	private void UpdateMission()
	{
		int _nMissionCnt 				= 0;
		
		if( MyInfo.Instance.m_nMissionBlockCnt != 0 )
		{
			_nMissionCnt 				= 1;
		}

		//1
		int _nMis1_T 					= StageData.m_stagedata[m_nEnterStage-1].nMission1Type;
		int _nMis1_C 					= StageData.m_stagedata[m_nEnterStage-1].nMission1Cnt;

		if( 0 != _nMis1_T )
		{
			_nMissionCnt++;
		}

		//2
		int _nMis2_T 					= StageData.m_stagedata[m_nEnterStage-1].nMission2Type;
		int _nMis2_C 					= StageData.m_stagedata[m_nEnterStage-1].nMission2Cnt;
		
		if( 0 != _nMis2_T )
		{
			_nMissionCnt++;
		}

		//3
		int _nMis3_T 					= StageData.m_stagedata[m_nEnterStage-1].nMission3Type;
		int _nMis3_C 					= StageData.m_stagedata[m_nEnterStage-1].nMission3Cnt;
		
		if( 0 != _nMis3_T )
		{
			_nMissionCnt++;
		}

		if( _nMissionCnt == 1 )
		{
			GameObject _objIcon1 		= GameObject.Find( "Icon-1-0" );

			//Mission-1
			string _strTemp 			= string.Empty;

			GameObject _objLabelCnt1 	= GameObject.Find( "Label (Mission)-1-0" );
			UILabel _labelMission1 		= _objLabelCnt1.GetComponent<UILabel>();

			if( MyInfo.Instance.m_nMissionBlockCnt == 0 )
			{
				_strTemp 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis1_T );
				_labelMission1.text 		= _nMis1_C.ToString();
			}
			else
			{
				if( MyInfo.Instance.m_IsBoxMission )
				{
					_strTemp = "Prefabs/Mission/Box";
				}
				else
				{
					_strTemp = "Prefabs/Mission/Dish";
				}
				_labelMission1.text 		= MyInfo.Instance.m_nMissionBlockCnt.ToString();
			}

			GameObject _objMission1 		= (GameObject)Instantiate(Resources.Load(_strTemp));
			_objMission1.transform.parent 				= _objIcon1.transform.parent;
			_objMission1.transform.localPosition 		= _objIcon1.transform.localPosition;
			_objMission1.transform.localScale 			= new Vector3( 1, 1, 1 );
		}
		else if( _nMissionCnt == 2 )
		{
			GameObject _objIcon1 		= GameObject.Find( "Icon-2-0" );
			GameObject _objIcon2 		= GameObject.Find( "Icon-2-1" );

			//Mission-1
			string _strTemp1 			= string.Empty;
			string _strTemp2 			= string.Empty;

			GameObject _objLabelCnt1 	= GameObject.Find( "Label (Mission)-2-0" );
			UILabel _labelMission1 		= _objLabelCnt1.GetComponent<UILabel>();

			GameObject _objLabelCnt2 	= GameObject.Find( "Label (Mission)-2-1" );
			UILabel _labelMission2 		= _objLabelCnt2.GetComponent<UILabel>();

			if( MyInfo.Instance.m_nMissionBlockCnt == 0 )
			{
				_strTemp1 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis1_T );
				_strTemp2 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis2_T );
				_labelMission1.text 		= _nMis1_C.ToString();
				_labelMission2.text 		= _nMis2_C.ToString();
			}
			else
			{
				if( MyInfo.Instance.m_IsBoxMission )
				{
					_strTemp1 = "Prefabs/Mission/Box";
				}
				else
				{
					_strTemp1 = "Prefabs/Mission/Dish";
				}
				_strTemp2 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis1_T );

				_labelMission1.text 		= MyInfo.Instance.m_nMissionBlockCnt.ToString();
				_labelMission2.text 		= _nMis1_C.ToString();
			}

			GameObject _objMission1 		= (GameObject)Instantiate(Resources.Load(_strTemp1));
			_objMission1.transform.parent 				= _objIcon1.transform.parent;
			_objMission1.transform.localPosition 		= _objIcon1.transform.localPosition;
			_objMission1.transform.localScale 			= new Vector3( 1, 1, 1 );

			//Mission-2
			GameObject _objMission2 		= (GameObject)Instantiate(Resources.Load(_strTemp2));
			_objMission2.transform.parent 				= _objIcon2.transform.parent;
			_objMission2.transform.localPosition 		= _objIcon2.transform.localPosition;
			_objMission2.transform.localScale 			= new Vector3( 1, 1, 1 );
		}
		else if( _nMissionCnt == 3 )
		{
			GameObject _objIcon1 		= GameObject.Find( "Icon-3-0" );
			GameObject _objIcon2 		= GameObject.Find( "Icon-3-1" );
			GameObject _objIcon3 		= GameObject.Find( "Icon-3-2" );

			//Mission-1
			string _strTemp1 			= string.Empty;
			string _strTemp2 			= string.Empty;
			string _strTemp3 			= string.Empty;

			GameObject _objLabelCnt1 	= GameObject.Find( "Label (Mission)-3-0" );
			UILabel _labelMission1 		= _objLabelCnt1.GetComponent<UILabel>();

			GameObject _objLabelCnt2 	= GameObject.Find( "Label (Mission)-3-1" );
			UILabel _labelMission2 		= _objLabelCnt2.GetComponent<UILabel>();

			GameObject _objLabelCnt3 	= GameObject.Find( "Label (Mission)-3-2" );
			UILabel _labelMission3 		= _objLabelCnt3.GetComponent<UILabel>();

			if( MyInfo.Instance.m_nMissionBlockCnt == 0 )
			{
				_strTemp1 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis1_T );
				_strTemp2 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis2_T );
				_strTemp3 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis3_T );

				_labelMission1.text 		= _nMis1_C.ToString();
				_labelMission2.text 		= _nMis2_C.ToString();
				_labelMission3.text 		= _nMis3_C.ToString();
			}
			else
			{
				if( MyInfo.Instance.m_IsBoxMission )
				{
					_strTemp1 = "Prefabs/Mission/Box";
				}
				else
				{
					_strTemp1 = "Prefabs/Mission/Dish";
				}
				_strTemp2 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis1_T );
				_strTemp3 					= string.Format("Prefabs/Mission/Mission-{0:N0}", _nMis2_T );

				_labelMission1.text 		= MyInfo.Instance.m_nMissionBlockCnt.ToString();
				_labelMission2.text 		= _nMis1_C.ToString();
				_labelMission3.text 		= _nMis2_C.ToString();
			}

			GameObject _objMission1 		= (GameObject)Instantiate(Resources.Load(_strTemp1));
			_objMission1.transform.parent 				= _objIcon1.transform.parent;
			_objMission1.transform.localPosition 		= _objIcon1.transform.localPosition;
			_objMission1.transform.localScale 			= new Vector3( 1, 1, 1 );

			//Mission-2
			GameObject _objMission2 		= (GameObject)Instantiate(Resources.Load(_strTemp2));
			_objMission2.transform.parent 				= _objIcon2.transform.parent;
			_objMission2.transform.localPosition 		= _objIcon2.transform.localPosition;
			_objMission2.transform.localScale 			= new Vector3( 1, 1, 1 );

			//Mission-3
			GameObject _objMission3 		= (GameObject)Instantiate(Resources.Load(_strTemp3));
			_objMission3.transform.parent 				= _objIcon3.transform.parent;
			_objMission3.transform.localPosition 		= _objIcon3.transform.localPosition;
			_objMission3.transform.localScale 			= new Vector3( 1, 1, 1 );
		}
		else
		{
			GameObject _objScore			 = GameObject.Find( "Label (Scoremission)" );
			UILabel _labelScore				 = _objScore.GetComponent<UILabel>();
			_labelScore.text 				 = "分数 : " + MyInfo.Instance.m_nMissionScore.ToString();
		}
	}

	/// <summary>
	/// Touch handler of the stage-2 tutorial circle: clears the overlay and shows step 3.
	/// </summary>
	private void OnTuto2End()
	{
		ShowTuto2(0);
		ShowTuto2(3);
	}

	/// <summary>
	/// Opens the daily mission popup, first showing a tutorial step on a first return from stage 2
	/// or 3. It fills icon, description and reward for three missions from DailyAttend and wires
	/// the get and go buttons. Progress shows clamped to the target (7 of 5 shows 5) beside a bar
	/// of progress over target. A reached target hides Go and, once claimed, adds the still
	/// completion mark; otherwise Get is hidden.
	/// </summary>
	private void OnQuest()
	{
		if( MyInfo.Instance.m_IsNext )
		{
			if( !MyInfo.Instance.m_IsAlready )
			{
				if( m_nNowStage == 2 )
				{
					ShowTuto2(2);

					GameObject _EventQuest 		= GameObject.Find( "Fx-Circle (Touch)" );
					if( null != _EventQuest )
					{
				        UIButtonMessage btnMsg 		= _EventQuest.AddComponent<UIButtonMessage>();
				        btnMsg.target 				= gameObject;
				        btnMsg.functionName 		= "OnTuto2End";	
					}
				}
				else if( m_nNowStage == 3 )
				{
					ShowTuto2(0);
				}
			}
		}

		GameObject _objPopup 		= GameObject.Find("Popup");

		m_QuestPopup				= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Daily Mission"));
		m_QuestPopup.transform.parent 				= _objPopup.transform;
		m_QuestPopup.transform.localPosition 		= new Vector3( 0, 0, 0 );
		m_QuestPopup.transform.localScale 			= new Vector3( 1, 1, 1 );

		GameObject BtnObj2 			= GameObject.Find("Button (CloseMission)");
        if( null != BtnObj2 )
        {
	        UIButtonMessage btnMsg2 	= BtnObj2.AddComponent<UIButtonMessage>();
	        btnMsg2.target 				= gameObject;
	        btnMsg2.functionName 		= "OnCloseQuest";		
		}

		//QuestName1
		GameObject _objIcon1		 	= GameObject.Find( "Sprite (Mission Icon)-0" );
		UISprite _sprIcon1				 = _objIcon1.GetComponent<UISprite>();
		_sprIcon1.spriteName			 = DailyAttend.GetIconName( 0 );

		GameObject _objIcon2		 	= GameObject.Find( "Sprite (Mission Icon)-1" );
		UISprite _sprIcon2				 = _objIcon2.GetComponent<UISprite>();
		_sprIcon2.spriteName			 = DailyAttend.GetIconName( 1 );

		GameObject _objIcon3		 	= GameObject.Find( "Sprite (Mission Icon)-2" );
		UISprite _sprIcon3				 = _objIcon3.GetComponent<UISprite>();
		_sprIcon3.spriteName			 = DailyAttend.GetIconName( 2 );

		GameObject _objLabelQuest1		 = GameObject.Find( "Label (Mission)-0" );
		UILabel _labelQuest1			 = _objLabelQuest1.GetComponent<UILabel>();
		_labelQuest1.text 				 = DailyAttend.GetDesc( 0 );

		GameObject _objLabelQuest2		 = GameObject.Find( "Label (Mission)-1" );
		UILabel _labelQuest2			 = _objLabelQuest2.GetComponent<UILabel>();
		_labelQuest2.text 				 = DailyAttend.GetDesc( 1 );

		GameObject _objLabelQuest3		 = GameObject.Find( "Label (Mission)-2" );
		UILabel _labelQuest3			 = _objLabelQuest3.GetComponent<UILabel>();
		_labelQuest3.text 				 = DailyAttend.GetDesc( 2 );

		//Reward
		GameObject _objLabelReward1		 = GameObject.Find( "Label (RewardQuanty)-0" );
		UILabel _labelReward1			 = _objLabelReward1.GetComponent<UILabel>();
		_labelReward1.text 				 = DailyAttend.GetReward( 0 );

		GameObject _objLabelReward2		 = GameObject.Find( "Label (RewardQuanty)-1" );
		UILabel _labelReward2			 = _objLabelReward2.GetComponent<UILabel>();
		_labelReward2.text 				 = DailyAttend.GetReward( 1 );

		GameObject _objLabelReward3		 = GameObject.Find( "Label (RewardQuanty)-2" );
		UILabel _labelReward3			 = _objLabelReward3.GetComponent<UILabel>();
		_labelReward3.text 				 = DailyAttend.GetReward( 2 );

		// All buttons are found and wired before any are hidden, because GameObject.Find cannot
		// find inactive objects.
		GameObject _objBtnReward1 		= GameObject.Find("Button (Get)-0");
		UIButtonMessage _btnMsg1		= _objBtnReward1.AddComponent<UIButtonMessage>();
		_btnMsg1.target 				= gameObject;
		_btnMsg1.functionName 			= "OnReward1";

		GameObject _objBtnReward2 		= GameObject.Find("Button (Get)-1");
		UIButtonMessage _btnMsg2		= _objBtnReward2.AddComponent<UIButtonMessage>();
		_btnMsg2.target 				= gameObject;
		_btnMsg2.functionName 			= "OnReward2";

		GameObject _objBtnReward3 		= GameObject.Find("Button (Get)-2");
		UIButtonMessage _btnMsg3		= _objBtnReward3.AddComponent<UIButtonMessage>();
		_btnMsg3.target 				= gameObject;
		_btnMsg3.functionName 			= "OnReward3";

		GameObject _objBtnGo1 			= GameObject.Find("Button (GetDis)-0");
		UIButtonMessage _btnMsgGo1		= _objBtnGo1.AddComponent<UIButtonMessage>();
		_btnMsgGo1.target 				= gameObject;
		_btnMsgGo1.functionName 		= "OnGoQuest1";

		GameObject _objBtnGo2 			= GameObject.Find("Button (GetDis)-1");
		UIButtonMessage _btnMsgGo2		= _objBtnGo2.AddComponent<UIButtonMessage>();
		_btnMsgGo2.target 				= gameObject;
		_btnMsgGo2.functionName 		= "OnGoQuest2";

		GameObject _objBtnGo3 			= GameObject.Find("Button (GetDis)-2");
		UIButtonMessage _btnMsgGo3		= _objBtnGo3.AddComponent<UIButtonMessage>();
		_btnMsgGo3.target 				= gameObject;
		_btnMsgGo3.functionName 		= "OnGoQuest3";

		GameObject _objCnt1 			= GameObject.Find("Label (MissionCount)-0");
		UILabel _labelCnt1				= _objCnt1.GetComponent<UILabel>();
		int _nMax1						= MyInfo.Instance.SaveQuest1NowCnt;
		if( _nMax1 > MyInfo.Instance.SaveQuest1Cnt )
		{
			_nMax1						= MyInfo.Instance.SaveQuest1Cnt;
		}
		_labelCnt1.text 				= _nMax1.ToString();

		GameObject _objCnt2 			= GameObject.Find("Label (MissionCount)-1");
		UILabel _labelCnt2				= _objCnt2.GetComponent<UILabel>();
		int _nMax2						= MyInfo.Instance.SaveQuest2NowCnt;
		if( _nMax2 > MyInfo.Instance.SaveQuest2Cnt )
		{
			_nMax2						= MyInfo.Instance.SaveQuest2Cnt;
		}
		_labelCnt2.text 				= _nMax2.ToString();


		GameObject _objCnt3 			= GameObject.Find("Label (MissionCount)-2");
		UILabel _labelCnt3				= _objCnt3.GetComponent<UILabel>();
		int _nMax3						= MyInfo.Instance.SaveQuest3NowCnt;
		if( _nMax3 > MyInfo.Instance.SaveQuest3Cnt )
		{
			_nMax3						= MyInfo.Instance.SaveQuest3Cnt;
		}
		_labelCnt3.text 				= _nMax3.ToString();

		GameObject _objCntMax1 			= GameObject.Find("Label (MissionMax)-0");
		UILabel _labelCntMax1			= _objCntMax1.GetComponent<UILabel>();
		_labelCntMax1.text 				= MyInfo.Instance.SaveQuest1Cnt.ToString();

		GameObject _objCntMax2 			= GameObject.Find("Label (MissionMax)-1");
		UILabel _labelCntMax2			= _objCntMax2.GetComponent<UILabel>();
		_labelCntMax2.text 				= MyInfo.Instance.SaveQuest2Cnt.ToString();

		GameObject _objCntMax3 			= GameObject.Find("Label (MissionMax)-2");
		UILabel _labelCntMax3			= _objCntMax3.GetComponent<UILabel>();
		_labelCntMax3.text 				= MyInfo.Instance.SaveQuest3Cnt.ToString();

		GameObject _objProgress1 		= GameObject.Find("Progress Bar-0");
		UISlider _labelProgress1		= _objProgress1.GetComponent<UISlider>();
		float _progress1				= (float)MyInfo.Instance.SaveQuest1NowCnt / (float)MyInfo.Instance.SaveQuest1Cnt;
		_labelProgress1.value 			= _progress1;

		GameObject _objProgress2 		= GameObject.Find("Progress Bar-1");
		UISlider _labelProgress2		= _objProgress2.GetComponent<UISlider>();
		float _progress2				= (float)MyInfo.Instance.SaveQuest2NowCnt / (float)MyInfo.Instance.SaveQuest2Cnt;
		_labelProgress2.value 			= _progress2;

		GameObject _objProgress3 		= GameObject.Find("Progress Bar-2");
		UISlider _labelProgress3		= _objProgress3.GetComponent<UISlider>();
		float _progress3				= (float)MyInfo.Instance.SaveQuest3NowCnt / (float)MyInfo.Instance.SaveQuest3Cnt;
		_labelProgress3.value 			= _progress3;

		GameObject _objBtnReward001 		= GameObject.Find("Button (Get)-0");
		GameObject _objBtnGo001 			= GameObject.Find("Button (GetDis)-0");
		
		GameObject _objBtnReward002 		= GameObject.Find("Button (Get)-1");
		GameObject _objBtnGo002 			= GameObject.Find("Button (GetDis)-1");

		GameObject _objBtnReward003 		= GameObject.Find("Button (Get)-2");
		GameObject _objBtnGo003 			= GameObject.Find("Button (GetDis)-2");

		if( MyInfo.Instance.SaveQuest1NowCnt >= MyInfo.Instance.SaveQuest1Cnt )
		{
			_objBtnGo001.SetActive(false);
			if(MyInfo.Instance.SaveQuest1RewardEnd == 1)
			{
				GameObject _objRewardDone 		= GameObject.Find( "Complete Location-0" );
				SetRewardComplete( _objRewardDone, 1, true );
			}
		}
		else
		{
			_objBtnReward001.SetActive(false);
		}
		
		if( MyInfo.Instance.SaveQuest2NowCnt >= MyInfo.Instance.SaveQuest2Cnt )
		{
			_objBtnGo002.SetActive(false);
			if(MyInfo.Instance.SaveQuest2RewardEnd == 1)
			{
				GameObject _objRewardDone 		= GameObject.Find( "Complete Location-1" );
				SetRewardComplete( _objRewardDone, 2, true );
			}
		}
		else
		{
			_objBtnReward002.SetActive(false);
		}
		
		if( MyInfo.Instance.SaveQuest3NowCnt >= MyInfo.Instance.SaveQuest3Cnt )
		{
			_objBtnGo003.SetActive(false);
			if(MyInfo.Instance.SaveQuest3RewardEnd == 1)
			{
				GameObject _objRewardDone 		= GameObject.Find( "Complete Location-2" );
				SetRewardComplete( _objRewardDone, 3, true );
			}
		}
		else
		{
			_objBtnReward003.SetActive(false);
		}

		MyInfo.Instance.UpdateSound();
	}

	/// <summary>
	/// Adds a completion mark under obj and hides the get button of mission nType (1, 2, or any
	/// other value for 3). IsPopup picks the "noAni" prefab for missions already claimed when the
	/// popup opens; claiming uses the animated one.
	/// </summary>
	private void SetRewardComplete( GameObject obj, int nType, bool IsPopup )
	{
		GameObject _objDone 		= null;
		
		if( IsPopup )
		{
			_objDone 		= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Daily Mission (Complete) noAni"));
		}
		else
		{
			_objDone 		= (GameObject)Instantiate(Resources.Load("Prefabs/Popup/Daily Mission (Complete)"));
		}
		_objDone.transform.parent 				= obj.transform;
		_objDone.transform.localPosition 		= new Vector3( 0, 0, 0 );
		_objDone.transform.localScale 			= new Vector3( 1, 1, 1 );

		GameObject _objBtnReward001 		= GameObject.Find("Button (Get)-0");
		GameObject _objBtnReward002 		= GameObject.Find("Button (Get)-1");
		GameObject _objBtnReward003 		= GameObject.Find("Button (Get)-2");

		if( nType == 1 )
		{
			_objBtnReward001.SetActive(false);
		}
		else if( nType == 2 )
		{
			_objBtnReward002.SetActive(false);
		}
		else
		{
			_objBtnReward003.SetActive(false);
		}
	}

	/// <summary>
	/// Claims mission 1 once: adds the reward, parsed from DailyAttend's string, to rubs, marks it
	/// claimed and shows the animated mark. The badge is refreshed either way.
	/// </summary>
	private void OnReward1()
	{
		if( MyInfo.Instance.SaveQuest1RewardEnd == 0 )
		{
			int _nReward 					= int.Parse( DailyAttend.GetReward( 0 ) );
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nReward);
			UpdateRubs();

			MyInfo.Instance.SaveQuest1RewardEnd = 1;

			GameObject _objRewardDone 		= GameObject.Find( "Complete Location-0" );
			SetRewardComplete( _objRewardDone, 1, false );
		}
		
		UpdateSuccessQuestCnt();
    }
	
	/// <summary>
	/// Same as OnReward1 for mission 2.
	/// </summary>
	private void OnReward2()
	{
		if( MyInfo.Instance.SaveQuest2RewardEnd == 0 )
		{
			int _nReward 					= int.Parse( DailyAttend.GetReward( 1 ) );
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nReward);
			UpdateRubs();

			MyInfo.Instance.SaveQuest2RewardEnd = 1;

			GameObject _objRewardDone 		= GameObject.Find( "Complete Location-1" );
			SetRewardComplete( _objRewardDone, 2, false );
		}
		
		UpdateSuccessQuestCnt();
    }
	
	/// <summary>
	/// Same as OnReward1 for mission 3.
	/// </summary>
	private void OnReward3()
	{
		if( MyInfo.Instance.SaveQuest3RewardEnd == 0 )
		{
			int _nReward 					= int.Parse( DailyAttend.GetReward( 2 ) );
			
			int _yourRubs = MyInfo.Instance.GetSeed();
			MyInfo.Instance.UpdateSeed(_yourRubs+_nReward);
			UpdateRubs();

			MyInfo.Instance.SaveQuest3RewardEnd = 1;

			GameObject _objRewardDone 		= GameObject.Find( "Complete Location-2" );
			SetRewardComplete( _objRewardDone, 3, false );
		}
		
		UpdateSuccessQuestCnt();
    }

	/// <summary>
	/// Closes the mission popup and goes where mission kind nSel needs. Kind 1 opens the entry
	/// popup for nStage, capped at the frontier, so nStage 12 with frontier 8 opens 8. Kind 2 opens
	/// the roulette, 3 the shop's item tab, and any other kind the frontier stage.
	/// </summary>
	private void GoQuest( int nSel, int nStage )
	{
		Destroy(m_QuestPopup);

		if( nSel == 1 )
		{
			if( nStage > m_nNowStage )
			{
				m_nEnterStage = m_nNowStage;
			}
			else
			{
				m_nEnterStage = nStage;
			}
			ShowEnterPopup();
		}
		else if( nSel == 2 )
		{
			OnRoulette();
		}
		else if( nSel == 3 )
		{
			ShowItemShop(1, false);
		}
		else
		{
			m_nEnterStage = m_nNowStage;
			ShowEnterPopup();
		}
	}
	
	/// <summary>
	/// Go buttons pass the mission kind and stage value saved for that mission.
	/// </summary>
	private void OnGoQuest1()
	{
		int _nStage 					= MyInfo.Instance.SaveQuest1Value;

		GoQuest( MyInfo.Instance.SaveQuest1, _nStage );
	}
	
	/// <summary>
	/// On a first return from stage 2 this button ends the mission tutorial instead: it clears the
	/// overlay, blocks the screen and starts the deferred advance animation.
	/// </summary>
	private void OnGoQuest2()
	{
		if( MyInfo.Instance.m_IsNext )
		{
			if( !MyInfo.Instance.m_IsAlready )
			{
				if( m_nNowStage == 2 )
				{
					Destroy(m_QuestPopup);

					ShowTuto2(0);

					GameObject PopupObj = GameObject.Find("Popup");
					m_BlockPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Screen Block"));		
					m_BlockPopup.transform.parent = PopupObj.transform;
					m_BlockPopup.transform.localPosition = new Vector3( 0, 0, 0 );
					m_BlockPopup.transform.localScale = new Vector3( 1, 1, 1 );

					NextStage();
					UpdateLockMap();
					return;
				}
			}
		}

		int _nStage 					= MyInfo.Instance.SaveQuest2Value;

		GoQuest( MyInfo.Instance.SaveQuest2, _nStage );
    }
	
	private void OnGoQuest3()
	{
		int _nStage 					= MyInfo.Instance.SaveQuest3Value;

		GoQuest( MyInfo.Instance.SaveQuest3, _nStage );
    }

	/// <summary>
	/// Closing the popup on a first return from stage 3 starts the deferred advance once;
	/// IsCheckTutoCloseQuest stops later closes from repeating it.
	/// </summary>
	private void OnCloseQuest()
	{
		Destroy(m_QuestPopup);

		if( !IsCheckTutoCloseQuest )
		{
			if( MyInfo.Instance.m_IsNext )
			{
				if( !MyInfo.Instance.m_IsAlready )
				{
					if( m_nNowStage == 3 )
					{
						IsCheckTutoCloseQuest = true;
						GameObject PopupObj = GameObject.Find("Popup");
						m_BlockPopup = (GameObject)Instantiate(Resources.Load("Prefabs/Screen Block"));		
						m_BlockPopup.transform.parent = PopupObj.transform;
						m_BlockPopup.transform.localPosition = new Vector3( 0, 0, 0 );
						m_BlockPopup.transform.localScale = new Vector3( 1, 1, 1 );

						NextStage();
						UpdateLockMap();
					}
				}
			}
		}
	}
}
