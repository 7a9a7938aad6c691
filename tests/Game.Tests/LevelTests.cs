/*
 * Drives whole stages through their scenes as a player would and checks what the player then sees
 * and what is saved. Level is the shared helper. Start opens a stage from the map with the first
 * tutorial marked seen and a fixed seed. Paint fills the board with a pattern that has no move.
 * Set and Tap place pieces and touch squares. MeetGoals counts every mission and the score a stage
 * asks for. LevelTests uses them to check loading, swaps that go back, reshuffles, hints, losing,
 * winning and what a win keeps.
 */
using UnityEngine;
using Xunit;

// Starts a stage from the map as a player does (the first stage's tutorial seen) and drives its board.
public static class Level
{
	public static void Start( int nStage )
	{
		Play.Start();
		PlayerPrefs.SetInt( "SaveTuto1", 1 );
		PlayerPrefs.SetInt( "SaveStage", nStage );
		// A fixed seed makes the pieces the level deals repeat on every run, so the exact counts
		// and labels the tests assert stay the same.
		UnityEngine.Random.m_Random = new System.Random( 7 );
		// The final wait gives the level scene four simulated seconds to load and settle before a
		// test touches the board.
		Play.Run( "click Stage-" + nStage, "click Button (Play)", "wait 4" );
	}

	public static void Set( int nRow, int nCol, ItemType type )
	{
		Square square = Map.Instance.GetSquare( nRow, nCol );
		Item item = new Item( type );
		item.SetPosition( new Vector3( square.PositionX, square.PositionY, 0 ) );
		item.Replace( square.item );
	}

	// colour (col + 2 * row) % 4: no match and no move anywhere
	public static void Paint()
	{
		// Row 0 reads 0 1 2 3 0 …, and row 1 starts at 2 (2 3 0 1 …). Neighbours in a row differ
		// by 1 and in a column by 2, modulo 4, so no three in a line match and no single swap
		// makes three.
		for( int row = 0; row < Map.maxRow; row++ )
			for( int col = 0; col < Map.maxCol; col++ )
				Set( row, col, (ItemType)( ( col + 2 * row ) % 4 ) );
		// One Player.Frame runs the queued later actions and the end-of-frame destroys, so the
		// replaced pieces are gone before a test reads the board.
		Player.Frame();
	}

	public static void Tap( int nRow, int nCol )
	{
		// Square (row, col) lies at MAP_START_X + 70·col, MAP_START_Y + 70·row; for example, (6,1)
		// lies at MAP_START_X + 70, MAP_START_Y + 420. Player.Tap then clicks the object nearest
		// that point that has a collider.
		Play.Run( "tap " + ( Map.MAP_START_X + 70 * nCol ) + " " + ( Map.MAP_START_Y + 70 * nRow ) );
	}

	public static void MeetGoals( int nStage, int nScore )
	{
		// Stages are numbered from 1 and m_stagedata from 0. Each of the three missions is counted
		// as many times as the stage asks, and the score goes to both MissionManager and GamePlay.
		StageData.Stage stage = StageData.m_stagedata[nStage - 1];
		for( int i = 0; i < stage.nMission1Cnt; i++ ) MyInfo.Instance.CheckMission( stage.nMission1Type );
		for( int i = 0; i < stage.nMission2Cnt; i++ ) MyInfo.Instance.CheckMission( stage.nMission2Type );
		for( int i = 0; i < stage.nMission3Cnt; i++ ) MyInfo.Instance.CheckMission( stage.nMission3Type );
		MissionManager.Instance.AddScore( nScore, MissionType.Score );
		GamePlay.Instance.AddScore( nScore );
	}
}

