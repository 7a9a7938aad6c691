/*
 * Drives the stage map scene through whole player journeys and checks the PlayerPrefs keys, labels
 * and scene objects that result. Each test first calls Start, which points PlayerPrefs at the temp
 * file Play also uses, wipes it, seeds an already checked-in day plus the test's own keys, and
 * boots the game. Clicks, keys and waits then go through Play.Run, which fails on any output
 * containing "error:". State is read back through GameObject.Find, so assertions depend on scene
 * object names. PlayerPrefs, MyInfo.Instance and the random generator are shared statics, which is
 * why the assembly turns off test parallelization.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage map's jobs through StageMain as the Stage scene builds it, and the rules they rest on.
public class StageMapTests
{
	// A roll of Random.Range that always answers the same number.
	class FixedRoll : System.Random
	{
		/// <summary>
		/// The number every Next(min, max) call hands back, whatever the bounds; the Spin rolls
		/// below pick a roulette slot with it.
		/// </summary>
		int m_nRoll;
		public FixedRoll( int nRoll ) { m_nRoll = nRoll; }
		public override int Next( int min, int max ) { return m_nRoll; }
	}

	// Starts the map on PlayerPrefs checked in today (no check-in popup), five hearts, and the given keys.
	static void Start( params string[] prefs )
	{
		// Same file that Play.Start uses; DeleteAll wipes whatever an earlier test wrote before
		// any key is set.
		PlayerPrefs.FilePath = Path.Combine( Path.GetTempPath(), "game-tests-prefs.txt" );
		PlayerPrefs.DeleteAll();
		DateTime today = DateTime.Today;
		// Today's date in both date pairs plus SaveCheckAttend=1 makes the boot treat the day as
		// already checked in. The test's own keys are set after these, so they override them, as
		// CheckInClosesAfterTheSeventhDay does with earlier dates.
		Set( "SaveHeartCnt=5", "SaveCheckAttend=1", "SaveAttendCount=1", "SaveYear=" + today.Year, "SaveMonth=" + today.Month,
			"SaveDay=" + today.Day, "SaveMonth2=" + today.Month, "SaveDay2=" + today.Day );
		Set( prefs );
		// The game boots only after every key is written, so its first frame already reads them.
		Assert.DoesNotContain( "error:", Commands.Start() );
	}

	// The map again after a level: a clear of the stage before SaveStage, played for the first time.
	static void BackFromClear()
	{
		// Together these two flags make the Stage scene treat the return as a first clear, which
		// starts the move to the newly opened stage.
		MyInfo.Instance.m_IsNext = true;
		MyInfo.Instance.m_IsAlready = false;
		Player.LoadScene( "Stage" );
		// One frame lets the reloaded scene run its start-up before the caller looks at objects.
		Player.Frame();
	}

	static void Set( params string[] prefs )
	{
		foreach( string kv in prefs )
		{
			// Each entry must be "key=value" with an integer value; int.Parse throws on anything
			// else, and an entry without '=' fails on p[1].
			string[] p = kv.Split( '=' );
			PlayerPrefs.SetInt( p[0], int.Parse( p[1] ) );
		}
	}

	static string TimeAgo( int nMinutes )
	{
		// Only hour, minute and second are stored, so a time before midnight reads back as a later
		// time of today; the heart test skips itself near midnight for this reason.
		DateTime t = DateTime.Now.AddMinutes( -nMinutes );
		// The keys are comma-joined so callers can append them to other keys and Split(',') the
		// whole string into Set entries.
		return "SaveTimeHour=" + t.Hour + ",SaveTimeMin=" + t.Minute + ",SaveTimeSec=" + t.Second;
	}

	static int Pref( string key ) { return PlayerPrefs.GetInt( key ); }
	static GameObject Obj( string name ) { return GameObject.Find( name ); }
	static string Label( string name ) { return Play.Label( name ); }
	/// <summary>
	/// Looked up afresh on each use, so it finds the StageMain of a reloaded scene.
	/// </summary>
	static StageMain Map { get { return Obj( "StageMain" ).GetComponent<StageMain>(); } }

	// What the Android side sends after a paid purchase.
	static void Android( string message )
	{
		// The message goes to StageMain with the argument "Success", then one frame lets the
		// resulting popups and rewards appear before any assert.
		Obj( "StageMain" ).SendMessage( message, "Success" );
		Player.Frame();
	}

	static void Call( string method, params object[] args )
	{
		// Reaches non-public StageMain methods by reflection. An unknown name makes GetMethod
		// return null and the Invoke throw, and the args must match the method's parameter types.
		typeof(StageMain).GetMethod( method, BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( Map, args );
		Player.Frame();
	}

	[Fact]
	public void NextStageAfterAClearMovesGroundAndNaviThenOpensTheNewStage()
	{
		// A ClearNum index is one below its stage number, so ClearNum4=3 is stage 5 with three
		// flowers, which the Level-5 mark below shows.
		Start( "SaveStage=6", "ClearNum3=2", "ClearNum4=3" );
		BackFromClear();

		// A screen block covers the map while the ground and navi move; it is gone once the
		// three-second wait ends.
		Assert.NotNull( Obj( "Screen Block(Clone)" ) );
		Assert.Equal( "OnGroundFin", Obj( "Ground (Green)" ).GetComponent<TweenPosition>().callWhenFinished );
		Assert.Equal( "LevelMarkShow", Obj( "Level-5/Stage-Level-3(Clone)" ).GetComponent<Animation>().m_strPlayed );
		Play.Run( "wait 3" );
		// The clear was of stage 5, so the navi heads for stage 6, the saved stage, and its popup
		// opens.
		Assert.Equal( "Stage-6", Obj( "Navi(Clone)" ).GetComponent<TweenTransform>().to.name );
		Assert.Null( Obj( "Screen Block(Clone)" ) );
		Assert.Equal( "6", Label( "Label (StageNum)" ) );
	}

	[Fact]
	public void StagePopupShowsAnOpenStageAndPlaySpendsAHeart()
	{
		// Stage 3 is the farthest open stage, so clicking Stage-5 opens no popup. Stage-2 takes
		// its two-star mark from ClearNum1=2 and the first item's count from ItemCnt0=4.
		Start( "SaveStage=3", "ClearNum1=2", "ItemCnt0=4" );

		Play.Run( "click Stage-5" );
		Assert.Null( Obj( "Stage(Clone)" ) );

		Play.Run( "click Stage-2" );
		Assert.Equal( "2", Label( "Label (StageNum)" ) );
		Assert.NotNull( Obj( "Stage(Clone)/Mission-2(Clone)" ) );
		Assert.NotNull( Obj( "Stage(Clone)/Mission-4(Clone)" ) );
		Assert.NotNull( Obj( "Sprite (Level-Star)/StagePop-Level-2(Clone)" ) );
		Assert.Equal( "4", Label( "Label (ItemQuanty-0)" ) );
		Assert.Equal( "锤子", Label( "Label (ItemName)" ) );
		Assert.Null( Obj( "ItemBox-Lock-0" ) );

		// Play spends one of the five hearts and loads Main; m_nStage is zero-based, so stage 2 is
		// 1.
		Play.Run( "click Button (Play)" );
		Assert.Equal( "Main", Player.SceneName );
		Assert.Equal( 4, Pref( "SaveHeartCnt" ) );
		Assert.Equal( 1, MyInfo.Instance.m_nStage );
	}

	[Fact]
	public void PlayWithoutHeartLeadsToTheShop()
	{
		// Zero hearts, saved just now, so no refill has happened yet and Play cannot start a
		// level.
		Start( ( "SaveStage=3,SaveHeartCnt=0," + TimeAgo( 0 ) ).Split( ',' ) );

		Play.Run( "click Stage-1", "click Button (Play)" );
		Assert.Equal( "Stage", Player.SceneName );
		// The shortage popup's button closes the stage popup and opens the shop on its package
		// tab.
		Play.Run( "click Button (NeedHeart)" );
		Assert.Null( Obj( "Stage(Clone)" ) );
		Assert.NotNull( Obj( "Tab-Package/Item List (Package)(Clone)" ) );
	}

	[Fact]
	public void HeartsRefillOneEveryTenMinutesUpToFiveAndPauseAddsNoMore()
	{
		// the refill reads the time of day only: just after midnight 25 minutes ago lies "tomorrow"
		if( DateTime.Now.TimeOfDay < TimeSpan.FromMinutes( 26 ) ) return;
		// Two hearts saved 25 minutes ago: two whole ten-minute steps make 4, which the map shows
		// at once.
		Start( ( "SaveHeartCnt=2," + TimeAgo( 25 ) ).Split( ',' ) );

		Assert.Equal( "4", Label( "Label (Heart)" ) );
		// Pausing and resuming must not add the elapsed time again, so the count stays 4 and the
		// timer reads 10:00.
		Play.Run( "pause", "pause" );
		Assert.Equal( "4", Label( "Label (Heart)" ) );
		Assert.Equal( "10:00", Label( "Label (ChargeTime)" ) );

		Play.Run( "wait 60" );
		Assert.StartsWith( "9:0", Label( "Label (ChargeTime)" ) );
		// 60 + 541 = 601 seconds passes the ten-minute mark, so the fifth heart arrives and the
		// timer switches to its full text.
		Play.Run( "wait 541" );
		Assert.Equal( "5", Label( "Label (Heart)" ) );
		Assert.Equal( "满", Label( "Label (ChargeTime)" ) );
	}

	[Fact]
	public void DailyCheckInGivesTheDaysRewardOncePerDay()
	{
		// Play.Start leaves no check-in keys, so day 1's reward of one egg is paid as the map
		// opens.
		Play.Start();

		Assert.Equal( "1", Label( "Label (EggCount)" ) );
		Assert.Equal( 1, Pref( "SaveChip" ) );
		Assert.Equal( 1f, Obj( "Day-1" ).GetComponent<UISlider>().value );
		// Checking in again on the same day shows the already-got message and pays nothing.
		Play.Run( "click Button (CloseDailyEvent)", "click DailyCheck" );
		Assert.NotNull( Obj( "Msg (AlreadyGot)" ) );
		Assert.Null( Obj( "Msg (WhenGet)-Egg" ) );
		Assert.Equal( 1, Pref( "SaveChip" ) );

		// Key E starts the next day, so the streak reaches 2 and day 2 pays 10, shown on both Rubs
		// labels.
		Play.Run( "click Button (CloseDailyEvent)", "key E" );
		Assert.Equal( 2, Pref( "SaveAttendCount" ) );
		Assert.Equal( "10", Label( "Label (RubsCount)" ) );
		Assert.Equal( "10", Label( "Label (Rubs)" ) );
	}

	[Fact]
	public void StreakRestartsAfterAGapAndGoesOnOverMonthAndYearEnds()
	{
		Start( "SaveAttendCount=4" );
		// Two days past the saved date skips a day, so the streak drops back to 1 and pays day 1's
		// egg.
		int nDay = DateTime.Today.Day + 2;
		DailyAttend.SetAttend( nDay, DateTime.Today.Month );
		Call( "ShowAttendPopup", nDay, DateTime.Today.Month );
		Assert.Equal( 1, Pref( "SaveAttendCount" ) );
		Assert.Equal( 1, Pref( "SaveChip" ) );

		// SaveCheckAttend is set again before each case, as Start sets it. January 31 to February
		// 1 is consecutive, so 3 becomes 4, and day 4 pays 20 seeds.
		Set( "SaveCheckAttend=1", "SaveMonth=1", "SaveMonth2=1", "SaveDay=31", "SaveDay2=31", "SaveAttendCount=3" );
		DailyAttend.SetAttend( 1, 2 );
		Call( "ShowAttendPopup", 1, 2 );
		Assert.Equal( 4, Pref( "SaveAttendCount" ) );
		Assert.Equal( 20, Pref( "SaveSeed" ) );

		// March 30 to April 1 skips March 31, so the streak restarts at 1.
		Set( "SaveCheckAttend=1", "SaveMonth=3", "SaveMonth2=3", "SaveDay=30", "SaveDay2=30" );
		DailyAttend.SetAttend( 1, 4 );
		Call( "ShowAttendPopup", 1, 4 );
		Assert.Equal( 1, Pref( "SaveAttendCount" ) );

		// December 31 of last year to January 1 crosses the year and still counts, taking 1 to 2.
		Set( "SaveCheckAttend=1", "SaveYear=" + ( DateTime.Today.Year - 1 ), "SaveMonth=12", "SaveMonth2=12", "SaveDay=31", "SaveDay2=31" );
		DailyAttend.SetAttend( 1, 1 );
		Call( "ShowAttendPopup", 1, 1 );
		Assert.Equal( 2, Pref( "SaveAttendCount" ) );

		// the last day of January, then the first of April
		Set( "SaveCheckAttend=1", "SaveMonth=1", "SaveMonth2=1", "SaveDay=31", "SaveDay2=31" );
		// The same day numbers as the February case, but two months on, so the streak must reset.
		DailyAttend.SetAttend( 1, 4 );
		Call( "ShowAttendPopup", 1, 4 );
		Assert.Equal( 1, Pref( "SaveAttendCount" ) );
	}

	[Fact]
	public void CheckInClosesAfterTheSeventhDay()
	{
		// a day missed after the sixth: the streak starts again and the check-in stays open
		DateTime before = DateTime.Today.AddDays( -2 );
		// Saved two days back, the day between breaks the streak: a count of 6 resets to 1 and the
		// check-in button stays.
		Start( "SaveAttendCount=6", "SaveYear=" + before.Year, "SaveMonth=" + before.Month, "SaveDay=" + before.Day,
			"SaveMonth2=" + before.Month, "SaveDay2=" + before.Day );
		Assert.Equal( 1, Pref( "SaveAttendCount" ) );
		Assert.Equal( 0, Pref( "SaveAttendEnd" ) );
		Assert.NotNull( Obj( "DailyCheck" ) );

		DateTime yesterday = DateTime.Today.AddDays( -1 );
		// Start runs again and wipes the first boot's keys; saved yesterday, the count goes from 6
		// to 7.
		Start( "SaveAttendCount=6", "SaveYear=" + yesterday.Year, "SaveMonth=" + yesterday.Month, "SaveDay=" + yesterday.Day,
			"SaveMonth2=" + yesterday.Month, "SaveDay2=" + yesterday.Day );

		// Day 7 pays one of item 2 and sets SaveAttendEnd, after which the map has no check-in
		// button.
		Assert.Equal( 7, Pref( "SaveAttendCount" ) );
		Assert.Equal( 1, Pref( "ItemCnt2" ) );
		Assert.Equal( 1, Pref( "SaveAttendEnd" ) );
		Assert.Null( Obj( "DailyCheck" ) );

		Set( "SaveQuest1NowCnt=4" );
		// With the streak ended, the new day opens no check-in popup, and the quest progress set
		// just above resets to 0.
		Play.Run( "click Button (CloseDailyEvent)", "key E" );
		Assert.Null( Obj( "Daily Event(Clone)" ) );
		Assert.Equal( 1, Pref( "SaveCheckAttend" ) );
		Assert.Equal( 0, Pref( "SaveQuest1NowCnt" ) );
	}

	[Fact]
	public void DailyQuestsCountProgressPayOnceAndGoToTheirPlace()
	{
		Start( "SaveQuest1=2", "SaveQuest1Cnt=1", "SaveQuest2=1", "SaveQuest2Cnt=1", "SaveQuest2Value=2",
			"SaveQuest3=4", "SaveQuest3Cnt=30", "SaveQuest3Value=1" );

		// Quest 3 asks for 30 of type 4 with value 1. The test expects the thirtieth call, passing
		// 5, not to finish it. The thirty-first call, passing 1, completes it and shows a counter
		// of one finished quest.
		for( int i = 0; i < 30; i++ ) MyInfo.Instance.UpdateQuest( 4, 0, 0, i < 29 ? 1 : 5 );
		Assert.Null( Obj( "MC Counter(Clone)" ) );
		MyInfo.Instance.UpdateQuest( 4, 0, 0, 1 );
		Assert.Equal( "1", Label( "MC Counter(Clone)" ) );

		Play.Run( "click Button (Quest)" );
		Assert.Equal( "消除 [ff0000]30[-] 个 [ff0000]猫头鹰[-]", Label( "Label (Mission)-2" ) );
		Assert.Equal( "30", Label( "Label (RewardQuanty)-2" ) );
		Assert.Equal( 1f, Obj( "Progress Bar-2" ).GetComponent<UISlider>().value );
		Assert.Null( Obj( "Button (Get)-0" ) );
		// The Get reward arrives through OnReward3, sent here directly. 30 seeds from zero makes
		// 30, and both the button and the counter go away.
		Play.Run( "click Button (Get)-2" );
		Obj( "StageMain" ).SendMessage( "OnReward3" );
		Assert.Equal( 30, Pref( "SaveSeed" ) );
		Assert.Null( Obj( "Button (Get)-2" ) );
		Assert.Null( Obj( "MC Counter(Clone)" ) );

		// GetDis on quest 2 leads to the stage 1 popup, and GetDis on quest 1 opens the roulette.
		Play.Run( "click Button (GetDis)-1" );
		Assert.Null( Obj( "Daily Mission(Clone)" ) );
		Assert.Equal( "1", Label( "Label (StageNum)" ) );
		Play.Run( "click Button (Close)", "click Button (Quest)", "click Button (GetDis)-0" );
		Assert.NotNull( Obj( "Roulette(Clone)" ) );
	}

	[Fact]
	public void NewDayRollsThreeDifferentQuestsWithinTheirRanges()
	{
		// Quest 1's progress and reward flag from the day before must both be zero after the new
		// day.
		Start( "SaveStage=15", "SaveQuest1NowCnt=5", "SaveQuest1RewardEnd=1" );

		Play.Run( "key E" );
		QuestMgr quests = MyInfo.Instance.GetQuestMgr();
		int[] nTypes = { Pref( "SaveQuest1" ), Pref( "SaveQuest2" ), Pref( "SaveQuest3" ) };
		Assert.Equal( 3, new System.Collections.Generic.HashSet<int>( nTypes ).Count );
		for( int i = 0; i < 3; i++ )
		{
			int nType = nTypes[i], nCnt = Pref( "SaveQuest" + ( i + 1 ) + "Cnt" ), nValue = Pref( "SaveQuest" + ( i + 1 ) + "Value" );
			Assert.InRange( nType, 1, 4 );
			// Counts fall in [min, max - 1], the range an int roll with an exclusive upper bound
			// gives. Only type 1 also rolls a value, here 7 to 19.
			Assert.InRange( nCnt, quests.m_strQuestCntMin[nType - 1], quests.m_strQuestCntMax[nType - 1] - 1 );
			if( nType == 1 ) Assert.InRange( nValue, 7, 19 );
			// Each quest's shown reward is its type's per-unit reward times the rolled count.
			Assert.Equal( ( quests.m_strQuestReward[nType - 1] * nCnt ).ToString(), DailyAttend.GetReward( i ) );
		}
		Assert.Equal( 0, Pref( "SaveQuest1NowCnt" ) + Pref( "SaveQuest1RewardEnd" ) );
	}

	// Spins once with the roll given and closes the result.
	static void Spin( int nRoll )
	{
		Play.Run( "click Button (Start)" );
		// The generator is swapped only around Stop, the click that takes the roll. The finally
		// block restores it even if that run fails, so later tests get the old generator.
		System.Random old = UnityEngine.Random.m_Random;
		UnityEngine.Random.m_Random = new FixedRoll( nRoll );
		try { Play.Run( "click Button (Stop)" ); }
		finally { UnityEngine.Random.m_Random = old; }
		// Three seconds let the wheel stop and the result popup appear.
		Play.Run( "wait 3" );
	}

	[Fact]
	public void RouletteSpendsAnEggAndPaysTheRolledSlot()
	{
		// Three eggs allow three spins, and quest 1 is type 2 with a count of 3, which those spins
		// fill.
		Start( "SaveChip=3", "SaveSeed=5", "SaveQuest1=2", "SaveQuest1Cnt=3" );

		Play.Run( "click Button (Roulette)" );
		Assert.Equal( "x3", Label( "Label (EggQuanty)" ) );
		// Roll 4300 lands on slot 05, which pays 100 seeds: 5 + 100 = 105. One egg is spent and
		// quest 1 moves to 1.
		Spin( 4300 );
		Assert.Equal( 2, Pref( "SaveChip" ) );
		Assert.NotNull( Obj( "Item-05-S" ) );
		Assert.Null( Obj( "Item-00-S" ) );
		Assert.Equal( "种子", Label( "Label (ItemName)" ) );
		Assert.Equal( "100", Label( "Label (ItemQ)" ) );
		Assert.Equal( 105, Pref( "SaveSeed" ) );
		Assert.Equal( 1, Pref( "SaveQuest1NowCnt" ) );

		Play.Run( "click Button (Ok)" );
		// Roll 6500 lands on the slot that pays nothing, so no quantity label is shown.
		Spin( 6500 );
		Assert.Equal( "谢谢参与", Label( "Label (ItemName)" ) );
		Assert.Null( Obj( "Label (ItemQ)" ) );

		Play.Run( "click Button (Ok)" );
		// Roll 8345 pays one each of items 0 to 5, and this third spin brings quest 1 to 3.
		Spin( 8345 );
		for( int i = 0; i < 6; i++ ) Assert.Equal( 1, Pref( "ItemCnt" + i ) );
		Assert.Equal( 3, Pref( "SaveQuest1NowCnt" ) );

		// With no eggs left, Start opens the shortage popup instead of spinning, and its button
		// leads to the package shop.
		Play.Run( "click Button (Ok)", "click Button (Start)" );
		Assert.Equal( 0, Pref( "SaveChip" ) );
		Play.Run( "click Button (NeedHeart)" );
		Assert.Null( Obj( "Roulette(Clone)" ) );
		Assert.NotNull( Obj( "Tab-Package/Item List (Package)(Clone)" ) );
	}

	[Fact]
	public void SettingsStoreTheTogglesAndMuteTheSources()
	{
		Start();

		Play.Run( "click Button (Option)" );
		Assert.True( Obj( "Toggle (BgmOn)" ).GetComponent<UIToggle>().value );
		// The off toggles store 1 in BGSound and EffSound, mute the BGM source and set NGUI's
		// sound volume to zero.
		Play.Run( "click Toggle (BgmOff)", "click Toggle (FxSound-Off)" );
		Assert.Equal( 1, Pref( "BGSound" ) );
		Assert.Equal( 1, Pref( "EffSound" ) );
		Assert.True( Obj( "BGM" ).GetComponent<AudioSource>().mute );
		Assert.Equal( 0f, NGUITools.soundVolume );
		// Playing a level shows that Main's effect source is muted too; reloading Stage then shows
		// the stored choice on the toggles.
		Play.Run( "click Button (CloseSetting)", "click Stage-1", "click Button (Play)", "wait 1" );
		Assert.True( Obj( "SoundEffect" ).GetComponent<AudioSource>().mute );
		Player.LoadScene( "Stage" );
		Player.Frame();

		Play.Run( "click Button (Option)" );
		Assert.True( Obj( "Toggle (BgmOff)" ).GetComponent<UIToggle>().value );
		Play.Run( "click Toggle (BgmOn)", "click Toggle (FxSound-On)" );
		Assert.False( Obj( "BGM" ).GetComponent<AudioSource>().mute );
		Assert.Equal( 1f, NGUITools.soundVolume );
	}

	[Fact]
	public void ShopTabsSwitchTheirLists()
	{
		Start();

		Play.Run( "click Button (ItemShop)" );
		Assert.True( Obj( "Sprite (Tab-Select)-0" ).GetComponent<UISprite>().enabled );
		// Tab 0 (packages) opens first. Tab 1 replaces its list with the item list, and tab 2
		// replaces that with the seed exchange.
		Assert.Equal( "x300", Label( "Label (Package)1-1" ) );
		Assert.Equal( "15", Label( "Label (Price)-Discount-1" ) );

		Play.Run( "click Tab-1" );
		Assert.Null( Obj( "Item List (Package)(Clone)" ) );
		Assert.Equal( "金蛋", Label( "Label (Title)-7" ) );
		Assert.Equal( "10", Label( "Label (Price)-4" ) );
		Play.Run( "click Sprite (ItemIcon)-4" );
		Assert.Equal( "范围炸弹", Label( "Label (ItemName)" ) );

		Play.Run( "click Tab-2" );
		Assert.Null( Obj( "Item List (Item)(Clone)" ) );
		Assert.Equal( "350", Label( "Label (RubPrice)-3" ) );
		Assert.False( Obj( "Sprite (Tab-Select)-0" ).GetComponent<UISprite>().enabled );

		Play.Run( "click Button (CloseItemShop)" );
		Assert.Null( Obj( "ItemShop(Clone)" ) );
	}

	[Fact]
	public void PurchasesAnswerUnpaidAndSuccessMessagesGrantAndReport()
	{
		// The event count is taken first so the test can show that nothing is logged until a
		// success message arrives.
		Start( "SaveSeed=10" );
		int nEvents = TalkingDataGA.m_Events.Count;

		// Paid buys answer with the fail popup and grant nothing until the platform's success
		// message comes.
		Play.Run( "click Button (ItemShop)", "click PackageList-1" );
		Assert.NotNull( Obj( "Purchase Fail(Clone)" ) );
		Play.Run( "click Button (Purchase)", "click Tab-1", "click Sprite (Buy)-2" );
		Assert.NotNull( Obj( "Purchase Fail(Clone)" ) );
		Assert.Equal( 0, Pref( "ItemCnt2" ) );
		Assert.Equal( 10, Pref( "SaveSeed" ) );
		Assert.Equal( nEvents, TalkingDataGA.m_Events.Count );
		Play.Run( "click Button (Purchase)" );
		Assert.Null( Obj( "Purchase Fail(Clone)" ) );

		// The success grants the item chosen last, Sprite (Buy)-2, as one of ItemCnt2, and logs it
		// as item3 at price 5.
		Android( "SuccessBuyItem" );
		Assert.Equal( 1, Pref( "ItemCnt2" ) );
		Assert.NotNull( Obj( "Purchase Ok(Clone)" ) );
		Assert.Contains( "OnPurchase item3 1 5", TalkingDataGA.m_Events );

		Android( "SuccessBuyPackItem2" );
		// Pack 2 adds 300 seeds (10 + 300 = 310) and raises hearts to 10; pack 4 then adds 500
		// more, making 810, plus three of item 5.
		Assert.Equal( 310, Pref( "SaveSeed" ) );
		Assert.Equal( "10", Label( "Label (Heart)" ) );
		Assert.Contains( "OnPurchase pack2 1 15", TalkingDataGA.m_Events );

		Android( "SuccessBuyPackItem4" );
		Assert.Equal( 3, Pref( "ItemCnt5" ) );
		Assert.Equal( 810, Pref( "SaveSeed" ) );
		Android( "BuyChip" );
		Assert.Equal( 1, Pref( "SaveChip" ) );
		Assert.Contains( "OnPurchase chip 1 2", TalkingDataGA.m_Events );
		Assert.Contains( "OnChargeSuccess", TalkingDataGA.m_Events );
	}

	[Fact]
	public void ExchangeForSeedsStepsCountAndPriceAndChecksTheSeeds()
	{
		// With 600 seeds, three of row 3 at 350 each cost 1050, which is too much, so the buy
		// opens the seeds-needed popup and spends nothing.
		Start( "SaveSeed=600" );

		Play.Run( "click Button (Rubs)", "click Sprite (CountUp)-3", "click Sprite (CountUp)-3" );
		Assert.Equal( "3", Label( "Label (Items)-3" ) );
		Assert.Equal( "1050", Label( "Label (RubPrice)-3" ) );
		Play.Run( "click Sprite (RubsBuy)-3" );
		Assert.NotNull( Obj( "Need (Rubs)(Clone)" ) );
		Assert.Equal( 600, Pref( "SaveSeed" ) );
		// One up and one down leave a count of one, at which the down button is disabled; buying
		// it leaves 600 - 350 = 250.
		Play.Run( "click Button (NeedHeart)", "click Tab-2", "click Sprite (CountUp)-3", "click Sprite (CountDown)-3" );
		Assert.Equal( "350", Label( "Label (RubPrice)-3" ) );
		Assert.False( Obj( "Sprite (CountDown)-3" ).GetComponent<BoxCollider>().enabled );
		Play.Run( "click Sprite (RubsBuy)-3" );
		Assert.NotNull( Obj( "Purchase Ok(Clone)" ) );
		Assert.Equal( 1, Pref( "ItemCnt4" ) );
		Assert.Equal( "250", Label( "Label (Rubs)" ) );

		// Eight ups take row 0 from 1 to 9; at 250 each that is 2250, where count-up is disabled
		// and greyed.
		for( int i = 0; i < 8; i++ ) Play.Run( "click Sprite (CountUp)-0" );
		Assert.Equal( "2250", Label( "Label (RubPrice)-0" ) );
		Assert.False( Obj( "Sprite (CountUp)-0" ).GetComponent<BoxCollider>().enabled );
		Assert.Equal( "Buy-Disable", Obj( "Sprite (CountUp)-0" ).GetComponent<UISprite>().spriteName );
	}

	[Fact]
	public void EnoughFlowersUnlockStage21AtOnce()
	{
		string[] prefs = new string[21];
		// Stages 1 to 20 are cleared with three flowers each, 60 in all, and stage 20 is the
		// farthest.
		for( int i = 0; i < 20; i++ ) prefs[i] = "ClearNum" + i + "=3";
		prefs[20] = "SaveStage=20";
		Start( prefs );

		// Key A moves past 20 to the lock stored as 1001; unlocking with flowers then opens 21 and
		// marks lock 1 as done.
		Play.Run( "key A", "wait 2" );
		Assert.Equal( 1001, Pref( "SaveStage" ) );
		Play.Run( "click Button (Unlock Flower)", "wait 2" );
		Assert.Equal( 21, Pref( "SaveStage" ) );
		Assert.Equal( 1, Pref( "SaveUnLock1" ) );
		Assert.Null( Obj( "Image (Lock)-1001" ) );
		Play.Run( "click Stage-21" );
		Assert.Equal( "21", Label( "Label (StageNum)" ) );
	}

	[Fact]
	public void TooFewFlowersOpenTheMoneyAndFlowerPopups()
	{
		// Saved at lock 1002 with only three flowers, neither payment nor flowers open it, so
		// SaveStage and SaveUnLock2 stay as they were.
		Start( "SaveStage=1002", "SaveUnLock1=1", "ClearNum0=3" );

		Play.Run( "click Stage-1002", "click Button (Unlock)" );
		Assert.NotNull( Obj( "Purchase Fail(Clone)" ) );
		Play.Run( "click Button (Purchase)", "click Stage-1002", "click Button (Unlock Flower)" );
		Assert.NotNull( Obj( "Unlock Stage (NeedFlowers)(Clone)" ) );
		Play.Run( "click Button (NotEnoughEgg)" );
		Assert.Equal( 1002, Pref( "SaveStage" ) );
		Assert.Equal( 0, Pref( "SaveUnLock2" ) );
	}

	[Fact]
	public void TutorialsOfStages2And3LeadThroughTheQuests()
	{
		// Three quests of different types give the stage 2 and stage 3 tutorials something to
		// point at.
		Start( "SaveStage=2", "SaveQuest1=2", "SaveQuest1Cnt=1", "SaveQuest2=1", "SaveQuest2Cnt=1", "SaveQuest2Value=2", "SaveQuest3=3", "SaveQuest3Cnt=1" );
		BackFromClear();

		Assert.NotNull( Obj( "Tutorial (Mission2)-1(Clone)" ) );
		// The touch circle moves the tutorial from step 2 to step 3. One second later it grants
		// one egg and plays the egg count's scale tween.
		Play.Run( "click Button (Quest)", "click Fx-Circle (Touch)" );
		Assert.Null( Obj( "Tutorial (Mission2)-2(Clone)" ) );
		Assert.NotNull( Obj( "Tutorial (Mission2)-3(Clone)" ) );
		Assert.Equal( 0, Pref( "SaveChip" ) );
		Play.Run( "wait 1" );
		Assert.Equal( 1, Pref( "SaveChip" ) );
		Assert.Equal( "x1", Label( "Label (EggQuanty)" ) );
		Assert.True( Obj( "Label (EggQuanty)" ).GetComponent<TweenScale>().enabled );

		// GetDis on the tutorial quest ends the tutorial and opens the stage 2 popup.
		Play.Run( "click Button (GetDis)-1", "wait 3" );
		Assert.Null( Obj( "Tutorial (Mission2)-3(Clone)" ) );
		Assert.Equal( "2", Label( "Label (StageNum)" ) );

		Set( "SaveStage=3" );
		BackFromClear();
		// Back at stage 3, tutorial step 5 ends when the quest list closes, and the stage 3 popup
		// shows.
		Assert.NotNull( Obj( "Tutorial (Mission3)-5(Clone)" ) );
		Play.Run( "click Button (Quest)", "click Button (CloseMission)", "wait 3" );
		Assert.Null( Obj( "Tutorial (Mission3)-5(Clone)" ) );
		Assert.Equal( "3", Label( "Label (StageNum)" ) );
	}

	[Fact]
	public void BackKeyQuitsAndDeveloperKeysDoTheirBlocks()
	{
		Start( "SaveStage=7", "SaveSeed=100", "SaveAttendCount=3" );

		// Developer keys: F gives stage 60 three flowers; C zeroes seeds and ClearNum59 and grants
		// one of item 5; D resets the streak; B sets SaveStage to 1; A moves it on by one stage.
		Play.Run( "key F" );
		Assert.Equal( 3, Pref( "ClearNum59" ) );
		Play.Run( "key C" );
		Assert.Equal( 0, Pref( "SaveSeed" ) );
		Assert.Equal( 1, Pref( "ItemCnt5" ) );
		Assert.Equal( 0, Pref( "ClearNum59" ) );
		Play.Run( "key D" );
		Assert.Equal( 0, Pref( "SaveAttendCount" ) );
		Play.Run( "key B" );
		Assert.Equal( 1, Pref( "SaveStage" ) );
		Play.Run( "key A", "wait 3" );
		Assert.Equal( 2, Pref( "SaveStage" ) );
		Assert.Equal( "2", Label( "Label (StageNum)" ) );

		// Escape, the back key, makes the player quit.
		Play.Run( "key Escape" );
		Assert.True( Player.IsQuit );
	}
}
