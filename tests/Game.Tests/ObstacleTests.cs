/*
 * Starts levels through the Level and Play helpers and checks obstacles, boosters, the bonus turn
 * and the first-stage tutorial by reading the Map, GamePlay and MyInfo singletons. Most tests
 * first repaint the board with a pattern that has no match. Move then plants three yellows and
 * swaps one into line. Some tests swap the static UnityEngine.Random.m_Random for a fixed
 * generator and put it back. Play.cs turns off parallel test runs, so one test's static state
 * cannot leak into another running at the same time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Obstacles, boosters, the bonus turn and the first stage's tutorial, on levels started from the map.
public class ObstacleTests
{
	// no match and no move anywhere (Level.Paint's pattern), cells without a piece left out
	static void Paint()
	{
		// The value (col + 2*row) % 4 changes by 1 per column and by 2 per row, so no two
		// neighbours share a colour. Row 0 reads 0,1,2,3 and row 1 reads 2,3,0,1.
		foreach( Square s in Map.Instance.squares )
			if( s.item != null ) Level.Set( s.row, s.col, (ItemType)( ( s.col + 2 * s.row ) % 4 ) );
		Player.Frame();
	}

	// yellow at a, b and c, then a swaps with its neighbour n: a, b, c make a row of three
	static void Move( int[] a, int[] n, int[] b, int[] c )
	{
		// Repainting first means the only possible match is the planted one. For a=(5,2), n=(4,2),
		// b=(4,1), c=(4,3), the swap puts a's yellow at (4,2), making row 4, columns 1 to 3,
		// yellow.
		Paint();
		Level.Set( a[0], a[1], ItemType.yellow );
		Level.Set( b[0], b[1], ItemType.yellow );
		Level.Set( c[0], c[1], ItemType.yellow );
		Level.Tap( a[0], a[1] );
		Level.Tap( n[0], n[1] );
		Play.Run( "wait 4" );
	}

	/// <summary>
	/// FindAll returns a new list, so a saved result keeps the cells that matched at the time of
	/// the call.
	/// </summary>
	static List<Square> Of( SquareType type ) { return Map.Instance.squares.FindAll( s => s.type == type ); }

	[Fact]
	public void LevelsUseEverySquareTypeWithTheirBlockGoals()
	{
		Play.Start();
		HashSet<int> types = new HashSet<int>();
		foreach( int nStage in new[] { 4, 6, 8, 10, 12, 14, 19 } )
		{
			// The stage is passed as nStage - 1, so stage 4 loads the data at index 3.
			LevelData.LoadDataFromLocal( nStage - 1 );
			types.UnionWith( LevelData.m_nMap );
			if( nStage == 4 ) Assert.Equal( new object[] { 12, false }, new object[] { MyInfo.Instance.m_nMissionBlockCnt, MyInfo.Instance.m_IsBoxMission } );
			if( nStage == 8 ) Assert.Equal( new object[] { 8, true }, new object[] { MyInfo.Instance.m_nMissionBlockCnt, MyInfo.Instance.m_IsBoxMission } );
		}
		// Every SquareType value from 0 through block_stone2X2 must appear in at least one of the
		// listed stages' maps.
		for( int i = 0; i <= (int)SquareType.block_stone2X2; i++ )
			Assert.Contains( i, types );
	}

	[Fact]
	public void EmptyStartCellsFillAfterTheFirstMatch()
	{
		Level.Start( 12 );
		Assert.All( Of( SquareType.block_emptynormal ), s => Assert.Null( s.item ) );
		// The swap moves (5,2) up, completing row 4 from column 1 to column 3.
		Move( new[] { 5, 2 }, new[] { 4, 2 }, new[] { 4, 1 }, new[] { 4, 3 } );
		Assert.All( Of( SquareType.block_emptynormal ), s => Assert.NotNull( s.item ) );
		Assert.All( Of( SquareType.block_emptyblock ), s => Assert.NotNull( s.item ) );
	}

	[Fact]
	public void ChocolateSpreadsOnlyAfterAMoveThatBreaksNone()
	{
		Level.Start( 10 );
		Assert.Equal( 6, Of( SquareType.block_choco ).Count );

		// next to the chocolate at (1,0): it breaks and does not spread
		Move( new[] { 3, 1 }, new[] { 2, 1 }, new[] { 2, 0 }, new[] { 2, 2 } );
		// Breaking the chocolate turns its square into normal.
		Assert.Equal( SquareType.normal, Map.Instance.GetSquare( 1, 0 ).type );
		// This is a snapshot. Later type changes show in these same Square objects, but the list's
		// members stay fixed.
		List<Square> before = Of( SquareType.block_choco );
		Assert.Equal( 5, before.Count );

		// on the top row: one normal square next to it becomes chocolate, its piece gone
		Move( new[] { 7, 5 }, new[] { 8, 5 }, new[] { 8, 4 }, new[] { 8, 6 } );
		List<Square> after = Of( SquareType.block_choco );
		Assert.Equal( 6, after.Count );
		Square grown = after.Find( s => !before.Contains( s ) );
		Assert.Null( grown.item );
		// The new chocolate lies at Manhattan distance 1 from one of the earlier five.
		Assert.Contains( before, s => System.Math.Abs( s.row - grown.row ) + System.Math.Abs( s.col - grown.col ) == 1 );
	}

	[Fact]
	public void BossLosesALifeARemovalAttacksEachPeriodAndMustBeBeaten()
	{
		Level.Start( 19 );
		Assert.Equal( "Boss 8", Play.Label( "Label (Boss)" ) );

		// (2,3) and (2,4) are both next to the boss: one life for the removal
		Move( new[] { 3, 3 }, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 2, 4 } );
		Assert.Equal( "Boss 7", Play.Label( "Label (Boss)" ) );
		Assert.Empty( Of( SquareType.block_bossattack1 ) );

		// its period is 3 moves: a square with a piece is taken
		Move( new[] { 3, 3 }, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 2, 4 } );
		Move( new[] { 3, 3 }, new[] { 2, 3 }, new[] { 2, 2 }, new[] { 2, 4 } );
		Assert.Equal( 5, GamePlay.Instance.m_nBossLife );
		Square attacked = Assert.Single( Of( SquareType.block_bossattack1 ) );
		Assert.NotNull( attacked.item );

		Level.MeetGoals( 19, 3000 );
		GamePlay.Instance.CheckWin();
		// The level does not end while the boss stands, even with the other goals met.
		Assert.False( GamePlay.Instance.IsEnd );
		GamePlay.Instance.m_nBossLife = 1;
		GamePlay.Instance.BreakBoss();
		GamePlay.Instance.CheckWin();
		Assert.True( GamePlay.Instance.IsEnd );
	}

	// stage, button, E_ITEM_TYPE, the tapped cell (the colour change at (8,0) can make no match)
	[Theory]
	[InlineData( 6, 0, 0, 4, 4 )]
	[InlineData( 6, 1, 1, 8, 0 )]
	[InlineData( 6, 2, 2, -1, 0 )]
	[InlineData( 35, 1, 3, 4, 4 )]
	[InlineData( 45, 1, 4, 4, 4 )]
	[InlineData( 45, 2, 5, -1, 0 )]
	public void BoosterSpendsOneCountsTheQuestAndTakesEffect( int nStage, int nButton, int nType, int nRow, int nCol )
	{
		Level.Start( nStage );
		Paint();
		PlayerPrefs.SetInt( "SaveQuest1", 3 );
		PlayerPrefs.SetInt( "SaveQuest1Value", nType );
		string strButton = "Button (Item)-" + nButton;

		// none left: the button does nothing and a tap selects the piece
		Play.Run( "click " + strButton );
		Level.Tap( 8, 0 );
		Assert.Equal( -1, GamePlay.Instance.m_nSelItem );
		Assert.NotNull( GamePlay.Instance.selectedItem );
		Level.Tap( 8, 0 );

		// Two are given, so one use leaves the label at "1".
		MyInfo.Instance.UpdateItemCount( nType, 2 );
		Item[] before = Map.Instance.squares.ConvertAll( s => s.item ).ToArray();
		// ItemType.Special marks cells with no piece, so the arrays can be compared whole.
		ItemType[] types = System.Array.ConvertAll( before, i => i == null ? ItemType.Special : i.type );
		Play.Run( "click " + strButton );
		// A row of -1 means the booster acts without a target tap.
		if( nRow >= 0 ) Level.Tap( nRow, nCol );
		Assert.Equal( "1", Play.Label( "Label (ItemCnt)-" + nButton ) );
		Assert.Equal( 1, MyInfo.Instance.GetItemCnt( nType ) );
		Assert.Equal( 1, MyInfo.Instance.SaveQuest1NowCnt );
		Play.Run( "wait 4" );

		Item[] after = Map.Instance.squares.ConvertAll( s => s.item ).ToArray();
		// This indexes the snapshots in row-major order, so (4,4) is 4*maxCol+4.
		int nIdx = nRow * Map.maxCol + nCol;
		// Type 0 removes the tapped piece, and type 1 recolours the same Item. Type 2 changes the
		// board's colours, and type 3 clears the tapped row. Type 4 clears the 3x3 block around
		// (4,4), and type 5 queues one special.
		if( nType == 0 )
			Assert.True( before[nIdx].itemObject == null );
		else if( nType == 1 )
			Assert.True( after[nIdx] == before[nIdx] && after[nIdx].type != types[nIdx] );
		else if( nType == 2 )
			Assert.NotEqual( types, System.Array.ConvertAll( after, i => i == null ? ItemType.Special : i.type ) );
		else if( nType == 3 )
			for( int col = 0; col < Map.maxCol; col++ ) Assert.True( before[nRow * Map.maxCol + col].itemObject == null );
		else if( nType == 4 )
			for( int row = 3; row <= 5; row++ )
				for( int col = 3; col <= 5; col++ ) Assert.True( before[row * Map.maxCol + col].itemObject == null );
		else
			Assert.InRange( Assert.Single( GamePlay.Instance.m_nSpecialItems ), (int)ItemType.hbline, (int)ItemType.ocross );
		Assert.False( GamePlay.Instance.IsItemUse2 );
	}

	/// <summary>
	/// UnityEngine.Random.Range(int, int) calls Next(min, max), so this makes every integer pick
	/// the lowest value. The float Range uses NextDouble and is unchanged.
	/// </summary>
	class FirstRandom : System.Random
	{
		public override int Next( int minValue, int maxValue ) { return minValue; }
	}

	/// <summary>
	/// This makes every integer pick the highest allowed value, max - 1.
	/// </summary>
	class LastRandom : System.Random
	{
		public override int Next( int minValue, int maxValue ) { return maxValue - 1; }
	}

	[Fact]
	public void QueuedSpecialsAreEachPlacedOnce()
	{
		Level.Start( 45 );
		MyInfo.Instance.UpdateItemCount( 5, 2 );
		MyInfo.Instance.UpdateItemCount( 4, 1 );
		// two orange crosses queued, then an area blast refills nine cells
		System.Random random = UnityEngine.Random.m_Random;
		// With every pick at its highest, each queued special comes out as ocross.
		UnityEngine.Random.m_Random = new LastRandom();
		Play.Run( "click Button (Item)-2", "click Button (Item)-2" );
		UnityEngine.Random.m_Random = random;
		Assert.Equal( new[] { (int)ItemType.ocross, (int)ItemType.ocross }, GamePlay.Instance.m_nSpecialItems );
		Play.Run( "click Button (Item)-1" );
		Level.Tap( 4, 4 );
		Play.Run( "wait 4" );
		Assert.Empty( GamePlay.Instance.m_nSpecialItems );
		// After the area blast refills its nine cells, each queued cross is placed, giving exactly
		// two orange cross pieces.
		Assert.Equal( 2, Map.Instance.squares.FindAll( s => s.item != null && s.item.type == ItemType.orange && s.item.defaultImage.EndsWith( "-Cross" ) ).Count );
	}

	[Fact]
	public void BonusTurnFiresASkillAtTheStageCountWithoutSpendingItems()
	{
		Level.Start( 6 );
		Paint();
		GamePlay.Instance.m_nBonusCnt = 0;
		for( int i = 0; i < 29; i++ ) MyInfo.Instance.CheckMission( 1 );
		// This call leaves the bonus counter at 29.
		MyInfo.Instance.CheckMission( 100 );
		Assert.Equal( "Bonus 29/30", Play.Label( "Label (Bonus)" ) );

		// the 30th piece: skill 1, a BREAK, once the board is still
		System.Random random = UnityEngine.Random.m_Random;
		UnityEngine.Random.m_Random = new FirstRandom();
		MyInfo.Instance.CheckMission( 1 );
		UnityEngine.Random.m_Random = random;
		// The counter resets as soon as the 30th piece counts. The skill only starts one frame
		// later.
		Assert.Equal( 0, GamePlay.Instance.m_nBonusCnt );
		Assert.False( GamePlay.Instance.IsItemUse2 );
		Player.Frame();
		Assert.True( GamePlay.Instance.IsItemUse2 );
		Play.Run( "wait 4" );
		Assert.False( GamePlay.Instance.IsItemUse2 );
		// The skill fires without spending the booster stock, which stays at 0.
		Assert.Equal( 0, MyInfo.Instance.GetItemCnt( 0 ) );
	}

	[Fact]
	public void FirstStagePlaysItsTutorialOnce()
	{
		// Play.Start clears PlayerPrefs, so the tutorial has not been seen.
		Play.Start();
		// A fixed seed gives the same board on every run, which the scripted demo taps depend on.
		UnityEngine.Random.m_Random = new System.Random( 7 );
		Play.Run( "click Stage-1", "click Button (Play)", "wait 3" );
		// During the tutorial, the collider on the piece at (4,5) is switched off.
		Assert.False( Map.Instance.GetSquare( 4, 5 ).item.itemObject.GetComponent<BoxCollider>().enabled );

		// the demo move makes column 5 blue
		Level.Tap( 5, 5 );
		Level.Tap( 5, 6 );
		Play.Run( "wait 4" );
		Assert.Equal( 1, MyInfo.Instance.m_nTutoCnt );
		Assert.Equal( 0, MyInfo.Instance.SaveTuto1 );

		// the purple row with the line piece
		Level.Tap( 4, 6 );
		Level.Tap( 4, 5 );
		Play.Run( "wait 5" );
		Assert.Equal( 3, MyInfo.Instance.m_nTutoCnt );
		Assert.Equal( 1, MyInfo.Instance.SaveTuto1 );

		Application.LoadLevel( "Stage" );
		// The second visit skips the tutorial, so every piece's collider is enabled.
		Play.Run( "wait 1", "click Stage-1", "click Button (Play)", "wait 3" );
		Assert.All( Map.Instance.squares, s => Assert.True( s.item.itemObject.GetComponent<BoxCollider>().enabled ) );
	}
}