public class LevelTests
{
	[Fact]
	public void PlayOnTheMapLoadsTheLevelWithItsBoardAndHud()
	{
		Play.Start();
		Play.Run( "click Stage-1", "click Button (Play)", "wait 2" );
		Assert.Equal( "Main", Player.SceneName );
		Assert.Equal( "12", Play.Label( "Label (Move)" ) );
		Assert.Equal( "0/1000", Play.Label( "Label (Score)" ) );
		Assert.Equal( "Mission-1 0/10", Play.Label( "Label (Mission)-1" ) );
		Assert.Equal( 72, Map.Instance.squares.Count );
		foreach( Square square in Map.Instance.squares )
			Assert.Equal( new Vector3( square.PositionX, square.PositionY, 0 ), square.item.itemObject.transform.localPosition );
		Assert.Contains( "Item", Play.Run( "show Panel" ) );
	}

	[Fact]
	public void SwapWithoutMatchGoesBackAndSpendsNoMove()
	{
		Level.Start( 1 );
		Level.Paint();
		Item item1 = Map.Instance.GetSquare( 0, 0 ).item;
		Item item2 = Map.Instance.GetSquare( 0, 1 ).item;
		// After Paint, (0,0) and (0,1) hold colours 0 and 1, and the pattern has no move, so this
		// swap makes no run and the pieces must go back.
		Level.Tap( 0, 0 );
		Level.Tap( 0, 1 );
		Play.Run( "wait 1" );
		Assert.Same( item1, Map.Instance.GetSquare( 0, 0 ).item );
		Assert.Same( item2, Map.Instance.GetSquare( 0, 1 ).item );
		Assert.Equal( new Vector3( Map.MAP_START_X, Map.MAP_START_Y, 0 ), item1.itemObject.transform.localPosition );
		// A target row of -1 and an unchanged Move label show that the swap was undone and no move
		// was spent.
		Assert.Equal( -1, Map.Instance.m_nTargetRow );
		Assert.Equal( "12", Play.Label( "Label (Move)" ) );
	}

	[Fact]
	public void BoardWithoutMoveIsReshuffled()
	{
		Level.Start( 1 );
		Level.Paint();
		// Paint leaves no move, so after ten idle seconds the board must have been reshuffled into
		// one that offers a three-piece move again.
		Assert.Empty( Map.Instance.FindNextMove() );
		Play.Run( "wait 10" );
		Assert.Equal( 3, Map.Instance.FindNextMove().Count );
		Assert.All( Map.Instance.squares, s => Assert.NotNull( s.item ) );
	}

	[Fact]
	public void IdleAfterAMoveHintsLivePieces()
	{
		Level.Start( 1 );
		Level.Paint();
		// Column 0 after Paint has row 5 = (0 + 10) % 4 = 2, row 6 = 0 and row 7 = 2. With (8,0)
		// set to purple, swapping (5,0) and (6,0) brings a 2 to row 6, giving a run of purple at
		// rows 6 to 8.
		Level.Set( 8, 0, ItemType.purple );
		Assert.Equal( 3, Map.Instance.FindNextMove().Count );
		Level.Tap( 5, 0 );
		Level.Tap( 6, 0 );
		Play.Run( "wait 7" );
		// Counts the "(hint)" marks in the Panel listing: three pieces are hinted after seven idle
		// seconds.
		Assert.Equal( 3, Play.Run( "show Panel" ).Split( "(hint)" ).Length - 1 );
	}

	[Fact]
	public void LastMoveWithoutGoalsLosesAndTheMapOffersTheStageAgain()
	{
		Level.Start( 1 );
		Level.Paint();
		// one purple move: (5,0) and (6,0) make rows 6..8 of column 0 purple
		Level.Set( 8, 0, ItemType.purple );
		// Only one move is left, so this purple move spends it. The score rises, but stage 1's
		// goals are not met, and the stage is lost.
		GamePlay.Instance.m_nMoveCnt = 1;
		Level.Tap( 5, 0 );
		Level.Tap( 6, 0 );
		Play.Run( "wait 4" );
		Assert.Equal( "0", Play.Label( "Label (Move)" ) );
		Assert.NotEqual( "0/1000", Play.Label( "Label (Score)" ) );
		Assert.NotNull( GameObject.Find( "Popup (Lost)" ) );
		Assert.True( MyInfo.Instance.m_IsFailRestart );
		Assert.False( MyInfo.Instance.m_IsNext );

		// OK on the lost popup returns to the map scene, which offers stage 1 again with no grade
		// saved for it.
		Play.Run( "click Button (Lost OK)", "wait 1" );
		Assert.Equal( "Stage", Player.SceneName );
		Assert.Equal( "1", Play.Label( "Label (StageNum)" ) );
		Assert.Equal( 1, MyInfo.Instance.SaveStage );
		Assert.Equal( 0, MyInfo.Instance.GetClearCnt( 0 ) );
	}

