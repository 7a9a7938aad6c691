/*
 * Checks the board's rules both alone and on a started stage. The rules are which moves each
 * square type allows with and without a piece, what one combine of three pieces counts and does to
 * the blocks around it, and how a match is removed, scored and refilled. The board tests begin
 * with Level.Start, which uses a fixed random seed, and Level.Paint, which lays a board with no
 * match. Only the pieces a test sets can then match. The square test starts instead from
 * Player.Reset and a bare Panel object.
 */
using UnityEngine;
using Xunit;

public class BoardTests
{
	// CanMoveItemOut, CanMoveItemOut2, CanMoveItemIn, CanMoveItemThrough, CanDropItemOut: without a piece, with one
	[Theory]
	[InlineData( SquareType.empty, "00000", "00000" )]
	[InlineData( SquareType.normal, "01110", "11010" )]
	[InlineData( SquareType.plate, "01110", "11010" )]
	[InlineData( SquareType.block_emptynormal, "01110", "11010" )]
	[InlineData( SquareType.block_emptyblock, "01110", "11010" )]
	[InlineData( SquareType.block_glass, "00101", "10001" )]
	[InlineData( SquareType.block_glass2, "00101", "10001" )]
	[InlineData( SquareType.block_bossattack1, "00101", "10001" )]
	[InlineData( SquareType.block_stone, "00001", "00001" )]
	[InlineData( SquareType.block_stone2, "00001", "00001" )]
	[InlineData( SquareType.block_stoneX2, "00001", "00001" )]
	[InlineData( SquareType.block_stone2X2, "00001", "00001" )]
	[InlineData( SquareType.block_boss, "00001", "00001" )]
	[InlineData( SquareType.block_choco, "00001", "00001" )]
	public void SquarePredicatesFollowTheTypeTable( SquareType type, string strEmpty, string strHeld )
	{
		// Player.Reset clears the objects, coroutines, queues and clock that an earlier test left,
		// so this test starts with only the Panel made below.
		Player.Reset();
		new GameObject( "Panel" );
		Square square = new Square( 0, 0, type );
		// Each string reads the five predicates in the order of the comment above: for
		// block_glass, "00101" means an empty square lets a piece pass through and drop out, and
		// "10001" means a held piece can also move out, but nothing can move in.
		Assert.Equal( strEmpty, Flags( square ) );
		square.item = new Item( ItemType.blue );
		Assert.Equal( strHeld, Flags( square ) );
	}

	static string Flags( Square s )
	{
		// Packs the five answers into one string of 0 and 1, so one InlineData row gives a whole
		// line of the type table.
		bool[] flags = { s.CanMoveItemOut(), s.CanMoveItemOut2(), s.CanMoveItemIn(), s.CanMoveItemThrough(), s.CanDropItemOut() };
		return string.Concat( System.Array.ConvertAll( flags, f => f ? "1" : "0" ) );
	}