	[Fact]
	public void WinSavesStarsOpensTheNextStageAndCountsTheQuest()
	{
		Level.Start( 1 );
		// The quest 1 keys are set before the win so the assertion below can see the win counted
		// toward that quest.
		PlayerPrefs.SetInt( "SaveQuest1", 1 );
		PlayerPrefs.SetInt( "SaveQuest1Value", 1 );
		Level.MeetGoals( 1, 2000 );
		GamePlay.Instance.CheckWin();
		Play.Run( "wait 1" );
		Assert.True( GamePlay.Instance.IsEnd );
		// On stage 1, 2000 points give grade 2. It is kept as the clear count of index 0, and
		// SaveStage moves on to 2.
		Assert.Equal( "2", Play.Label( "Label (Star)" ) );
		Assert.Equal( 2, MyInfo.Instance.GetClearCnt( 0 ) );
		Assert.Equal( 2, MyInfo.Instance.SaveStage );
		Assert.Equal( 1, MyInfo.Instance.SaveQuest1NowCnt );

		// After OK and five seconds, the map scene is back, and clicking stage 2 opens it.
		Play.Run( "click Button (Win OK)", "wait 5", "click Stage-2" );
		Assert.Equal( "Stage", Player.SceneName );
		Assert.Equal( "2", Play.Label( "Label (StageNum)" ) );
	}

	// stage, SaveStage and saved grade before, score; SaveStage and grade after
	[Theory]
	[InlineData( 1, 2, 3, 1000, 2, 3 )]
	[InlineData( 20, 20, 0, 2900, 1001, 1 )]
	[InlineData( 40, 40, 0, 4900, 1002, 1 )]
	public void WinKeepsTheBetterGradeAndAdvancesOnlyAFirstClear( int nStage, int nSave, int nOld, int nScore, int nSaveAfter, int nGrade )
	{
		Level.Start( nStage );
		PlayerPrefs.SetInt( "SaveStage", nSave );
		// A stage below the saved one is a replay. In the first row, stage 1 is replayed with
		// SaveStage 2 and a saved grade 3, so SaveStage stays 2 and grade 3 is kept.
		MyInfo.Instance.m_IsAlready = nStage != nSave;
		MyInfo.Instance.UpdateClearNum( nStage - 1, nOld );
		Level.MeetGoals( nStage, nScore );
		GamePlay.Instance.CheckWin();
		Assert.Equal( nSaveAfter, MyInfo.Instance.SaveStage );
		Assert.Equal( nGrade, MyInfo.Instance.GetClearCnt( nStage - 1 ) );
		Assert.True( MyInfo.Instance.m_IsNext );
	}

	[Fact]
	public void WinNeedsTheScoreAndEveryGoal()
	{
		// On stage 3, 1100 points with every goal met is not yet a win. After the goals are reset,
		// 100 more points without them is not a win either. Meeting the goals again brings the win
		// popup.
		Level.Start( 3 );
		Level.MeetGoals( 3, 1100 );
		GamePlay.Instance.CheckWin();
		Assert.False( GamePlay.Instance.IsEnd );
		Assert.Null( GameObject.Find( "Popup (Win)" ) );

		MyInfo.Instance.InitMissionCnt();
		MissionManager.Instance.AddScore( 100, MissionType.Score );
		GamePlay.Instance.CheckWin();
		Assert.False( GamePlay.Instance.IsEnd );

		Level.MeetGoals( 3, 0 );
		GamePlay.Instance.CheckWin();
		Assert.NotNull( GameObject.Find( "Popup (Win)" ) );
	}
}