	[Fact]
	public void CombineDestroyCountsItsPiecesAndDamagesTheBlocksOnce()
	{
		Level.Start( 1 );
		Level.Paint();
		Level.Set( 4, 4, ItemType.hbline );
		Map map = Map.Instance;
		map.GetSquare( 4, 2 ).type = SquareType.block_glass2;
		map.GetSquare( 4, 3 ).type = SquareType.plate;
		map.GetSquare( 5, 3 ).type = SquareType.block_stone2;
		map.GetSquare( 3, 3 ).type = SquareType.block_stone;
		map.GetSquare( 4, 1 ).type = SquareType.block_choco;
		MyInfo.Instance.InitMissionCnt();
		// One block mission is left, so the 0 asserted below shows that the block damage counted
		// against it.
		MyInfo.Instance.m_nMissionBlockCnt = 1;
		// Zeroed so that the 3 asserted below comes from this combine alone.
		map.m_nCheckCross = 0;

		Combine combine = new Combine();
		combine.AddItems( new System.Collections.Generic.List<Item> { map.GetSquare( 4, 2 ).item, map.GetSquare( 4, 3 ).item, map.GetSquare( 4, 4 ).item } );
		// Destroy runs twice on the same combine. Every count and block state asserted below is
		// that of one destroy, so the second call must change nothing.
		combine.Destroy();
		combine.Destroy();

		// (4,2) purple, (4,3) red, (4,4) a blue h-line
		Assert.Equal( new[] { 0, 0, 1, 1, 0 }, new[] { MyInfo.Instance.GetCheckMission( 1 ), MyInfo.Instance.GetCheckMission( 2 ),
			MyInfo.Instance.GetCheckMission( 3 ), MyInfo.Instance.GetCheckMission( 4 ), MyInfo.Instance.GetCheckMission( 5 ) } );
		Assert.Equal( 1, MyInfo.Instance.GetCheckMission( 11 ) );
		Assert.Equal( 3, map.m_nCheckCross );
		Assert.Equal( 4, map.m_nRow );
		Assert.Equal( 4, map.m_nCheckCol );
		Assert.Null( map.GetSquare( 4, 3 ).item );
		// Each block drops one step. On the combined squares, glass2 at (4,2) becomes glass and
		// the plate under (4,3) becomes normal. On the neighbours, stone2 at (5,3) becomes stone,
		// and stone at (3,3) and choco at (4,1) become normal.
		Assert.Equal( SquareType.block_glass, map.GetSquare( 4, 2 ).type );
		Assert.Equal( SquareType.normal, map.GetSquare( 4, 3 ).type );
		Assert.Equal( 1, MyInfo.Instance.GetCheckMission( 100 ) );
		Assert.Equal( 0, MyInfo.Instance.m_nMissionBlockCnt );
		Assert.Equal( SquareType.block_stone, map.GetSquare( 5, 3 ).type );
		Assert.Equal( SquareType.normal, map.GetSquare( 3, 3 ).type );
		Assert.Equal( 1, MyInfo.Instance.GetCheckMission( 200 ) );
		Assert.Equal( SquareType.normal, map.GetSquare( 4, 1 ).type );
	}

	[Fact]
	public void MatchOnTheLevelBoardIsRemovedScoredAndRefilled()
	{
		Level.Start( 1 );
		Level.Paint();
		// Paint gave (0,0) colour (0 + 0) % 4 = 0, and with these two pieces row 0 starts with the
		// run of three that CheckCombine must find.
		Level.Set( 0, 1, ItemType.blue );
		Level.Set( 0, 2, ItemType.blue );
		Item[] run = { Map.Instance.GetSquare( 0, 0 ).item, Map.Instance.GetSquare( 0, 1 ).item, Map.Instance.GetSquare( 0, 2 ).item };
		MyInfo.Instance.InitMissionCnt();

		Assert.True( Map.Instance.CheckCombine() );
		Play.Run( "wait 3" );
		foreach( Item item in run )
			Assert.True( item.itemObject == null );
		// After the wait, the removed squares have been refilled and no square is left empty.
		Assert.All( Map.Instance.squares, s => Assert.NotNull( s.item ) );
		Assert.True( MyInfo.Instance.GetCheckMission( 1 ) >= 3 );
		Assert.True( MissionManager.Instance.GetMission( MissionType.Score ).amount >= 300 );
		Assert.NotEqual( "0/1000", Play.Label( "Label (Score)" ) );
	}

	[Fact]
	public void MoveMakingTwoRunsRemovesThemAsOneMatch()
	{
		Level.Start( 1 );
		Level.Paint();
		// (6,0) blue and (6,1) green swap: green rows 6..8 of column 0, blue of column 1
		Level.Set( 7, 0, ItemType.green );
		Level.Set( 8, 0, ItemType.green );
		Level.Set( 7, 1, ItemType.blue );
		Level.Set( 8, 1, ItemType.blue );
		// Tapping a piece and then its neighbour makes the swap. Level.Tap turns row and column
		// into the screen point of that square.
		Level.Tap( 6, 0 );
		Level.Tap( 6, 1 );
		Play.Run( "wait 4" );
		// two runs of three in one removal: GetScore(5), no chain bonus
		Assert.Equal( "600/1000", Play.Label( "Label (Score)" ) );
		// Both runs were refilled, so every square holds a piece again.
		Assert.All( Map.Instance.squares, s => Assert.NotNull( s.item ) );
	}
}
