using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Map : MonoBehaviour
{
	/// <summary>
	/// Static handle assigned in Awake. If more than one Map wakes, the one assigned last is kept.
	/// </summary>
	public static Map Instance;
	
	//property
	[HideInInspector]
	public List<Square> squares=new List<Square>();
	
	/// <summary>
	/// Board width. The map array, the squares list and every scan use the index row * maxCol +
	/// col, so the array passed to LoadMap must hold at least maxRow * maxCol entries laid out row
	/// by row; with 8 and 9 that is 72.
	/// </summary>
	public static int maxCol=8;
	/// <summary>
	/// Board height. Every drop moves an item from a higher row to a lower one, so items settle
	/// toward row 0, and refill items are spawned from the top of each column downward.
	/// </summary>
	public static int maxRow=9;

	public static int MAP_START_Y = -310;
	public static int MAP_START_X = -245;

	//speical item
	public int m_nSpecial=0;
	/// <summary>
	/// Colour of the pending line special, 1..6, taken from the item object name in RecordSpecial. 0 means
	/// no colour recorded. In that case the generators fall back to a plain piece of the rolled
	/// type.
	/// </summary>
	public int m_nColor=0;

	/// <summary>
	/// Compared against 5 in RemoveCombines when deciding whether a crossing earns a cross piece.
	/// It is reset to 0 at the end of every RemoveCombines pass, so each pass must reach that count
	/// again.
	/// </summary>
	public int m_nCheckCross=0;
	/// <summary>
	/// Cascade counter. RemoveCombines adds 1 per removal pass, and bonus time resets it first so
	/// it stays at 1. It raises the shown score by 20% for each step beyond the first, and
	/// CheckEmptyDropDown turns it into a combo sound and resets it once the board settles without
	/// a run.
	/// </summary>
	public int m_nCheckCombo=0;
	/// <summary>
	/// Item type of the cross piece last fired by IsCheckCross, or -1 for none. The generators'
	/// cross branch maps the six plain colours to their cross variants; any other value, including
	/// -1, falls back to the rolled type.
	/// </summary>
	public int m_nCheckCrossColor=-1;
	/// <summary>
	/// Set by RecordSpecial for a run of five or more. The next generator call builds
	/// ItemType.Special and clears it, and RemoveCombines uses it to decide where that call
	/// happens.
	/// </summary>
	public bool m_IsSpecialS=false;
	/// <summary>
	/// Set for the current RemoveCombines pass when two or more combines are removed together and
	/// the caller did not pass _IsCheck true. It is one of the three conditions for promoting a
	/// crossing to a cross piece and is reset at the end of the pass.
	/// </summary>
	public bool m_IsCheckCross=false;
	/// <summary>
	/// Pending cross piece. While it is set, the next generator call builds the cross variant of
	/// m_nCheckCrossColor. RemoveCombines sets it on a qualifying crossing, and the plain branch of
	/// GenItem, ReGenItem and GetItemPosition sets it when it consumes a queued special above 17.
	/// </summary>
	public bool m_IsCross=false;
	/// <summary>
	/// One-shot override: when true, the next generator call takes GamePlay.Instance.m_TestItemType
	/// instead of rolling, then clears the flag.
	/// </summary>
	public bool m_IsTest=false;
	
	/// <summary>
	/// Row of a pending line blast, -1 for none. LineSpecialBomb fires LineASpecial on it,
	/// RemoveCombines derives a wait from it and resets it, and CheckCombine resets it when a scan
	/// finds no run.
	/// </summary>
	public int m_nRow=-1;
	/// <summary>
	/// Column counterpart of m_nRow, fired through LineBSpecial. When it is set, RemoveCombines
	/// sizes its wait from GetMaxRow of this column.
	/// </summary>
	public int m_nCol=-1;
	/// <summary>
	/// m_nCheckCol is passed to LineASpecial and m_nCheckRow to LineBSpecial. Both are reset to -1
	/// after RemoveCombines' line-blast wait.
	/// </summary>
	public int m_nCheckRow=-1;
	public int m_nCheckCol=-1;
	
	/// <summary>
	/// The target and stay cells are the first choices for placing an earned special in
	/// RemoveCombines. Each placement there resets all four coordinates to -1, and GetSquare turns
	/// -1 into null, so later lookups in the same scan skip them.
	/// </summary>
	public int m_nTargetRow=-1;
	public int m_nTargetCol=-1;
	/// <summary>
	/// Within one row of RemoveCombines' placement scan, the stay cell is tried before the target
	/// cell.
	/// </summary>
	public int m_nStayRow=-1;
	public int m_nStayCol=-1;
	
	/// <summary>
	/// Cleared by CheckCombine whenever a scan finds no run.
	/// </summary>
	public bool m_IsSpecialLineFx=false;
	/// <summary>
	/// While true, RemoveCombines skips LineSpecialBomb. CheckCombine clears it when a scan finds
	/// no run.
	/// </summary>
	public bool IsSwapLineBomb=false;
	
	//livecounter
	public List<Item> nextMoveItems=new List<Item>();

	/// <summary>
	/// Set by CheckCombine when a column run shares one of its first three cells with the latest
	/// row run of the same type. RemoveCombines reads it for the cross promotion and clears it, and
	/// LinkRemove uses it to allow m_IsCheckCross to be set.
	/// </summary>
	public bool IsCrossing=false;
	/// <summary>
	/// Fallback cell for placing a cross piece in RemoveCombines when neither the stay cell nor the
	/// target cell was used. Both values are reset to -1 after a placement there.
	/// </summary>
	public int nCrossRow=-1;
	public int nCrossCol=-1;

	/// <summary>
	/// Cells of the first three items of the latest row run. CheckCombine resets these once per
	/// call, not once per type; the per-type IsCross flag keeps a column run from being compared
	/// with another type's row run.
	/// </summary>
	private int nCheckCrossRow1=-1;
	private int nCheckCrossRow2=-1;
	private int nCheckCrossRow3=-1;
	private int nCheckCrossCol1=-1;
	private int nCheckCrossCol2=-1;
	private int nCheckCrossCol3=-1;

	/// <summary>
	/// Anchor cell for a four-in-a-row line special, recorded by RecordSpecial.
	/// </summary>
	private int m_nSRow=-1;
	/// <summary>
	/// Also used as the column for placements in RemoveCombines when m_nSpecial is 2.
	/// </summary>
	private int m_nSCol=-1;
	/// <summary>
	/// Anchor cell for a five-or-more special, recorded by RecordSpecial.
	/// </summary>
	private int m_nSSRow=-1;
	/// <summary>
	/// Reset together with m_nSSRow after a Special is placed at this anchor.
	/// </summary>
	private int m_nSSCol=-1;

	/// <summary>
	/// Lets only the first cross piece met by LinkCheckCombine or LinkCheckCombine2 trigger
	/// AreaSpecial. CheckEmptyDropDown clears it once falling has stopped.
	/// </summary>
	private bool IsLinkCheck=false;
	/// <summary>
	/// Single-item combines collected by the LinkCheckCombine calls and handed to RemoveCombines by
	/// LinkRemove.
	/// </summary>
	private List<Combine> LinkCombines=new List<Combine>();

	//down
	private int m_nCheckDropCnt=-1;
	/// <summary>
	/// Set by CheckEmptyDrop just before CheckEmptyDropRight_ runs and cleared at the end of that
	/// method. It and IsDropLeft gate the slide checks in CheckEmptyDrop.
	/// </summary>
	private bool IsDropRight=false;
	private bool IsDropLeft=false;
	/// <summary>
	/// Guards CheckEmptyDrop so that a call arriving while a cycle is in its wave wait does
	/// nothing.
	/// </summary>
	private bool m_IsDropping=false;

	/// <summary>
	/// Limits the seeded starting move in StartGenItem to one per GenItems pass, which clears it
	/// first. IsReStartCheck does the same for ReGenItem within OnReGenItems.
	/// </summary>
	private bool IsStartCheck=false;
	private bool IsReStartCheck=false;

	//map
	private int[] map;

	/// <summary>
	/// Cycling type index for Tuto1GenItem. Several fixed cells overwrite it, and the next call
	/// continues from the overwritten value.
	/// </summary>
	private int m_nTutoIdx=0;
	/// <summary>
	/// Alternating 0/1 cursor shared by GenItem, SpecialGenItem and GetItemPosition on stage 0 when
	/// m_nTutoCnt is 1 or 2.
	/// </summary>
	private int m_nTutoAddCnt=0;
	/// <summary>
	/// Round-robin cursor through the allowed colours in GetItemPosition, used for waves with nCheck
	/// &gt;= 3. It wraps to 0 when it reaches the list size.
	/// </summary>
	private int m_nItemCnt=0;

	#region InitMap
	/// <summary>
	/// Unity calls Awake before Start, so Instance is assigned before other components' Start
	/// methods run.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// Keeps a reference to pMap, which GenSquare and GenSquareBack read by index. It builds every
	/// square before starting GenItems, because that coroutine looks each square up with GetSquare.
	/// </summary>
	public void LoadMap(int[] pMap)
	{
		map = pMap;

		GenSquares();

		// Started by name, so it can also be stopped by name with StopCoroutine.
		StartCoroutine("GenItems");
	}

	//init square and item
	void GenSquares()
	{
		// The row-major order here is what makes squares[row * maxCol + col] in GetSquare land on
		// the right cell; reordering these loops would break every lookup.
		for(int row=0; row<maxRow; row++)
		{
			for(int col=0; col<maxCol; col++)
			{
				GenSquare(row, col);
			}
		}

		// Border pass: one column at col == maxCol for rows 0 to maxRow, then one row at row ==
		// maxRow for the remaining columns. These squares only receive background pieces and are
		// never added to squares, so GetSquare cannot return them.
		for(int i=0; i<=maxRow; i++)
		{
			GenSquareBack(i, maxCol);
		}
		for(int i=0; i<maxCol; i++)
		{
			GenSquareBack(maxRow, i);
		}
	}
	
	/// <summary>
	/// Creates the square for one map cell, parents it under the Panel object and adds it to
	/// squares. It then builds a 4-bit mask describing the four cells that meet at this cell's
	/// corner toward row - 1 and col - 1, and passes the mask to LoadObjectBack.
	/// </summary>
	public void GenSquare(int row, int col)
	{
		Square square = null;
		
		//the slot is square		
		int type = map[row * maxCol + col];
		// The int is cast directly to SquareType, so map values follow that enum's numbering.
		SquareType squareType = (SquareType)type;
		square = new Square(row, col, squareType);
		square.SetParent(GameObject.Find("Panel").transform);
	
		int nLeft=0;	//false
		// A map value above 1 is clamped to 1, so each neighbour contributes one bit: set for a
		// value of 1 or more, clear for 0 or for a cell off the grid.
		if( col > 0 && row < maxRow )
		{
			nLeft = map[row * maxCol + (col - 1)];
		}
		if( nLeft > 1 ) nLeft=1;

		int nLeftTop=0;	//false
		if( col > 0 && row > 0 )
		{
			nLeftTop = map[(row-1) * maxCol + (col - 1)];
		}
		if( nLeftTop > 1 ) nLeftTop=1;

		int nRight=0;	//false
		// For squares built here col < maxCol always holds, so this reads the cell itself; the
		// guard matters in GenSquareBack, where col can equal maxCol.
		if( col < maxCol && row < maxRow )
		{
			nRight = map[row * maxCol + col];
		}
		if( nRight > 1 ) nRight=1;

		int nRightTop=0;	//false
		if( col < maxCol && row > 0 )
		{
			nRightTop = map[(row-1) * maxCol + col];
		}
		if( nRightTop > 1 ) nRightTop=1;
		
		// Bits are 1 for (row, col - 1), 2 for (row, col), 4 for (row - 1, col - 1) and 8 for (row
		// - 1, col). Example: if only this cell and (row - 1, col) are present, the mask is 2 | 8
		// = 10. Masks 0, 6 (bits 2 and 4) and 9 (bits 1 and 8) get no background piece.
		int nCheck = nLeft | (nRight << 1) | (nLeftTop << 2) | (nRightTop << 3);
		if( 0!=nCheck && 6!=nCheck && 9!=nCheck )
		{
			square.LoadObjectBack(nCheck);
		}
		
		// Added after the background is loaded, so the list position equals row * maxCol + col.
		squares.Add(square);
	}

	/// <summary>
	/// Builds the same corner mask as GenSquare for border positions. The square's own type is 0
	/// when it lies off the map, and the row &lt; maxRow and col &lt; maxCol guards skip any read
	/// outside the array. Example: at (maxRow, 3) only bits 4 and 8 can be set, both read from row
	/// maxRow - 1; at (2, maxCol) only bits 1 and 4 can be set.
	/// </summary>
	public void GenSquareBack(int row, int col)
	{
		Square square = null;
		
		int type = 0;//the slot is square	
		if(row<maxRow && col<maxCol)
		{
			type = map[row * maxCol + col];
		}
		SquareType squareType = (SquareType)type;
		square = new Square(row, col, squareType);
		square.SetParent(GameObject.Find("Panel").transform);

		int nLeft=0;	//false
		if( col > 0 && row < maxRow )
		{
			nLeft = map[row * maxCol + (col - 1)];
		}
		if( nLeft > 1 ) nLeft=1;
		
		int nLeftTop=0;	//false
		if( col > 0 && row > 0 )
		{
			nLeftTop = map[(row-1) * maxCol + (col - 1)];
		}
		if( nLeftTop > 1 ) nLeftTop=1;
		
		int nRight=0;	//false
		if( col < maxCol && row < maxRow )
		{
			nRight = map[row * maxCol + col];
		}
		if( nRight > 1 ) nRight=1;
		
		int nRightTop=0;	//false
		if( col < maxCol && row > 0 )
		{
			nRightTop = map[(row-1) * maxCol + col];
		}
		if( nRightTop > 1 ) nRightTop=1;
		
		int nCheck = nLeft | (nRight << 1) | (nLeftTop << 2) | (nRightTop << 3);
		if( 0!=nCheck && 6!=nCheck && 9!=nCheck )
		{
			square.LoadObjectBack(nCheck);
		}
	}

	/// <summary>
	/// Gives every square that can take an item (other than block_emptynormal and block_emptyblock)
	/// its first item and starts it dropping in. It waits one second, then runs CheckCombine.
	/// BlockInput(false) runs as soon as CheckCombine returns, and any removal it started continues
	/// in its own coroutine.
	/// </summary>
	private IEnumerator GenItems()
	{
		// Reset so that StartGenItem may seed one starting move during this pass.
		IsStartCheck=false;
		GamePlay.Instance.BlockInput(true);
		
		for(int row=0;row<maxRow;row++)
		{
			for(int col=0;col<maxCol;col++)
			{
				Square square = GetSquare(row,col);
				// The two block_empty types can take items in the refill logic but are left empty
				// in the first fill.
				if(square.CanMoveItemIn()
				   && square.type!=SquareType.block_emptynormal && square.type!=SquareType.block_emptyblock)
				{
					int nStage = MyInfo.Instance.m_nStage;
					// Stage 0, before the first tutorial is saved, gets the fixed layout from
					// Tuto1GenItem instead of random items.
					if(nStage == 0 && MyInfo.Instance.SaveTuto1 == 0){
						Item item = Tuto1GenItem(square);
						item.StartDropIn(square);
					}else{
						Item item = StartGenItem(square);
						item.StartDropIn(square);
					}
				}
			}
		}
		
		// Gives the drop-in animations time to play before runs are looked for.
		yield return new WaitForSeconds(1);
		CheckCombine();

		GamePlay.Instance.BlockInput(false);
	}
	#endregion

	#region Regenmap
	/// <summary>
	/// Reshuffles the board: OnReGenItems shrinks every item, gives each filled square a newly
	/// rolled item and then checks for runs or a playable move.
	/// </summary>
	public void ReGenItems()
	{
		StartCoroutine("OnReGenItems");
	}

	private IEnumerator OnReGenItems()
	{
		// Reset so that ReGenItem may seed one starting move during this reshuffle.
		IsReStartCheck=false;
		GamePlay.Instance.BlockInput(true);
		
		for(int row=0;row<maxRow;row++)
		{
			for(int col=0;col<maxCol;col++)
			{
				Square square = GetSquare(row,col);
				if(square!=null && square.item!=null && null!=square.item.itemObject){
					// Items shrink toward zero over one second, but the replacement below starts
					// after 0.5 s, so items are swapped while still shrinking.
					iTween.RotateAdd(square.item.itemObject.gameObject, new Vector3(0, 0, 0), 1);
					iTween.ScaleTo(square.item.itemObject.gameObject, Vector3.zero, 1);
				}

			}
		}

		yield return new WaitForSeconds(0.5f);
		
		for(int row=0;row<maxRow;row++)
		{
			for(int col=0;col<maxCol;col++)
			{
				Square square = GetSquare(row,col);
				// Only squares that hold an item are given a new one, so squares without an item
				// keep their state.
				if(square.item!=null)
				{
					// ReGenItem builds the new item; its TweenScale is disabled and it is passed
					// to Replace with the current item. square.item's object is then scaled back
					// to 1 over one second.
					Item _item = ReGenItem(square);
					TweenScale tween = _item.itemObject.gameObject.GetComponent<TweenScale>();
					tween.enabled = false;

					_item.Replace(square.item);

					iTween.ScaleTo(square.item.itemObject.gameObject, new Vector3(1,1,1),1);
				}
			}
		}

		// A reshuffle can create runs by itself. A move is searched for only when it does not, and
		// if none exists GamePlay.FindHintItems is called.
		if(false==CheckCombine()){
			List<Item> hintItems = FindNextMove();
			if(hintItems.Count==0)
			{
				GamePlay.Instance.FindHintItems();
			}
		}

		GamePlay.Instance.BlockInput(false);
	}

	#endregion

	#region Generator
	/// <summary>
	/// Scripted generator for the first tutorial. Types cycle from 1 upward and wrap to 0 at
	/// nSnackCnt, seven fixed cells get set types, and four of those cells (the ones with IsDrop
	/// false) get their BoxCollider disabled. Example with nSnackCnt 5: successive calls give 1, 2,
	/// 3, 4, 0, 1 unless a fixed cell overrides the index.
	/// </summary>
	Item Tuto1GenItem(Square square)
	{
		bool IsDrop=true;
		
		++m_nTutoIdx;
		int nStage = MyInfo.Instance.m_nStage;
		int nSnackCnt = StageData.m_stagedata[nStage].nSnackMaxCnt;

		if(m_nTutoIdx>=nSnackCnt){
			m_nTutoIdx=0;
		}

		if(square.row==4 && square.col==5)
		{
			m_nTutoIdx=0;
			IsDrop=false;
		}else if(square.row==5 && square.col==6)
		{
			m_nTutoIdx=0;
		}else if(square.row==6 && square.col==5)
		{
			m_nTutoIdx=0;
			IsDrop=false;
		}else if(square.row==5 && square.col==5)
		{
			m_nTutoIdx=1;
		}else if(square.row==4 && square.col==4)
		{
			// 11 stays in m_nTutoIdx, so the next call increments it to 12, which wraps to 0
			// whenever nSnackCnt is 12 or less. 11 is in the 10, 11, 20 group that the other
			// generators pair with purple.
			m_nTutoIdx=11;
			// Set to 2 here and reset to 0 before returning, so no line special is left pending
			// once the item exists.
			m_nSpecial=2;
			IsDrop=false;
		}else if(square.row==4 && square.col==3)
		{
			m_nTutoIdx=2;
			IsDrop=false;
		}else if(square.row==4 && square.col==6)
		{
			m_nTutoIdx=2;
		}

		ItemType type = (ItemType)m_nTutoIdx;
		Item item = new Item(type);
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		
		if(!IsDrop){
			BoxCollider box = item.itemObject.gameObject.GetComponent<BoxCollider>();
			box.enabled=false;
		}

		m_nSpecial=0;
		return item;
	}

	/// <summary>
	/// Picks a random type among the stage's first nSnackCnt types, leaving out any type that
	/// already sits at (row, col - 1), (row, col + 1) or (row - 1, col). From stage 5 on, the first
	/// cell in a GenItems pass that meets the conditions below also rewrites two nearby items so
	/// that the board starts with a known move.
	/// </summary>
	Item StartGenItem(Square square)
	{
		int row = square.row;
		int col = square.col;
		
		List<ItemType> itemTypes = new List<ItemType>();
		
		int nStage = MyInfo.Instance.m_nStage;
		int nSnackCnt = StageData.m_stagedata[nStage].nSnackMaxCnt;
		for (int typeInt = 0; typeInt < nSnackCnt; typeInt++)
		{
			bool flag = true;
			// The left check runs from column 2, the right check up to column maxCol - 2 and the
			// lower check from row 2. In GenItems' row-major fill, the cell to the right has not
			// been visited yet.
			if (col > 1)
			{
				Square nextSquare = GetSquare(row, col - 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (col < maxCol - 1)
			{
				Square nextSquare = GetSquare(row, col + 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (row > 1)
			{
				Square nextSquare = GetSquare(row - 1, col);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (flag)
			{
				itemTypes.Add((ItemType)typeInt);
			}
		}
		
		// Random.Range with int arguments excludes the upper bound, so idx is a valid index into
		// itemTypes.
		int idx = Random.Range(0, itemTypes.Count);
		ItemType type = ItemType.blue;
		
		Square sq1=GetSquare(row,col);
		Square sq2=null;
		Square sq3=null;
		Square sq4=null;
		Square sq5=null;
		Square sq6=null;
		// sq2 is two rows lower, sq3 one row lower and one column right, sq4 directly below; sq5
		// and sq6 are three and two rows lower. "Lower" means a smaller row number, the direction
		// items fall.
		if(row>2){
			sq2=GetSquare(row-2,col);
		}
		if(row>1 && col<maxCol-1){
			sq3=GetSquare(row-1, col+1);
		}
		if(row>1){
			sq4=GetSquare(row-1, col);
		}
		if(row>3){
			sq5=GetSquare(row-3, col);
		}
		if(row>2){
			sq6=GetSquare(row-2, col);
		}
		if(row>1){
			sq4=GetSquare(row-1, col);
		}
		
		type = itemTypes[idx];
		// First seed shape: the rolled type goes to (row - 2, col), to (row - 1, col + 1) and,
		// through item below, to (row, col). Moving the item at (row - 1, col + 1) into (row - 1,
		// col) would then line up three in column col. It requires stage 5 or later, no seed yet
		// in this pass, and the CanMoveItemOut2 or CanMoveItemOut checks passing on all four
		// cells.
		if( 5<=nStage && 
		   !IsStartCheck &&
		   sq1!=null && sq1.CanMoveItemOut2() &&
		   sq2!=null && sq2.item!=null && sq2.CanMoveItemOut2() &&
		   sq3!=null && sq3.item!=null && sq3.CanMoveItemOut2() &&
		   sq4!=null && sq4.item!=null && sq4.CanMoveItemOut()){
			IsStartCheck=true;

			// The old objects are destroyed, and new items of the rolled type are bound to the
			// same squares with SetStaySquare.
			Destroy(sq2.item.itemObject.gameObject);
			Destroy(sq3.item.itemObject.gameObject);

			Item item2 = new Item(type);
			Item item3 = new Item(type);
			
			item2.SetStaySquare(sq2);
			item3.SetStaySquare(sq3);
		}else if( 5<=nStage && 
		   !IsStartCheck &&
		   sq1!=null && sq1.CanMoveItemOut2() &&
		   sq5!=null && sq5.item!=null && sq5.CanMoveItemOut2() &&
		   sq6!=null && sq6.item!=null && sq6.CanMoveItemOut2() &&
		   sq4!=null && sq4.item!=null && sq4.CanMoveItemOut()){
			// Second seed shape: the type lands on rows row - 3, row - 2 and row of column col,
			// leaving only the item at row - 1 between them.
			IsStartCheck=true;
			
			Destroy(sq5.item.itemObject.gameObject);
			Destroy(sq6.item.itemObject.gameObject);
			
			Item item4 = new Item(type);
			Item item5 = new Item(type);
			
			item4.SetStaySquare(sq5);
			item5.SetStaySquare(sq6);
		}
		
		// The item for this square is created after any seeding, with the same rolled type.
		Item item = new Item(type);
		
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
		return item;
	}

	/// <summary>
	/// Rolls a replacement item for a reshuffle. Candidates are all ItemType values except those at
	/// the left (from column 2), right or lower (from row 2) neighbours, and the roll reaches only
	/// the low end of that list. One-shot flags then decide the final item in the order
	/// m_IsSpecialS, m_IsCross, m_nSpecial, then plain. A move may be seeded as in StartGenItem,
	/// and SquareType.empty squares return null.
	/// </summary>
	public Item ReGenItem(Square square)
	{
		if ( square.type == SquareType.empty)
		{
			return null;
		}
		int nStage = MyInfo.Instance.m_nStage;
		int row = square.row;
		int col = square.col;

		List<ItemType> itemTypes = new List<ItemType>();
		
		// Counts every name in ItemType, special types included; the - 19 - nSnackNot bound below
		// keeps the roll at the start of the list.
		for (int typeInt = 0; typeInt < System.Enum.GetNames(typeof(ItemType)).Length; typeInt++)
		{
			
			bool flag = true;
			if (col > 1)
			{
				Square nextSquare = GetSquare(row, col - 1);
				if ( nextSquare.CanMoveItemOut() )
				{	
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (col < maxCol - 1)
			{
				Square nextSquare = GetSquare(row, col + 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (row > 1)
			{
				Square nextSquare = GetSquare(row - 1, col);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (flag)
			{
				itemTypes.Add((ItemType)typeInt);
			}
		}

		bool IsCheckSp=false;
		ItemType type = ItemType.blue;

		int idx=0;


		// m_IsTest takes priority over every other rule in the roll and is consumed here.
		if(m_IsTest==true)
		{
			type=GamePlay.Instance.m_TestItemType;
			m_IsTest=false;
		}else{

			// With a line special pending, the roll uses the whole filtered list. The line branch
			// below only falls back to this type when m_nColor is outside 1 to 6.
			if(m_nSpecial!=0)
			{
				idx = Random.Range(0, itemTypes.Count);
				type = itemTypes[idx];
			}else{
				//Snack item

				int nSnackCnt = StageData.m_stagedata[nStage].nSnackMaxCnt;
				// nSnackNot is how many of the six colours this stage leaves out. Example: a
				// 4-colour stage gives nSnackNot 2, so idx is drawn below itemTypes.Count - 21.
				int nSnackNot = 6 -nSnackCnt;
				idx = Random.Range(0, itemTypes.Count-19-nSnackNot);


				// m_nSpecialItems acts as a queue of special types to hand out, and only its head
				// is considered on each roll.
				int nSpecialCnt = GamePlay.Instance.m_nSpecialItems.Count;
				
				if(0==nSpecialCnt){
					
					type = itemTypes[idx];
				}else{
					int nItemType = GamePlay.Instance.m_nSpecialItems[0];
					// Each group pairs a plain colour with the queued values that may replace it:
					// 6, 7, 18 with blue; 8, 9, 19 green; 10, 11, 20 purple; 12, 13, 21 red; 14,
					// 15, 22 yellow; 16, 17, 23 orange. Example: a head of 9 with a green roll
					// gives (ItemType)9 and sets IsCheckSp, while a red roll stays red and leaves
					// the queue alone. A head outside these groups leaves type at its initial
					// blue.
					if(6==nItemType || 7==nItemType || 18==nItemType)
					{
						if( itemTypes[idx]==ItemType.blue )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(8==nItemType || 9==nItemType || 19==nItemType)
					{
						if( itemTypes[idx]==ItemType.green )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(10==nItemType || 11==nItemType || 20==nItemType)
					{
						if( itemTypes[idx]==ItemType.purple )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(12==nItemType || 13==nItemType || 21==nItemType)
					{
						if( itemTypes[idx]==ItemType.red )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(14==nItemType || 15==nItemType || 22==nItemType)
					{
						if( itemTypes[idx]==ItemType.yellow )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(16==nItemType || 17==nItemType || 23==nItemType)
					{
						if( itemTypes[idx]==ItemType.orange )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}
				}
			}
		}



		Item item = null;
		// The flag order decides the piece: a pending Special first, then a cross, then a line
		// special, otherwise the rolled type.
		if(m_IsSpecialS)
		{
			item = new Item(ItemType.Special);
			m_IsSpecialS=false;

		}else if(m_IsCross)
		{
			// m_nCheckCrossColor is read as an ItemType. Any value other than the six plain
			// colours, such as -1, falls back to the rolled type.
			ItemType type2 = (ItemType)m_nCheckCrossColor;
			if(ItemType.blue==type2){
				item = new Item(ItemType.bcross);
			}else if(ItemType.green==type2){
				item = new Item(ItemType.gcross);
			}else if(ItemType.purple==type2){
				item = new Item(ItemType.pcross);
			}else if(ItemType.red==type2){
				item = new Item(ItemType.rcross);
			}else if(ItemType.yellow==type2){
				item = new Item(ItemType.ycross);
			}else if(ItemType.orange==type2){
				item = new Item(ItemType.ocross);
			}else{
				item = new Item(type);
			}
			
			// All cross state is consumed here, together with any pending line special.
			m_nCheckCrossColor=-1;
			m_nSpecial=0;
			m_IsCross=false;
			
		}else if(m_nSpecial!=0)
		{
			// m_nColor 1 to 6 selects the colour; m_nSpecial 1 gives that colour's h-line and 2
			// its v-line.
			if(1==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hbline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vbline);
				}
			}else if(2==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hgline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vgline);
				}
			}else if(3==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hpline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vpline);
				}
			}else if(4==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hrline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vrline);
				}
			}else if(5==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hyline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vyline);
				}
			}else if(6==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.holine);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.voline);
				}
			}else{
				item = new Item(type);
			}

			//must reset
			m_nSpecial=0;
			m_nColor=0;
		}else{
			// The queue head is consumed only on the plain path, and only when the roll above used
			// it. A value above 17 sets m_IsCross and any other value sets m_nSpecial to 1,
			// steering the next generator call into the cross or line branch. With
			// m_nCheckCrossColor reset to -1 here, or m_nColor 0, that call builds a plain item
			// and clears the flag, unless those fields are set in between.
			int nSpecialCnt = GamePlay.Instance.m_nSpecialItems.Count;
			if(0!=nSpecialCnt && IsCheckSp)
			{
				int nItemType = GamePlay.Instance.m_nSpecialItems[0];
				if(17<nItemType){
					m_IsCross=true;
				}else{
					m_nSpecial=1;
				}
				GamePlay.Instance.m_nSpecialItems.RemoveAt(0);
			}
			
			m_nCheckCrossColor=-1;
			item = new Item(type);
		}

		// Seed check as in StartGenItem's first shape, limited to one per reshuffle by
		// IsReStartCheck.
		Square sq1=GetSquare(row,col);
		Square sq2=null;
		Square sq3=null;
		Square sq4=null;

		if(row>2){
			sq2=GetSquare(row-2,col);
		}

		if(row>1 && col<maxCol-1){
			sq3=GetSquare(row-1, col+1);
		}

		if(row>1){
			sq4=GetSquare(row-1, col);
		}
		
		if( 5<=nStage && 
		   !IsReStartCheck &&
		   sq1!=null && sq1.CanMoveItemOut2() &&
		   sq2!=null && sq2.item!=null && sq2.CanMoveItemOut2() &&
		   sq3!=null && sq3.item!=null && sq3.CanMoveItemOut2() &&
		   sq4!=null && sq4.item!=null && sq4.CanMoveItemOut()){
			IsReStartCheck=true;
			
			Destroy(sq2.item.itemObject.gameObject);
			Destroy(sq3.item.itemObject.gameObject);
			
			Item item2 = new Item(type);
			Item item3 = new Item(type);
			
			item2.SetStaySquare(sq2);
			item3.SetStaySquare(sq3);
		}

		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));

		return item;
	}
	
	/// <summary>
	/// Builds the piece that RemoveCombines places on an earned-special cell. Unlike GenItem, it
	/// never consults the special queue, and its plain roll is cast straight to ItemType instead of
	/// indexing the filtered list. Its line branch swaps orientation, and its cross branch leaves
	/// m_IsCross for RemoveCombines to clear.
	/// </summary>
	public Item SpecialGenItem(Square square)
	{
		if ( square.type == SquareType.empty)
		{
			return null;
		}
		
		int row = square.row;
		int col = square.col;
		List<ItemType> itemTypes = new List<ItemType>();
		for (int typeInt = 0; typeInt < System.Enum.GetNames(typeof(ItemType)).Length; typeInt++)
		{
			bool flag = true;
			if (col > 1)
			{
				Square nextSquare = GetSquare(row, col - 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (col < maxCol - 1)
			{
				Square nextSquare = GetSquare(row, col + 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (row > 1)
			{
				Square nextSquare = GetSquare(row - 1, col);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (flag)
			{
				itemTypes.Add((ItemType)typeInt);
			}
		}
		
		ItemType type = ItemType.blue;

		int idx=0;

		if(m_IsTest==true)
		{
			type=GamePlay.Instance.m_TestItemType;
			m_IsTest=false;

		}else{
			if(m_nSpecial!=0)
			{
				idx = Random.Range(0, itemTypes.Count);
				type = itemTypes[idx];
			}else{
				int nStage = MyInfo.Instance.m_nStage;
				int nSnackCnt = StageData.m_stagedata[nStage].nSnackMaxCnt;
				int nSnackNot = 6 -nSnackCnt;

				if(nStage==0){

					if(MyInfo.Instance.m_nTutoCnt == 1){

						// Example: m_nTutoAddCnt values 0, 1, 2 give idx 0, then 1, then a reset
						// to 0 again, so consecutive items alternate between the first two types.
						if(m_nTutoAddCnt>1){ m_nTutoAddCnt=0; }
						idx = m_nTutoAddCnt;
						m_nTutoAddCnt++;

					}else if(MyInfo.Instance.m_nTutoCnt == 2){

						if(m_nTutoAddCnt>1){ m_nTutoAddCnt=0; }
						idx = m_nTutoAddCnt;
						m_nTutoAddCnt++;

					}else{
						idx = Random.Range(0, itemTypes.Count-19-nSnackNot);

					}
				}else{
					idx = Random.Range(0, itemTypes.Count-19-nSnackNot);
				}

				// The filtered itemTypes list is used only in the m_nSpecial branch above; here
				// idx itself becomes the type.
				type = (ItemType)idx;
			}
		}

		
		Item item = null;
		// Also clears m_IsCross. A five-match that also crossed produces one Special rather than a
		// Special now and a cross later.
		if(m_IsSpecialS)
		{
			item = new Item(ItemType.Special);
			m_IsSpecialS=false;
			m_IsCross=false;
		}else if(m_IsCross)
		{
			ItemType type2 = (ItemType)m_nCheckCrossColor;
			if(ItemType.blue==type2){
				item = new Item(ItemType.bcross);
			}else if(ItemType.green==type2){
				item = new Item(ItemType.gcross);
			}else if(ItemType.purple==type2){
				item = new Item(ItemType.pcross);
			}else if(ItemType.red==type2){
				item = new Item(ItemType.rcross);
			}else if(ItemType.yellow==type2){
				item = new Item(ItemType.ycross);
			}else if(ItemType.orange==type2){
				item = new Item(ItemType.ocross);
			}else{
				item = new Item(type);
			}
			
			// m_IsCross is cleared by RemoveCombines right after this call returns.
			m_nCheckCrossColor=-1;
			m_nSpecial=0;
			
		}else if(m_nSpecial!=0)
		{
			// Orientation is swapped relative to GenItem: m_nSpecial 2 gives the h-line, 1 the
			// v-line. RecordSpecial sets 1 for horizontal runs, so a horizontal four here yields the
			// v-line variant.
			if(1==m_nColor){
				if(2==m_nSpecial){
					item = new Item(ItemType.hbline);
				}else if(1==m_nSpecial){
					item = new Item(ItemType.vbline);
				}
			}else if(2==m_nColor){
				if(2==m_nSpecial){
					item = new Item(ItemType.hgline);
				}else if(1==m_nSpecial){
					item = new Item(ItemType.vgline);
				}
			}else if(3==m_nColor){
				if(2==m_nSpecial){
					item = new Item(ItemType.hpline);
				}else if(1==m_nSpecial){
					item = new Item(ItemType.vpline);
				}
			}else if(4==m_nColor){
				if(2==m_nSpecial){
					item = new Item(ItemType.hrline);
				}else if(1==m_nSpecial){
					item = new Item(ItemType.vrline);
				}
			}else if(5==m_nColor){
				if(2==m_nSpecial){
					item = new Item(ItemType.hyline);
				}else if(1==m_nSpecial){
					item = new Item(ItemType.vyline);
				}
			}else if(6==m_nColor){
				if(2==m_nSpecial){
					item = new Item(ItemType.holine);
				}else if(1==m_nSpecial){
					item = new Item(ItemType.voline);
				}
			}else{
				item = new Item(type);
			}
			
			//must reset
			m_nSpecial=0;
			m_nColor=0;
		}else{
			// The plain path drops any recorded cross colour.
			m_nCheckCrossColor=-1;
			item = new Item(type);
		}
		
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));

		return item;
	}

	/// <summary>
	/// General generator. It uses the same neighbour filter as ReGenItem, the alternating stage 0
	/// roll, the special-queue swap and the four-way flag order, but seeds no move.
	/// SquareType.empty squares return null.
	/// </summary>
	public Item GenItem(Square square)
	{
		if ( square.type == SquareType.empty)
		{
			return null;
		}
		
		int row = square.row;
		int col = square.col;
		List<ItemType> itemTypes = new List<ItemType>();
		for (int typeInt = 0; typeInt < System.Enum.GetNames(typeof(ItemType)).Length; typeInt++)
		{
			bool flag = true;
			if (col > 1)
			{
				Square nextSquare = GetSquare(row, col - 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (col < maxCol - 1)
			{
				Square nextSquare = GetSquare(row, col + 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (row > 1)
			{
				Square nextSquare = GetSquare(row - 1, col);
				if ( nextSquare.CanMoveItemOut() )
				{	
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						flag = false;
					}
				}
			}
			if (flag)
			{
				itemTypes.Add((ItemType)typeInt);
			}
		}

		bool IsCheckSp=false;
		ItemType type = ItemType.blue;

		int idx=0;

		if(m_IsTest==true)
		{
			type=GamePlay.Instance.m_TestItemType;
			m_IsTest=false;

		}else{
			if(m_nSpecial!=0)
			{
				idx = Random.Range(0, itemTypes.Count);
				type = itemTypes[idx];
			}else{
				int nStage = MyInfo.Instance.m_nStage;
				int nSnackCnt = StageData.m_stagedata[nStage].nSnackMaxCnt;
				int nSnackNot = 6 -nSnackCnt;

				if(nStage==0){

					if(MyInfo.Instance.m_nTutoCnt == 1){

						if(m_nTutoAddCnt>1){ m_nTutoAddCnt=0; }
						idx = m_nTutoAddCnt;
						m_nTutoAddCnt++;

					}else if(MyInfo.Instance.m_nTutoCnt == 2){

						if(m_nTutoAddCnt>1){ m_nTutoAddCnt=0; }
						idx = m_nTutoAddCnt;
						m_nTutoAddCnt++;

					}else{
						idx = Random.Range(0, itemTypes.Count-19-nSnackNot);

					}
				}else{
					idx = Random.Range(0, itemTypes.Count-19-nSnackNot);
				}

				// From here the selection matches ReGenItem: the queue head replaces the roll only
				// when its colour group matches the rolled colour.
				int nSpecialCnt = GamePlay.Instance.m_nSpecialItems.Count;
				
				if(0==nSpecialCnt){
					
					type = itemTypes[idx];
				}else{
					int nItemType = GamePlay.Instance.m_nSpecialItems[0];
					if(6==nItemType || 7==nItemType || 18==nItemType)
					{
						if( itemTypes[idx]==ItemType.blue )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(8==nItemType || 9==nItemType || 19==nItemType)
					{
						if( itemTypes[idx]==ItemType.green )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(10==nItemType || 11==nItemType || 20==nItemType)
					{
						if( itemTypes[idx]==ItemType.purple )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(12==nItemType || 13==nItemType || 21==nItemType)
					{
						if( itemTypes[idx]==ItemType.red )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(14==nItemType || 15==nItemType || 22==nItemType)
					{
						if( itemTypes[idx]==ItemType.yellow )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(16==nItemType || 17==nItemType || 23==nItemType)
					{
						if( itemTypes[idx]==ItemType.orange )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}
				}
			}
		}
		
		
		
		Item item = null;
		if(m_IsSpecialS)
		{
			item = new Item(ItemType.Special);
			m_IsSpecialS=false;

		}else if(m_IsCross)
		{
			ItemType type2 = (ItemType)m_nCheckCrossColor;
			if(ItemType.blue==type2){
				item = new Item(ItemType.bcross);
			}else if(ItemType.green==type2){
				item = new Item(ItemType.gcross);
			}else if(ItemType.purple==type2){
				item = new Item(ItemType.pcross);
			}else if(ItemType.red==type2){
				item = new Item(ItemType.rcross);
			}else if(ItemType.yellow==type2){
				item = new Item(ItemType.ycross);
			}else if(ItemType.orange==type2){
				item = new Item(ItemType.ocross);
			}else{
				item = new Item(type);
			}
			
			m_nCheckCrossColor=-1;
			m_nSpecial=0;
			m_IsCross=false;
			
		}else if(m_nSpecial!=0)
		{
			if(1==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hbline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vbline);
				}
			}else if(2==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hgline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vgline);
				}
			}else if(3==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hpline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vpline);
				}
			}else if(4==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hrline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vrline);
				}
			}else if(5==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hyline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vyline);
				}
			}else if(6==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.holine);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.voline);
				}
			}else{
				item = new Item(type);
			}
			
			//must reset
			m_nSpecial=0;
			m_nColor=0;
		}else{
			// Consumes the queue head exactly as ReGenItem does, arming the cross or line branch
			// for the next call.
			int nSpecialCnt = GamePlay.Instance.m_nSpecialItems.Count;
			if(0!=nSpecialCnt && IsCheckSp)
			{
				int nItemType = GamePlay.Instance.m_nSpecialItems[0];
				if(17<nItemType){
					m_IsCross=true;
				}else{
					m_nSpecial=1;
				}
				GamePlay.Instance.m_nSpecialItems.RemoveAt(0);
			}

			m_nCheckCrossColor=-1;
			item = new Item(type);
		}

		
		item.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));

		return item;
	}

	/// <summary>
	/// Refill generator called by MakeItemBlock. A colour is ruled out only when placing it would
	/// complete three in a line, that is, when the adjacent cell and the one beyond it in some
	/// direction both hold it. Selection then uses the alternating tutorial roll on stage 0, a
	/// random pick when nCheck is below 3, and a round-robin over the allowed colours otherwise.
	/// The special queue and the one-shot flags apply as in GenItem, and the item starts 70 * nCnt
	/// higher in Y than the square.
	/// </summary>
	public Item GetItemPosition(Square square, int nCnt, int nCheck)
	{
		if ( square.type == SquareType.empty)
		{
			return null;
		}
		
		int row = square.row;
		int col = square.col;

		int nStage = MyInfo.Instance.m_nStage;
		int nSnackCnt = StageData.m_stagedata[nStage].nSnackMaxCnt;

		List<ItemType> itemTypes = new List<ItemType>();
		// Only the stage's first nSnackCnt types are candidates, so the roll itself never yields a
		// special type.
		for (int typeInt = 0; typeInt < nSnackCnt; typeInt++)
		{
			bool flag = true;
			// Example: if (row, col - 1) and (row, col - 2) are both red, red is dropped; if only
			// (row, col - 1) is red, red stays allowed. The second cell is looked at only when col
			// > 2, so at column 2 the left side rules nothing out.
			if (col > 1)
			{
				bool IsNearDiff=true;
				Square nextSquare = GetSquare(row, col - 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						IsNearDiff=false;
					}
				}
				if(!IsNearDiff)
				{
					if ( col > 2 )
					{
						Square sSquare = GetSquare(row, col - 2);
						if ( sSquare.CanMoveItemOut() )
						{
							ItemType itemType = sSquare.item.type;
							if ((int)itemType == typeInt)
							{
								flag = false;
							}
						}
					}
				}
			}
			if (col < maxCol - 1)
			{
				bool IsNearDiff=true;
				Square nextSquare = GetSquare(row, col + 1);
				if ( nextSquare.CanMoveItemOut() )
				{
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						IsNearDiff=false;
					}
				}
				if(!IsNearDiff)
				{
					if ( col < maxCol - 2 )
					{
						Square sSquare = GetSquare(row, col + 2);
						if ( sSquare.CanMoveItemOut() )
						{
							ItemType itemType = sSquare.item.type;
							if ((int)itemType == typeInt)
							{
								flag = false;
							}
						}
					}
				}
			}
			if (row > 1)
			{
				bool IsNearDiff=true;
				Square nextSquare = GetSquare(row - 1, col);
				if ( nextSquare.CanMoveItemOut() )
				{	
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						IsNearDiff=false;
					}
				}
				if(!IsNearDiff)
				{
					if ( row > 2 )
					{
						Square sSquare = GetSquare(row - 2, col);
						if ( sSquare.CanMoveItemOut() )
						{
							ItemType itemType = sSquare.item.type;
							if ((int)itemType == typeInt)
							{
								flag = false;
							}
						}
					}
				}
			}
			// Unlike the other generators, this one also checks the cells at row + 1 and row + 2.
			if (row < maxRow - 1)
			{
				bool IsNearDiff=true;
				Square nextSquare = GetSquare(row + 1, col);
				if ( nextSquare.CanMoveItemOut() )
				{	
					ItemType itemType = nextSquare.item.type;
					if ((int)itemType == typeInt)
					{
						IsNearDiff=false;
					}
				}
				if(!IsNearDiff)
				{
					if ( row < maxRow - 2 )
					{
						Square sSquare = GetSquare(row + 2, col);
						if ( sSquare.CanMoveItemOut() )
						{
							ItemType itemType = sSquare.item.type;
							if ((int)itemType == typeInt)
							{
								flag = false;
							}
						}
					}
				}
			}
			if (flag)
			{
				itemTypes.Add((ItemType)typeInt);
			}
		}
		
		bool IsCheckSp=false;
		ItemType type = ItemType.blue;

		int idx=0;

		if(m_IsTest==true)
		{
			type=GamePlay.Instance.m_TestItemType;
			m_IsTest=false;

		}else{
			if(m_nSpecial!=0)
			{
				idx = Random.Range(0, itemTypes.Count);
				type = itemTypes[idx];
			}else{

				if(nStage==0){
					
					if(MyInfo.Instance.m_nTutoCnt == 1){
						
						if(m_nTutoAddCnt>1){ m_nTutoAddCnt=0; }
						idx = m_nTutoAddCnt;
						m_nTutoAddCnt++;
						
					}else if(MyInfo.Instance.m_nTutoCnt == 2){
						
						if(m_nTutoAddCnt>1){ m_nTutoAddCnt=0; }
						idx = m_nTutoAddCnt;
						m_nTutoAddCnt++;
						
					}else{
						idx = Random.Range(0, itemTypes.Count);
						
					}
				}else if( 3>nCheck ){
					// nCheck is the wave count that OnMakeEmptyDropDown passes through
					// MakeItemBlock.
					idx = Random.Range(0, itemTypes.Count);
				}else{
					// Round-robin: m_nItemCnt was seeded with the wave count. Example: with 4
					// allowed colours and a seed of 5, 5 >= 4 resets it and idx is 0, then 1, 2,
					// 3, and 0 again, so successive calls step through the allowed colours.
					if( itemTypes.Count<=m_nItemCnt ){
						m_nItemCnt=0;
					}


					idx = m_nItemCnt;
					m_nItemCnt++;
				}
				
				
				int nSpecialCnt = GamePlay.Instance.m_nSpecialItems.Count;
				
				if(0==nSpecialCnt){
					
					type = itemTypes[idx];
				}else{
					int nItemType = GamePlay.Instance.m_nSpecialItems[0];
					if(6==nItemType || 7==nItemType || 18==nItemType)
					{
						if( itemTypes[idx]==ItemType.blue )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(8==nItemType || 9==nItemType || 19==nItemType)
					{
						if( itemTypes[idx]==ItemType.green )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(10==nItemType || 11==nItemType || 20==nItemType)
					{
						if( itemTypes[idx]==ItemType.purple )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(12==nItemType || 13==nItemType || 21==nItemType)
					{
						if( itemTypes[idx]==ItemType.red )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(14==nItemType || 15==nItemType || 22==nItemType)
					{
						if( itemTypes[idx]==ItemType.yellow )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}else if(16==nItemType || 17==nItemType || 23==nItemType)
					{
						if( itemTypes[idx]==ItemType.orange )
						{
							type = (ItemType)nItemType;
							IsCheckSp=true;
						}else{
							type = itemTypes[idx];
						}
					}
				}
			}
		}
		
		
		
		Item item = null;
		if(m_IsSpecialS)
		{
			item = new Item(ItemType.Special);
			m_IsSpecialS=false;

		}else if(m_IsCross)
		{
			ItemType type2 = (ItemType)m_nCheckCrossColor;
			if(ItemType.blue==type2){
				item = new Item(ItemType.bcross);
			}else if(ItemType.green==type2){
				item = new Item(ItemType.gcross);
			}else if(ItemType.purple==type2){
				item = new Item(ItemType.pcross);
			}else if(ItemType.red==type2){
				item = new Item(ItemType.rcross);
			}else if(ItemType.yellow==type2){
				item = new Item(ItemType.ycross);
			}else if(ItemType.orange==type2){
				item = new Item(ItemType.ocross);
			}else{
				item = new Item(type);
			}
			
			m_nCheckCrossColor=-1;
			m_nSpecial=0;
			m_IsCross=false;

		}else if(m_nSpecial!=0)
		{
			if(1==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hbline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vbline);
				}
			}else if(2==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hgline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vgline);
				}
			}else if(3==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hpline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vpline);
				}
			}else if(4==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hrline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vrline);
				}
			}else if(5==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.hyline);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.vyline);
				}
			}else if(6==m_nColor){
				if(1==m_nSpecial){
					item = new Item(ItemType.holine);
				}else if(2==m_nSpecial){
					item = new Item(ItemType.voline);
				}
			}else{
				item = new Item(type);
			}
			
			//must reset
			m_nSpecial=0;
			m_nColor=0;
		}else{
			int nSpecialCnt = GamePlay.Instance.m_nSpecialItems.Count;
			if(0!=nSpecialCnt && IsCheckSp)
			{
				int nItemType = GamePlay.Instance.m_nSpecialItems[0];
				if(17<nItemType){
					m_IsCross=true;
				}else{
					m_nSpecial=1;
				}
				GamePlay.Instance.m_nSpecialItems.RemoveAt(0);
			}

			m_nCheckCrossColor=-1;
			item = new Item(type);
		}
		
		// nCnt is capped at maxRow, so the spawn offset is at most 70 * 9 = 630. MakeItemBlock
		// passes 1, which gives 70.
		if(maxRow<nCnt){
			nCnt=maxRow;
		}

		int nPosY = 70 * nCnt;
		item.SetPosition(new Vector3(square.PositionX, square.PositionY + nPosY, square.PositionZ));
		return item;
	}
	#endregion

	#region GetSquare
	/// <summary>
	/// Returns the square at (row, col) from the row-major list, or null when row or col is -1 or
	/// at or past the grid size. Fields that use -1 for "no cell", such as m_nStayRow, therefore
	/// look up null, and the null checks in RemoveCombines depend on that.
	/// </summary>
	public Square GetSquare(int row, int col)
	{
		if(row == -1 || col == -1 || row >= maxRow || col >= maxCol)
			return null;
		else
			return squares[row * maxCol + col];
	}
	#endregion

	#region RemoveItem
	/// <summary>
	/// Scans the board once per ItemType, rows first and then columns, collecting runs of three or
	/// more movable items of that type into Combine objects. For each run it records any special
	/// the run earns and fires cross pieces inside it; for column runs it also flags a crossing
	/// with the type's latest row run. If any run was found it starts RemoveCombines and returns
	/// true; otherwise it clears the selection and line-blast state and returns false.
	/// </summary>
	public bool CheckCombine()
	{
		// Reset once per call. Inside the type loop they hold the latest row run found, because
		// row runs are scanned before column runs.
		nCheckCrossRow1=-1;
		nCheckCrossRow2=-1;
		nCheckCrossRow3=-1;
		nCheckCrossCol1=-1;
		nCheckCrossCol2=-1;
		nCheckCrossCol3=-1;
		
		List<Combine> combines = new List<Combine>();
		for(int typeInt=0;typeInt<System.Enum.GetNames(typeof(ItemType)).Length;typeInt++)
		{
			// Set once a row run of this type exists. The first column run that overlaps that row
			// run clears it, so at most one crossing per type sets IsCrossing.
			bool IsCross=false;

			for(int row=0;row<maxRow;row++)
			{
				List<Item> items = new List<Item>();
				for(int col=0;col<maxCol;col++)
				{
					Square square = GetSquare(row,col);
					// A square that cannot give up its item ends the current run: a run of three
					// or more collected so far is closed here, and collection restarts.
					if (!square.CanMoveItemOut())
					{
						if (items.Count >= 3)
						{
							int _nRow=-1;
							int _nCol=-1;
							// Anchor for the special: the fourth item for runs longer than three,
							// otherwise the first. RecordSpecial uses it only for runs of four or more.
							if(items.Count>3){
								_nRow = items[3].itemObject.itemScript.staySquare.row;
								_nCol = items[3].itemObject.itemScript.staySquare.col;
							}else{
								_nRow = items[0].itemObject.itemScript.staySquare.row;
								_nCol = items[0].itemObject.itemScript.staySquare.col;
							}

							// Each row run overwrites the cross trackers with its first three
							// cells, so only the last row run of this type is compared with the
							// column runs.
							IsCross=true;
							nCheckCrossRow1 = items[0].itemObject.itemScript.staySquare.row;
							nCheckCrossRow2 = items[1].itemObject.itemScript.staySquare.row;
							nCheckCrossRow3 = items[2].itemObject.itemScript.staySquare.row;
							nCheckCrossCol1 = items[0].itemObject.itemScript.staySquare.col;
							nCheckCrossCol2 = items[1].itemObject.itemScript.staySquare.col;
							nCheckCrossCol3 = items[2].itemObject.itemScript.staySquare.col;

							if(null!=items[0].itemObject)
							{
								// A run containing an item on a block_glass or block_glass2 square
								// records no special and skips the cross scan, but it is still
								// removed, and its first three items are still passed to
								// IsCheckCross below.
								bool IsCheck1=false;
								for(int i=0; i<items.Count; i++)
								{
									if( items[i].staySquare.type==SquareType.block_glass ||
									   items[i].staySquare.type==SquareType.block_glass2 )
									{
										IsCheck1=true;
										break;
									}
								}
								
								if(!IsCheck1)
								{
									for(int i=0; i<items.Count; i++)
									{
										char[] cImage = new char[1]{'-'};
										// defaultImage is split on '-'; an image whose second part
										// is Cross marks a cross piece.
										string[] strImage = items[i].defaultImage.Split(cImage);
										if(1<strImage.Length)
										{
											if(strImage[1].CompareTo("Cross")==0)
											{
												// IsCheckCross below fires a cross among the first three
												if(3<=i){
													GamePlay.Instance.AreaSpecial(items[i].itemObject, false, true);
												}
												// Stops at the first cross piece found, so a second
												// one later in the run is not fired here.
												break;
											}
										}
									}
									
									// nHor 1 marks a horizontal run, so RecordSpecial records the
									// horizontal line-special direction.
									RecordSpecial(items.Count, 1, items[0].itemObject.name, _nRow, _nCol);
								}
							}

							// IsCheckCross fires the first cross piece among the first three items
							// and stores its type in m_nCheckCrossColor.
							if(null!=items[0].itemObject && null!=items[1].itemObject && null!=items[2].itemObject){
								IsCheckCross(items[0].itemObject, items[1].itemObject, items[2].itemObject);
							}

							// Each run becomes one Combine. An item that belongs to both a row run
							// and a column run ends up in two combines.
							Combine combine = new Combine();
							combine.AddItems(items);
							combines.Add(combine);

						}
						items.Clear();	//clear items
						continue;
					}
					
					// A matching item joins the run. A different type closes the run without being
					// added, and the last column closes it after being added. Example for red in a
					// row R R R B: columns 0 to 2 are collected and column 3 closes a run of
					// three.
					if (square.item.type == (ItemType)typeInt)
					{
						items.Add(square.item);
					}
					
					if (square.item.type != (ItemType)typeInt || col == maxCol - 1)
					{
						if (items.Count >= 3)
						{
							int _nRow=-1;
							int _nCol=-1;
							if(items.Count>3){
								_nRow = items[3].itemObject.itemScript.staySquare.row;
								_nCol = items[3].itemObject.itemScript.staySquare.col;
							}else{
								_nRow = items[0].itemObject.itemScript.staySquare.row;
								_nCol = items[0].itemObject.itemScript.staySquare.col;
							}

							IsCross=true;
							nCheckCrossRow1 = items[0].itemObject.itemScript.staySquare.row;
							nCheckCrossRow2 = items[1].itemObject.itemScript.staySquare.row;
							nCheckCrossRow3 = items[2].itemObject.itemScript.staySquare.row;
							nCheckCrossCol1 = items[0].itemObject.itemScript.staySquare.col;
							nCheckCrossCol2 = items[1].itemObject.itemScript.staySquare.col;
							nCheckCrossCol3 = items[2].itemObject.itemScript.staySquare.col;


							if(null!=items[0].itemObject)
							{
								bool IsCheck1=false;
								for(int i=0; i<items.Count; i++)
								{
									if( items[i].staySquare.type==SquareType.block_glass ||
									   items[i].staySquare.type==SquareType.block_glass2 )
									{
										IsCheck1=true;
										break;
									}
								}
								
								if(!IsCheck1)
								{
									for(int i=0; i<items.Count; i++)
									{
										char[] cImage = new char[1]{'-'};
										string[] strImage = items[i].defaultImage.Split(cImage);
										if(1<strImage.Length)
										{
											if(strImage[1].CompareTo("Cross")==0)
											{
												// IsCheckCross below fires a cross among the first three
												if(3<=i){
													GamePlay.Instance.AreaSpecial(items[i].itemObject, false, true);
												}
												break;
											}
										}
									}
									
									RecordSpecial(items.Count, 1, items[0].itemObject.name, _nRow, _nCol);
								}
							}

							if(null!=items[0].itemObject && null!=items[1].itemObject && null!=items[2].itemObject){
								IsCheckCross(items[0].itemObject, items[1].itemObject, items[2].itemObject);
							}

							Combine combine = new Combine();
							combine.AddItems(items);
							combines.Add(combine);

						}
						items.Clear();
					}
				}
			}
			
			// Column pass: the same run logic walking up each column, plus the crossing test
			// against the latest row run.
			for(int col=0; col<maxCol; col++)
			{
				List<Item> items = new List<Item>();
				for(int row=0; row<maxRow; row++)
				{
					Square square = GetSquare(row,col);
					
					// As in the row pass, a square that cannot give up its item closes the run
					// collected so far.
					if (!square.CanMoveItemOut())
					{
						if (items.Count >= 3)
						{
							int _nRow=-1;
							int _nCol=-1;
							if(items.Count>3){
								_nRow = items[3].itemObject.itemScript.staySquare.row;
								_nCol = items[3].itemObject.itemScript.staySquare.col;
							}else{
								_nRow = items[0].itemObject.itemScript.staySquare.row;
								_nCol = items[0].itemObject.itemScript.staySquare.col;
							}

							// Crossing test: one of this column run's first three cells matches
							// one of the remembered row run's first three cells. Only those three
							// cells on each side are compared, so an overlap further along a
							// longer run is not detected.
							if(IsCross){
								if(nCheckCrossRow1==items[0].itemObject.itemScript.staySquare.row && nCheckCrossCol1==items[0].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow1==items[1].itemObject.itemScript.staySquare.row && nCheckCrossCol1==items[1].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow1==items[2].itemObject.itemScript.staySquare.row && nCheckCrossCol1==items[2].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow2==items[0].itemObject.itemScript.staySquare.row && nCheckCrossCol2==items[0].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow2==items[1].itemObject.itemScript.staySquare.row && nCheckCrossCol2==items[1].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow2==items[2].itemObject.itemScript.staySquare.row && nCheckCrossCol2==items[2].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow3==items[0].itemObject.itemScript.staySquare.row && nCheckCrossCol3==items[0].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow3==items[1].itemObject.itemScript.staySquare.row && nCheckCrossCol3==items[1].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow3==items[2].itemObject.itemScript.staySquare.row && nCheckCrossCol3==items[2].itemObject.itemScript.staySquare.col )
								{
									IsCross=false;
									IsCrossing=true;
								}
							}

							if(null!=items[0].itemObject)
							{
								bool IsCheck1=false;
								for(int i=0; i<items.Count; i++)
								{
									if( items[i].staySquare.type==SquareType.block_glass ||
									   items[i].staySquare.type==SquareType.block_glass2 )
									{
										IsCheck1=true;
										break;
									}
								}
								
								if(!IsCheck1)
								{
									for(int i=0; i<items.Count; i++)
									{
										char[] cImage = new char[1]{'-'};
										string[] strImage = items[i].defaultImage.Split(cImage);
										if(1<strImage.Length)
										{
											if(strImage[1].CompareTo("Cross")==0)
											{
												// IsCheckCross below fires a cross among the first three
												if(3<=i){
													GamePlay.Instance.AreaSpecial(items[i].itemObject, false, true);
												}
												break;
											}
										}
									}
									
									// nHor 0 marks a vertical run, so a run of four records
									// m_nSpecial 2.
									RecordSpecial(items.Count, 0, items[0].itemObject.name, _nRow, _nCol);
								}
							}

							if(null!=items[0].itemObject && null!=items[1].itemObject && null!=items[2].itemObject){
								IsCheckCross(items[0].itemObject, items[1].itemObject, items[2].itemObject);
							}

							Combine combine = new Combine();
							combine.AddItems(items);
							combines.Add(combine);
							
						}
						items.Clear();	//clear items
						continue;
					}
					
					// The same add-then-close logic as the row pass, with the top row closing the
					// run.
					if (square.item.type == (ItemType)typeInt)
					{
						items.Add(square.item);
					}
					
					if (square.item.type != (ItemType)typeInt || row == maxRow - 1)
					{
						if (items.Count >= 3)
						{
							int _nRow=-1;
							int _nCol=-1;
							
							if(items.Count>3){
								_nRow = items[3].itemObject.itemScript.staySquare.row;
								_nCol = items[3].itemObject.itemScript.staySquare.col;
							}else{
								_nRow = items[0].itemObject.itemScript.staySquare.row;
								_nCol = items[0].itemObject.itemScript.staySquare.col;
							}

							if(IsCross){
								if(nCheckCrossRow1==items[0].itemObject.itemScript.staySquare.row && nCheckCrossCol1==items[0].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow1==items[1].itemObject.itemScript.staySquare.row && nCheckCrossCol1==items[1].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow1==items[2].itemObject.itemScript.staySquare.row && nCheckCrossCol1==items[2].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow2==items[0].itemObject.itemScript.staySquare.row && nCheckCrossCol2==items[0].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow2==items[1].itemObject.itemScript.staySquare.row && nCheckCrossCol2==items[1].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow2==items[2].itemObject.itemScript.staySquare.row && nCheckCrossCol2==items[2].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow3==items[0].itemObject.itemScript.staySquare.row && nCheckCrossCol3==items[0].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow3==items[1].itemObject.itemScript.staySquare.row && nCheckCrossCol3==items[1].itemObject.itemScript.staySquare.col 
								   || nCheckCrossRow3==items[2].itemObject.itemScript.staySquare.row && nCheckCrossCol3==items[2].itemObject.itemScript.staySquare.col )
								{
									IsCross=false;
									IsCrossing=true;
								}
							}
							
							if(null!=items[0].itemObject)
							{
								bool IsCheck1=false;
								for(int i=0; i<items.Count; i++)
								{
									if( items[i].staySquare.type==SquareType.block_glass ||
									   items[i].staySquare.type==SquareType.block_glass2 )
									{
										IsCheck1=true;
										break;
									}
								}

								if(!IsCheck1)
								{
									for(int i=0; i<items.Count; i++)
									{
										char[] cImage = new char[1]{'-'};
										string[] strImage = items[i].defaultImage.Split(cImage);
										if(1<strImage.Length)
										{
											if(strImage[1].CompareTo("Cross")==0)
											{
												// IsCheckCross below fires a cross among the first three
												if(3<=i){
													GamePlay.Instance.AreaSpecial(items[i].itemObject, false, true);
												}
												break;
											}
										}
									}

									RecordSpecial(items.Count, 0, items[0].itemObject.name, _nRow, _nCol);
								}
							}

							if(null!=items[0].itemObject && null!=items[1].itemObject && null!=items[2].itemObject){
								IsCheckCross(items[0].itemObject, items[1].itemObject, items[2].itemObject);
							}

							Combine combine = new Combine();
							combine.AddItems(items);
							combines.Add(combine);
						}
						items.Clear();
					}
				}
			}
		}
		
		// Removal time is 0.1 s per run. Example: 3 runs give 0.3 s, which RemoveCombines waits
		// before letting items fall.
		if( 0<combines.Count )
		{
			GamePlay.Instance.UnHint();
			
			float fMakeTime = 0.1f;
			
			fMakeTime *= combines.Count;
			
			// CheckCombine passes _IsCheck false, so two or more runs found together set
			// m_IsCheckCross.
			StartCoroutine(RemoveCombines(combines, false, false, fMakeTime, true, true));

			return true;
			
		}else{
			
			// With no run, the selected item and any pending line-blast state are dropped.
			GamePlay.Instance.selectedItem = null;
			
			m_IsSpecialLineFx=false;
			IsSwapLineBomb=false;
			
			m_nRow=-1;
			m_nCol=-1;

		}

		return false;
	}

	/// <summary>
	/// Runs of up to three items score 100 per item; from four items on, a 20% bonus is added.
	/// Example: 3 gives 300, 4 gives 400 + 80 = 480, 5 gives 600.
	/// </summary>
	public int GetScore(int nCnt)
	{
		int nVal = 100;
		if(4<=nCnt)
		{
			nVal = (nCnt*100) + ((nCnt*100)*20/100);
		}else{
			nVal = 100*nCnt;
		}
		return nVal;
	}
	
	/// <summary>
	/// Coroutine for one removal pass. It updates the combo, shows a score for the last combine,
	/// destroys every combine, fires pending line blasts and places any earned Special, cross or
	/// line piece through SpecialGenItem. After the waits it lets items fall and starts the refill
	/// cycle. Everything before the first yield runs inside the StartCoroutine call, so the
	/// caller's list is already empty when the caller continues.
	/// </summary>
	private IEnumerator RemoveCombines(List<Combine> combines, bool _IsCheck, bool _IsTimeCheck, float fMakeTime, bool IsShowScore, bool IsSound)
	{
		int count=combines.Count;
		
		// _IsCheck true, which LinkRemove passes when no crossing is pending, keeps m_IsCheckCross
		// unset even when several combines are removed.
		if(2<=count && !_IsCheck){
			m_IsCheckCross=true;
		}
		
		// During bonus time the counter restarts, so every pass counts as combo 1.
		if(GamePlay.Instance.m_IsBonusTime)
		{
			m_nCheckCombo=0;
		}
		
		m_nCheckCombo++;	//combo
		
		//PetMatch
		if(0<count && IsShowScore){
			// The score uses only the last combine: its size times the number of combines, minus 1
			// when there are exactly two. Example: a last combine of 3, two combines and combo 2
			// give 3 * 2 - 1 = 5, GetScore(5) = 600, plus 600 * 20 / 100 = 120, for 720.
			int nCnt = combines[count-1].items.Count;
			if(combines[count-1].items[(nCnt-1)]!=null)
			{
				bool IsCheck = false;
				if(count==2){
					IsCheck = true;
				}
				
				int _nCnt = nCnt*count;
				if(IsCheck){
					_nCnt -= 1;
				}
				
				int _nScore = GetScore(_nCnt);
				_nScore += (_nScore*((m_nCheckCombo-1)*20)/100);
				bool _IsSpecial=false;
				// No score pops up when the last combine contains an item with a special image.
				for(int i=0; i<nCnt; i++)
				{
					int nSpecial = GamePlay.Instance.IsSpecialImgType(combines[count-1].items[i].defaultImage);
					if(0!=nSpecial)
					{
						_IsSpecial=true;
						break;
					}
				}
				
				if(!_IsSpecial){
					combines[count-1].items[(nCnt-1)].ShowScore(combines[count-1].items[(nCnt-1)].itemObject, _nScore);
				}
			}
		}
		
		// Destroying from the back keeps the remaining indices valid, and the caller's list, such
		// as LinkCombines, ends up empty.
		while (0 < count)
		{
			--count;
			combines[count].Destroy();
			combines.RemoveAt(count);
			
		}
		
		// LineSpecialBomb reads m_nRow and m_nCol here, before the wait below resets them.
		if(!IsSwapLineBomb){
			LineSpecialBomb();
		}
		
		GamePlay.Instance.m_IsAreaBreakBoss=false;
		
		// A cross piece is earned only when several combines were removed together
		// (m_IsCheckCross), m_nCheckCross is at least 5, and CheckCombine saw a row run and a
		// column run share a cell.
		if(m_IsCheckCross==true && 5<=m_nCheckCross && IsCrossing==true)
		{
			m_IsCross=true;
		}
		
		IsCrossing=false;
		
		m_IsCheckCross=false;
		m_nCheckCross=0;
		
		if(IsSound){
			SoundEffect.Instance.PlaySoundRandomVolume(SoundEffect.PetMatch, 0.2f);
		}
		
		//Special
		if(m_IsSpecialS){
			
			// Placement of a Special. Rows are walked from 0 upward. In each row the stay cell,
			// then the target cell, is used if it lies in that row, is not an empty square and
			// holds no item. While neither has been used, the RecordSpecial anchor is tried in
			// each row as well.
			bool IsCheck=false;
			for (int row=0; row<maxRow; row++){
				
				Square squaress = GetSquare(row, m_nStayCol);
				if( squaress!=null && squaress.type!=SquareType.empty && squaress.item==null )
				{
					if(row==m_nStayRow){
						// The inner loop matches only col == m_nStayCol, so it acts as a single
						// placement for that cell.
						for (int col = 0; col < maxCol; col++) {
							if(col==m_nStayCol){
								Square square = GetSquare(row, m_nStayCol);
								
								Item item = SpecialGenItem(square);
								item.DropIn(square);
								
								// Clearing all four coordinates makes later stay and target
								// lookups use -1, which GetSquare turns into null.
								m_nTargetRow=-1;
								m_nTargetCol=-1;
								m_nStayRow=-1;
								m_nStayCol=-1;
								
								IsCheck=true;
								m_IsSpecialS=false;
							}
						}
					}
				}
				
				// The target cell is tried after the stay cell in the same row.
				Square squaret = GetSquare(row, m_nTargetCol);
				if( squaret!=null && squaret.type!=SquareType.empty && squaret.item==null )
				{
					if(row==m_nTargetRow){
						for (int col = 0; col < maxCol; col++) {
							if(col==m_nTargetCol){
								Square square = GetSquare(row, m_nTargetCol);
								
								Item item = SpecialGenItem(square);
								item.DropIn(square);
								
								m_nTargetRow=-1;
								m_nTargetCol=-1;
								m_nStayRow=-1;
								m_nStayCol=-1;
								
								IsCheck=true;
								m_IsSpecialS=false;
							}
						}
					}
				}
				
				// Anchor fallback, tried only while no stay or target placement has happened.
				if(!IsCheck){
					Square squareSD = GetSquare(row, m_nSSCol);
					if( squareSD!=null && squareSD.type!=SquareType.empty && squareSD.item==null )
					{
						if(row==m_nSSRow){
							for (int col = 0; col < maxCol; col++) {
								if(col==m_nSSCol){
									Square square = GetSquare(row, m_nSSCol);
									
									Item item = SpecialGenItem(square);
									item.DropIn(square);
									
									m_nSSRow=-1;
									m_nSSCol=-1;
									m_IsSpecialS=false;
								}
							}
						}
					}
				}
			}
		}else if(m_IsCross){
			// Cross placement uses the same order, with nCrossRow and nCrossCol as the fallback
			// cell. SpecialGenItem builds the cross piece, and m_IsCross is cleared here after
			// each placement.
			bool IsCheck=false;
			for (int row=0; row<maxRow; row++){
				
				Square squaress = GetSquare(row, m_nStayCol);
				if( squaress!=null && squaress.type!=SquareType.empty && squaress.item==null )
				{
					if(row==m_nStayRow){
						for (int col = 0; col < maxCol; col++) {
							if(col==m_nStayCol){
								Square square = GetSquare(row, m_nStayCol);
								
								Item item = SpecialGenItem(square);
								item.DropIn(square);
								
								m_nTargetRow=-1;
								m_nTargetCol=-1;
								m_nStayRow=-1;
								m_nStayCol=-1;
								
								m_IsCross=false;
								IsCheck=true;
							}
						}
					}
				}
				
				Square squaret = GetSquare(row, m_nTargetCol);
				if( squaret!=null && squaret.type!=SquareType.empty && squaret.item==null )
				{
					if(row==m_nTargetRow){
						for (int col = 0; col < maxCol; col++) {
							if(col==m_nTargetCol){
								Square square = GetSquare(row, m_nTargetCol);
								
								Item item = SpecialGenItem(square);
								item.DropIn(square);
								
								m_nTargetRow=-1;
								m_nTargetCol=-1;
								m_nStayRow=-1;
								m_nStayCol=-1;
								
								m_IsCross=false;
								IsCheck=true;
							}
						}
					}
				}

				// Fallback to nCrossRow and nCrossCol, which are reset to -1 after a placement
				// there.
				if(!IsCheck){
					Square squareSD = GetSquare(row, nCrossCol);
					if( squareSD!=null && squareSD.type!=SquareType.empty && squareSD.item==null )
					{
						if(row==nCrossRow){
							for (int col = 0; col < maxCol; col++) {
								if(col==nCrossCol){
									Square square = GetSquare(row, nCrossCol);
									
									Item item = SpecialGenItem(square);
									item.DropIn(square);
									
									nCrossRow=-1;
									nCrossCol=-1;
									
									m_IsCross=false;
								}
							}
						}
					}
				}
			}

		}else if(m_nSpecial !=0){
			// Line piece with m_nSpecial 1. Columns are walked from 0. When the column of a free
			// stay or target cell is reached, the piece is placed at row m_nSRow of that column,
			// not at the stay or target row. Otherwise the anchor (m_nSRow, m_nSCol) is used.
			if(1==m_nSpecial){	//V
				bool IsCheck=false;
				for (int col = 0; col < maxCol; col++) {
					
					Square squaress = GetSquare(m_nStayRow, col);
					if( squaress!=null && squaress.type!=SquareType.empty && squaress.item==null )
					{
						if(col==m_nStayCol){
							for (int row=0; row<maxRow; row++){
								if(row==m_nSRow){
									Square square = GetSquare(m_nSRow, col);
									
									Item item = SpecialGenItem(square);
									item.DropIn(square);
									
									m_nTargetRow=-1;
									m_nTargetCol=-1;
									m_nStayRow=-1;
									m_nStayCol=-1;
									
									IsCheck=true;
								}
							}
						}
					}

					Square squaret = GetSquare(m_nTargetRow, col);
					if( squaret!=null && squaret.type!=SquareType.empty && squaret.item==null )
					{
						if(col==m_nTargetCol){
							for (int row=0; row<maxRow; row++){
								if(row==m_nSRow){
									Square square = GetSquare(m_nSRow, col);
									
									Item item = SpecialGenItem(square);
									item.DropIn(square);
									
									m_nTargetRow=-1;
									m_nTargetCol=-1;
									m_nStayRow=-1;
									m_nStayCol=-1;
									
									IsCheck=true;
								}
							}
						}
					}
					
					// Anchor fallback at (m_nSRow, m_nSCol), reset to -1 once used.
					if(!IsCheck){
						Square squareSD = GetSquare(m_nSRow, col);
						if( squareSD!=null && squareSD.type!=SquareType.empty && squareSD.item==null )
						{
							if(col==m_nSCol){
								for (int row=0; row<maxRow; row++){
									if(row==m_nSRow){
										Square square = GetSquare(m_nSRow, col);
										
										Item item = SpecialGenItem(square);
										item.DropIn(square);
										
										m_nSRow=-1;
										m_nSCol=-1;
									}
								}
							}
						}
					}
				}
			}else{		//H
				// Line piece with m_nSpecial 2. Rows are walked, and the piece goes to column
				// m_nSCol in the stay or target row when that cell is free, otherwise to the
				// anchor.
				bool IsCheck=false;
				for (int row=0; row<maxRow; row++){
					
					Square squaress = GetSquare(row, m_nStayCol);
					if( squaress!=null && squaress.type!=SquareType.empty && squaress.item==null )
					{
						if(row==m_nStayRow){
							for (int col = 0; col < maxCol; col++) {
								if(col==m_nSCol){
									Square square = GetSquare(row, m_nSCol);
									
									Item item = SpecialGenItem(square);
									item.DropIn(square);
									
									m_nTargetRow=-1;
									m_nTargetCol=-1;
									m_nStayRow=-1;
									m_nStayCol=-1;
									
									IsCheck=true;
								}
							}
						}
					}
					
					Square squaret = GetSquare(row, m_nTargetCol);
					if( squaret!=null && squaret.type!=SquareType.empty && squaret.item==null )
					{
						if(row==m_nTargetRow){
							for (int col = 0; col < maxCol; col++) {
								if(col==m_nSCol){
									Square square = GetSquare(row, m_nSCol);
									
									Item item = SpecialGenItem(square);
									item.DropIn(square);
									
									m_nTargetRow=-1;
									m_nTargetCol=-1;
									m_nStayRow=-1;
									m_nStayCol=-1;
									
									IsCheck=true;
								}
							}
						}
					}
					
					// Anchor fallback for this case, matching the row to m_nSRow.
					if(!IsCheck){
						Square squareSD = GetSquare(row, m_nSCol);
						if( squareSD!=null && squareSD.type!=SquareType.empty && squareSD.item==null )
						{
							if(row==m_nSRow){
								for (int col = 0; col < maxCol; col++) {
									if(col==m_nSCol){
										Square square = GetSquare(row, m_nSCol);
										
										Item item = SpecialGenItem(square);
										item.DropIn(square);
										
										m_nSRow=-1;
										m_nSCol=-1;
									}
								}
							}
						}
					}
				}
			}
		}
		
		// CheckCombine and LinkRemove both pass false, so on their paths this wait of fMakeTime
		// always runs.
		if(!_IsTimeCheck){
			yield return new WaitForSeconds(fMakeTime);
		}
		
		// A pending line blast adds a wait of 0.1 s times nMax. nMax comes from GetMaxRow of the
		// column when m_nCol is set, otherwise from GetMaxCol of the row, and a row-only blast is
		// forced to 1. Example: m_nCol 3 with GetMaxRow(3) returning 8 waits 0.8 s; m_nRow alone
		// waits 0.1 s.
		if(-1!=m_nRow || -1!=m_nCol)
		{
			int nMax=0;
			if(m_nCol!=-1)
			{
				nMax = MyInfo.Instance.GetMaxRow(m_nCol);
			}else{
				nMax = MyInfo.Instance.GetMaxCol(m_nRow);
			}
			
			if((m_nRow!=-1 && m_nCol==-1)){
				nMax=1;
			}
			
			m_nRow=-1;
			m_nCol=-1;
			
			m_nCheckRow=-1;
			m_nCheckCol=-1;
			
			float fDelay=0.1f;
			fDelay = 0.1f*nMax;
			
			yield return new WaitForSeconds(fDelay);
		}

		
		// SetEmptyDrop3 first drops items straight down into the holes, then SetEmptyDrop starts
		// the refill cycle for what remains.
		SetEmptyDrop3();
		SetEmptyDrop(fMakeTime);
		
		// The warp and particle effects held by GamePlay are destroyed once the pass reaches this
		// point.
		if(null!=GamePlay.m_WarpEff1){
			Destroy(GamePlay.m_WarpEff1);
		}
		if(null!=GamePlay.m_WarpEff2){
			Destroy(GamePlay.m_WarpEff2);
		}
		
		if(null!=GamePlay.m_ParticleEff1){
			Destroy(GamePlay.m_ParticleEff1);
		}
		if(null!=GamePlay.m_ParticleEff2){
			Destroy(GamePlay.m_ParticleEff2);
		}
	}
	#endregion

	#region Down
	/// <summary>
	/// Tells CheckEmptyDrop whether a diagonal slide from the upper right is possible. Scanning
	/// from the top row, it looks for a fillable square (normal, plate, block_emptyblock or
	/// block_emptynormal) with no item, whose neighbour at (row + 1, col + 1) holds an item that
	/// CanDropItemOut rejects. The column's highest CanDropItemOut row must be exactly row + 2, and
	/// (row, col + 1) must exist and not be empty. Example: a hole at (3, 2), an item at (4, 3),
	/// GetCheckBlockRow(2) == 5 and a non-empty square at (3, 3) give true.
	/// </summary>
	public bool IsCheckEmptyDropRight()
	{
		for (int row = maxRow-1; row >= 0; row--) {
			for (int col = 0; col < maxCol; col++) {
				Square square = GetSquare(row, col);
				if ( (SquareType.normal == square.type || 
                      SquareType.plate == square.type ||
				      SquareType.block_emptyblock == square.type ||
				      SquareType.block_emptynormal == square.type) ) {
					if (square.item==null) 
					{
						Square topRight = GetSquare(row+1, col+1);
						if (topRight!=null && topRight.item != null && !topRight.CanDropItemOut()) 
						{

							int nCheck = GetCheckBlockRow(col);
							if(nCheck==topRight.row+1)
							{
								Square top = GetSquare(topRight.row-1, topRight.col);
								if(top!=null && top.type!=SquareType.empty)
								{
									return true;
								}
							}
						}
					}
				}
			}
		}

		// Runs only when no slide was found. CheckEmptyDrop evaluates the slide checks in turn, so
		// the first one that runs and returns false consumes m_IsMakeChoco and makes the choco at
		// the square IsCheckChoco returns.
		if(GamePlay.Instance.m_IsMakeChoco)
		{
			GamePlay.Instance.m_IsMakeChoco=false;
			
			Square _sq = GamePlay.Instance.IsCheckChoco();
			if(_sq!=null){
				GamePlay.Instance.MakeChoco(_sq.row, _sq.col);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Mirror of IsCheckEmptyDropRight, using the item at (row + 1, col - 1) and the square at
	/// (row, col - 1).
	/// </summary>
	public bool IsCheckEmptyDropLeft()
	{
		for (int row = maxRow-1; row >= 0; row--) {
			for (int col = 0; col < maxCol; col++) {
				Square square = GetSquare(row, col);
				if ( (SquareType.normal == square.type ||
				      SquareType.plate == square.type || 
				      SquareType.block_emptyblock == square.type ||
				      SquareType.block_emptynormal == square.type) ){
					if (square.item==null) 
					{
						Square topLeft = GetSquare(row + 1, col-1);
						if (topLeft!=null && topLeft.item != null && !topLeft.CanDropItemOut()) 
						{
							int nCheck = GetCheckBlockRow(col);
							if(nCheck==topLeft.row+1)
							{
								Square top = GetSquare(topLeft.row-1, topLeft.col);
								if(top!=null && top.type!=SquareType.empty)
								{
									return true;
								}
							}
						}
					}
				}
			}
		}

		if(GamePlay.Instance.m_IsMakeChoco)
		{
			GamePlay.Instance.m_IsMakeChoco=false;
			
			Square _sq = GamePlay.Instance.IsCheckChoco();
			if(_sq!=null){
				GamePlay.Instance.MakeChoco(_sq.row, _sq.col);
			}
		}
		
		return false;
	}

	/// <summary>
	/// Looser form: the column's highest CanDropItemOut row only needs to be at least row + 1. The
	/// slide is also allowed when (row + 2, col + 1) is an empty square. Example: a hole at (3, 2),
	/// a stuck item at (4, 3), GetCheckBlockRow(2) == 6 and an empty square at (5, 3) give true.
	/// </summary>
	public bool IsCheckEmptyDropRight2()
	{
		for (int row = maxRow-1; row >= 0; row--) {
			for (int col = 0; col < maxCol; col++) {
				Square square = GetSquare(row, col);
				if ( (SquareType.normal == square.type ||
				      SquareType.plate == square.type ||
				      SquareType.block_emptyblock == square.type ||
				      SquareType.block_emptynormal == square.type) ){
					if (square.item==null) 
					{
						Square topRight = GetSquare(row + 1, col+1);
						if (topRight!=null && topRight.item != null && !topRight.CanDropItemOut()) 
						{
							int nCheck = GetCheckBlockRow(col);
							if(nCheck>=topRight.row)
							{

								Square top = GetSquare(topRight.row-1, topRight.col);
								Square bt=GetSquare(topRight.row+1, topRight.col);
								if(top!=null && top.type!=SquareType.empty)
								{
									return true;
								}

								if(bt!=null && bt.type==SquareType.empty){
									return true;
								}

							}

						}
					}
				}
			}
		}
		
		if(GamePlay.Instance.m_IsMakeChoco)
		{
			GamePlay.Instance.m_IsMakeChoco=false;
			
			Square _sq = GamePlay.Instance.IsCheckChoco();
			if(_sq!=null){
				GamePlay.Instance.MakeChoco(_sq.row, _sq.col);
			}
		}
		
		return false;
	}

	/// <summary>
	/// Mirror of IsCheckEmptyDropRight2, using (row + 1, col - 1) and the squares above and below
	/// it in column col - 1.
	/// </summary>
	public bool IsCheckEmptyDropLeft2()
	{
		for (int row = maxRow-1; row >= 0; row--) {
			for (int col = 0; col < maxCol; col++) {
				Square square = GetSquare(row, col);
				if ( (SquareType.normal == square.type ||
				      SquareType.plate == square.type || 
				      SquareType.block_emptyblock == square.type ||
				      SquareType.block_emptynormal == square.type) ){
					if (square.item==null) 
					{
						Square topLeft = GetSquare(row + 1, col-1);
						if (topLeft!=null && topLeft.item != null && !topLeft.CanDropItemOut()) 
						{
							int nCheck = GetCheckBlockRow(col);
							if(nCheck>=topLeft.row)
							{

								Square top = GetSquare(topLeft.row-1, topLeft.col);
								Square bt=GetSquare(topLeft.row+1, topLeft.col);
								if(top!=null && top.type!=SquareType.empty)
								{
									return true;
								}

								if(bt!=null && bt.type==SquareType.empty){
									return true;
								}
								
							}
						}
					}
				}
			}
		}
		
		if(GamePlay.Instance.m_IsMakeChoco)
		{
			GamePlay.Instance.m_IsMakeChoco=false;
			
			Square _sq = GamePlay.Instance.IsCheckChoco();
			if(_sq!=null){
				GamePlay.Instance.MakeChoco(_sq.row, _sq.col);
			}
		}
		
		return false;
	}

	/// <summary>
	/// Final check in CheckEmptyDropDown: a normal square with no item whose diagonal neighbour one
	/// row up, left or right, holds an item that CanDropItemOut rejects. Unlike the four checks
	/// above, it ignores plate and block_empty squares and skips the column test; a true result
	/// sends the cycle round again.
	/// </summary>
	public bool IsCheckEmptyDrop()
	{
		for (int row = maxRow-1; row >= 0; row--) {
			for (int col = 0; col < maxCol; col++) {
				Square square = GetSquare(row, col);
				if (SquareType.normal == square.type && square.item==null) {
					
					Square topLeft = GetSquare(row+1, col-1);
					if (topLeft!=null && topLeft.item != null && !topLeft.CanDropItemOut()) 
					{
						return true;
					}
					
					Square topRight = GetSquare(row+1, col+1);
					if (topRight!=null && topRight.item != null && !topRight.CanDropItemOut()) 
					{
						return true;
					}
				}
			}
		}

		if(GamePlay.Instance.m_IsMakeChoco)
		{
			GamePlay.Instance.m_IsMakeChoco=false;
			
			Square _sq = GamePlay.Instance.IsCheckChoco();
			if(_sq!=null){
				GamePlay.Instance.MakeChoco(_sq.row, _sq.col);
			}
		}
		
		return false;
	}

	/// <summary>
	/// Straight fall. For every square that can take an item, from row 0 upward, the nearest
	/// movable item above it in the same column drops in, unless a square failing
	/// CanMoveItemThrough comes first or an empty square lies in between. Example: a hole at (2,
	/// c), nothing movable at (3, c) and an item at (4, c): the item drops to (2, c) unless rows 2
	/// to 4 of column c include an empty square.
	/// </summary>
	public void SetEmptyDrop3()
	{
		for (int row = 0; row < maxRow; row++) {
			for (int col = 0; col < maxCol; col++) {
				Square cs = GetSquare(row, col);
				if (cs.CanMoveItemIn()) {
					
					for (int z = row+1; z < maxRow; z++) {
						Square ns = GetSquare(z, col);
						if (!ns.CanMoveItemThrough()) 
						{
							break;
						}
						if (ns.CanMoveItemOut()) 
						{
							if(IsCheckEmptySquare(row, ns.row, col)==false)
							{
								ns.item.DropIn(GetSquare(row, col));
								ns.item = null;
								break;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// True when any square from row nSRow to nERow inclusive in column nCol is SquareType.empty,
	/// false otherwise. Example: rows 2 to 4 with row 3 empty give true, which blocks the fall
	/// through it.
	/// </summary>
	private bool IsCheckEmptySquare(int nSRow, int nERow, int nCol)
	{
		bool IsCheck=false;
		
		for(int i=nSRow; i<=nERow; i++)
		{
			Square square = GetSquare(i, nCol);
			if(square.type==SquareType.empty)
			{
				return true;
			}
		}
		
		return IsCheck;
	}
		

	public void SetEmptyDrop(float fTime)
	{
		StartCoroutine(CheckEmptyDrop(fTime));
	}

	/// <summary>
	/// Works out how many refill waves are needed, then spawns them 0.1 s apart. Each column is
	/// walked down from the top until a square that CanDropItemOut is reached. Each open square
	/// above it raises m_nCheckDropCnt to GetMaxRow(col) + 1 - row, or sets it to 1 when the square
	/// at row + 1 is an empty square. Example: GetMaxRow 8 and an open square at row 6 give 9 - 6 =
	/// 3 waves.
	/// </summary>
	IEnumerator OnMakeEmptyDropDown()
	{
		m_nCheckDropCnt=-1;

		for (int col = 0; col < maxCol; col++) {
			for (int row = maxRow-1; row >= 0; row--) {
				
				Square square = GetSquare(row, col);
				if (square.CanDropItemOut()) {
					break;
				}
				if (square.CanMoveItemIn()) {
					
					int nMaxRow = MyInfo.Instance.GetMaxRow(col)+1; //STAGE 1 map Height

					if( m_nCheckDropCnt<(nMaxRow-row) )
					{
						Square _s = GetSquare(row+1, col);
						if(_s!=null && SquareType.empty==_s.type){
							m_nCheckDropCnt=1;
						}else{
							m_nCheckDropCnt=(nMaxRow-row);	//STAGE 1 map Height						
						}
					}
				}
			}
		}

		// Seeds the colour-cycling cursor in GetItemPosition from the wave count.
		m_nItemCnt=m_nCheckDropCnt;

		// Each wave adds at most one new item per column, and passes the wave count on as nCheck
		// for GetItemPosition's selection.
		for (int i = 0; i < m_nCheckDropCnt; i++) {
			MakeItemBlock(m_nCheckDropCnt);
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// Keeps the count at least 1 for the waits that are scaled by it.
		if(0>=m_nCheckDropCnt){
			m_nCheckDropCnt=1;
		}
	}
	
	/// <summary>
	/// One refill wave. In each column, the topmost open square above any CanDropItemOut square
	/// gets a new item from GetItemPosition, which is then sent on to its landing square. That is
	/// the lowest open square (GetEmptySquare) when nothing in the column can drop out, otherwise
	/// the lowest open square above the first CanDropItemOut square from the top (GetEmptySquare2).
	/// </summary>
	private void MakeItemBlock(int nCheck)
	{
		for (int col = 0; col < maxCol; col++) {
			for (int row = maxRow-1; row >= 0; row--) {
				
				Square square = GetSquare(row, col);
				
				if (square.CanDropItemOut()) {
					break;
				}
			
				if (square.CanMoveItemIn()) {

					if(0>= m_nCheckDropCnt){
						m_nCheckDropCnt=1;
					}
					Item item = GetItemPosition(square, 1, nCheck);
					// DropIn2 places the item in the top open square first; the DropIn calls below
					// carry it on and clear square.item.
					item.DropIn2(square);

					Square _sq = GetEmptySquare(col);
					if( _sq!=null ){
						// GetEmptySquare may stop below other items, so IsEmptySquare confirms
						// that no square in the column can drop out before the item is sent there.
						bool IsEmpty = IsEmptySquare(_sq.col);
						if(IsEmpty)
						{
							square.item.DropIn(_sq);
							square.item = null;
						}else{
							Square _sq2 = GetEmptySquare2(col);
							if( _sq2!=null ){
								square.item.DropIn(_sq2);
								square.item = null;
							}
						}
					}else{
						Square _sq2 = GetEmptySquare2(col);
						if( _sq2!=null ){
							square.item.DropIn(_sq2);
							square.item = null;
						}
					}
					// Only one item per column per wave.
					break;
				
				}
			
			}
		}
	}

	/// <summary>
	/// True when no square in the column passes CanDropItemOut.
	/// </summary>
	private bool IsEmptySquare(int nCol)
	{
		bool IsCheck=true;
		
		for (int row = 0; row < maxRow; row++) {
			Square square = GetSquare(row, nCol);
			
			if (square.CanDropItemOut()) {
				IsCheck = false;
			}
		}
		
		return IsCheck;
	}

	/// <summary>
	/// Walks up from row 0 and returns the first square that can take an item, or null if a
	/// CanDropItemOut square comes first.
	/// </summary>
	private Square GetEmptySquare(int nCol)
	{
		Square _sq = null;

		for (int row = 0; row < maxRow; row++) {
			Square square = GetSquare(row, nCol);
			
			if (square.CanDropItemOut()) {
				break;
			}
			
			if (square.CanMoveItemIn()) {
				_sq = square;
				break;
			}
		}

		return _sq;
	}
	
	/// <summary>
	/// Walks down from the top and returns the last open square seen before the first
	/// CanDropItemOut square, which is the lowest open square of the top gap. Example: rows 8 to 5
	/// open and an item that can drop out at row 4 give row 5.
	/// </summary>
	private Square GetEmptySquare2(int nCol)
	{
		Square _sq = null;
		
		for (int row = maxRow-1; row >= 0; row--) {
			Square square = GetSquare(row, nCol);
			
			if (square.CanDropItemOut()) {
				break;
			}
			
			if (square.CanMoveItemIn()) {
				_sq = square;
			}
		}
		
		return _sq;
	}

	private void SetEmptyDropDown()
	{
		StartCoroutine("CheckEmptyDropDown");
	}

	/// <summary>
	/// End of a refill cycle. It waits 0.2 s per wave, capped at 0.5 s, then starts another cycle
	/// if a diagonal fill is still possible, or otherwise looks for new runs. When none appear, the
	/// board has settled: the boss attack, win check, input unblock and combo sound follow and the
	/// combo is reset. If CheckCombine does find runs, its RemoveCombines leads back here through
	/// SetEmptyDrop, so m_nCheckCombo keeps growing across a cascade.
	/// </summary>
	IEnumerator CheckEmptyDropDown()
	{		
		GamePlay.Instance.IsItemUse2=false;
		
		GamePlay.Instance.m_IsAreaBreakBoss=false;
		
		float fDelay = 0.2f;

		// Example: 2 waves wait 0.4 s; 3 waves would give 0.6 s and are capped to 0.5 s.
		fDelay *= m_nCheckDropCnt;

		if(fDelay<=0){
			fDelay=0f;
		}

		if(0.5f<=fDelay){
			fDelay=0.5f;
		}
		
		yield return new WaitForSeconds(fDelay);
		
		if( IsCheckEmptyDrop() )
		{
			m_nCheckDropCnt=0;
			SetEmptyDrop(0);
		}else{
			// Cleared so that the next link batch may fire a cross piece again.
			IsLinkCheck=false;

			if(!CheckCombine()){

				if(GamePlay.Instance.m_IsMakeBossAttack)
				{
					GamePlay.Instance.m_IsMakeBossAttack=false;
					GamePlay.Instance.StartMakeBossAttack();
					
					// An extra second is waited when the boss attack applies, before the win
					// check.
					if(GamePlay.Instance.IsCheckBossAttack)
					{
						yield return new WaitForSeconds(1f);
					}
				}
				
				GamePlay.Instance.CheckWin();
				GamePlay.Instance.BlockInput(false);

				// Combo sounds start from the fourth pass: nCombo = m_nCheckCombo - 3, capped at
				// 8, and the sound index is nCombo - 1. Example: combo 5 plays index 1; combo 12
				// gives 9, capped to 8, so index 7; a combo of 3 or less plays nothing.
				int nCombo = m_nCheckCombo-3;
				if(8<nCombo)
				{
					nCombo = 8;
				}
				
				if(0<nCombo){
					SoundEffect.Instance.PlaySound(SoundEffect.Combo, (nCombo-1), false);
				}
				
				m_nCheckCombo=0;
			}
		}
	}

	/// <summary>
	/// Performs the slide found by IsCheckEmptyDropLeft. Scanning rows from the top and columns
	/// from the right, it moves the item at (row + 1, col - 1) into the empty square with DropIn3
	/// under the same conditions, then runs SetEmptyDrop3 so that other items fall straight after
	/// it.
	/// </summary>
	void CheckEmptyDropLeft_()
	{
		bool IsCheck=false;
		
		for (int row = maxRow-1; row >= 0; row--) {
			
			for (int col = maxCol-1; col >= 0; col--) {
				Square square = GetSquare(row, col);
				
				// && binds tighter than ||, so !IsCheck gates only normal squares. After the first
				// slide, normal squares are skipped, but plate and block_empty squares can still
				// take further slides in this call. The break leaves only the column loop, so the
				// scan continues with the next row.
				if ( !IsCheck && SquareType.normal == square.type || 
				    (SquareType.plate == square.type ||
				     SquareType.block_emptyblock == square.type ||
				     SquareType.block_emptynormal == square.type)) {
					if (square.item==null) {
						Square topLeft = GetSquare(row + 1, col-1);
						
						if (topLeft!=null && topLeft.item != null && !topLeft.CanDropItemOut()) 
						{

							int nCheck = GetCheckBlockRow(col);
							if(nCheck==topLeft.row+1)
							{
								Square top = GetSquare(topLeft.row-1, topLeft.col);
								if(top.type!=SquareType.empty)
								{
									if(topLeft.item == null)
									{
										continue;
									}else{
										Square _su = GetSquare(row, col);
										if(_su.item != null)
										{
											continue;
										}
									}
									
									topLeft.item.DropIn3(GetSquare(row, col));
									topLeft.item = null;
									
									IsCheck=true;
									break;
								}
							}
						}
					}
				}
			}
		}
		SetEmptyDrop3();
		
		IsDropLeft = false;
	}

	/// <summary>
	/// Performs the looser slide of IsCheckEmptyDropLeft2. The item at (row + 1, col - 1) moves in
	/// when (row + 2, col - 1) is an empty square, or else when (row, col - 1) is not one, followed
	/// by a straight fall.
	/// </summary>
	void SetEmptyDropLeft2()
	{
		bool IsCheck=false;
		
		for (int row = maxRow-1; row >= 0; row--) {
			
			for (int col = maxCol-1; col >= 0; col--) {
				Square square = GetSquare(row, col);
				
				if ( !IsCheck && SquareType.normal == square.type || 
				    (SquareType.plate == square.type ||
				     SquareType.block_emptyblock == square.type ||
				     SquareType.block_emptynormal == square.type)) {
					if (square.item==null) {
						Square topLeft = GetSquare(row + 1, col-1);
						
						if (topLeft!=null && topLeft.item != null && !topLeft.CanDropItemOut()) 
						{

							int nCheck = GetCheckBlockRow(col);
							if(nCheck>=topLeft.row)
							{

								Square bt=GetSquare(topLeft.row+1, topLeft.col);
								if( bt!= null && bt.type==SquareType.empty){
									if(topLeft.item == null)
									{
										continue;
									}else{
										Square _su = GetSquare(row, col);
										if(_su.item != null)
										{
											continue;
										}
									}
									
									topLeft.item.DropIn3(GetSquare(row, col));
									topLeft.item = null;
									
									IsCheck=true;
									break;
								}

								Square top = GetSquare(topLeft.row-1, topLeft.col);
								if(top.type!=SquareType.empty)
								{
									if(topLeft.item == null)
									{
										continue;
									}else{
										Square _su = GetSquare(row, col);
										if(_su.item != null)
										{
											continue;
										}
									}
									
									topLeft.item.DropIn3(GetSquare(row, col));
									topLeft.item = null;
									
									IsCheck=true;
									break;
								}
							}
						}
					}
				}
			}
		}
		SetEmptyDrop3();
		
		IsDropLeft = false;
	}

	/// <summary>
	/// Mirror of CheckEmptyDropLeft_, moving the item at (row + 1, col + 1) instead.
	/// </summary>
	void CheckEmptyDropRight_()
	{
		bool IsCheck=false;
		
		for (int row = maxRow-1; row >= 0; row--) {
			
			for (int col = maxCol-1; col >= 0; col--) {
				Square square = GetSquare(row, col);
				
				if ( !IsCheck && SquareType.normal == square.type || 
				    (SquareType.plate == square.type ||
				     SquareType.block_emptyblock == square.type ||
				     SquareType.block_emptynormal == square.type)){
					if (square.item==null) {
						Square topRight = GetSquare(row + 1, col+1);
						
						if (topRight!=null && topRight.item != null && !topRight.CanDropItemOut()) 
						{

							int nCheck = GetCheckBlockRow(col);
							if(nCheck==topRight.row+1)
							{
								Square top = GetSquare(topRight.row-1, topRight.col);
								if(top.type!=SquareType.empty)
								{
									if(topRight.item == null)
									{
										continue;
									}else{
										Square _su = GetSquare(row, col);
										if(_su.item != null)
										{
											continue;
										}
									}
									
									topRight.item.DropIn3(GetSquare(row, col));
									topRight.item = null;
									
									IsCheck=true;
									break;
								}
							}
						}
					}
				}
			}
		}
		SetEmptyDrop3();
		
		IsDropRight = false;
	}

	/// <summary>
	/// Mirror of SetEmptyDropLeft2, using the item at (row + 1, col + 1) and the squares above and
	/// below it in column col + 1.
	/// </summary>
	void SetEmptyDropRight2()
	{
		bool IsCheck=false;
		
		for (int row = maxRow-1; row >= 0; row--) {
			
			for (int col = maxCol-1; col >= 0; col--) {
				Square square = GetSquare(row, col);
				
				if ( !IsCheck && SquareType.normal == square.type || 
				    (SquareType.plate == square.type ||
				     SquareType.block_emptyblock == square.type ||
				     SquareType.block_emptynormal == square.type)){
					if (square.item==null) {
						Square topRight = GetSquare(row + 1, col+1);
						
						if (topRight!=null && topRight.item != null && !topRight.CanDropItemOut()) 
						{
							
							int nCheck = GetCheckBlockRow(col);
							if(nCheck>=topRight.row)
							{

								Square bt=GetSquare(topRight.row+1, topRight.col);
								if( bt!= null && bt.type==SquareType.empty){
									if(topRight.item == null)
									{
										continue;
									}else{
										Square _su = GetSquare(row, col);
										if(_su.item != null)
										{
											continue;
										}
									}
									
									topRight.item.DropIn3(GetSquare(row, col));
									topRight.item = null;
									
									IsCheck=true;
									break;
								}

								Square top = GetSquare(topRight.row-1, topRight.col);
								if(top.type!=SquareType.empty)
								{
									if(topRight.item == null)
									{
										continue;
									}else{
										Square _su = GetSquare(row, col);
										if(_su.item != null)
										{
											continue;
										}
									}
									
									topRight.item.DropIn3(GetSquare(row, col));
									topRight.item = null;
									
									IsCheck=true;
									break;
								}
							}
						}
					}
				}
			}
		}
		SetEmptyDrop3();
		
		IsDropRight = false;
	}


	/// <summary>
	/// One refill cycle. It spawns waves, waits 0.1 s per wave, and then tries at most one kind of
	/// diagonal slide. Every branch clears m_IsDropping before starting the next cycle, so the next
	/// call is not ignored.
	/// </summary>
	IEnumerator CheckEmptyDrop(float fTime)
	{
		// A call that arrives while m_IsDropping is set ends without doing anything.
		if( !m_IsDropping )
		{
			m_IsDropping=true;
			
			// StartCoroutine runs OnMakeEmptyDropDown up to its first wait before returning, so
			// m_nCheckDropCnt and the first wave are ready when read below. Example: 3 waves give
			// a 0.3 s wait, covering the 0.1 s spacing of the remaining two.
			StartCoroutine( "OnMakeEmptyDropDown" );
			
			float _fDelay = 0.1f;
			
			if(0>=m_nCheckDropCnt){
				m_nCheckDropCnt=1;
			}
			
			_fDelay *= m_nCheckDropCnt;
			// After the wait, slides are tried in a fixed order: right, left, then the looser
			// right and left forms. The first that applies is performed and a new cycle starts at
			// once with SetEmptyDrop(0); when none applies, the cycle ends in CheckEmptyDropDown.
			yield return new WaitForSeconds(_fDelay);
			
			//Block
			if( !IsDropLeft && IsCheckEmptyDropRight() )
			{
				m_IsDropping=false;
				IsDropRight=true;
				CheckEmptyDropRight_();
				SetEmptyDrop(0);
			}else if( !IsDropRight && IsCheckEmptyDropLeft() )
			{
				m_IsDropping=false;
				IsDropLeft=true;
				CheckEmptyDropLeft_();
				SetEmptyDrop(0);
			}else if( !IsDropLeft && !IsDropRight && IsCheckEmptyDropRight2() )
			{
				m_IsDropping=false;
				SetEmptyDropRight2();
				SetEmptyDrop(0);
			}else if( !IsDropLeft && !IsDropRight && IsCheckEmptyDropLeft2() )
			{
				m_IsDropping=false;
				SetEmptyDropLeft2();
				SetEmptyDrop(0);

			}else{
				m_IsDropping=false;
				SetEmptyDropDown();
			}

		}

	}

	/// <summary>
	/// Highest row in the column whose square passes CanDropItemOut, or -1 if none does. Example:
	/// if only rows 0 to 4 pass, the result is 4.
	/// </summary>
	int GetCheckBlockRow(int _nCol)
	{
		for(int i=maxRow-1; i>=0; i--)
		{
			Square square = GetSquare(i, _nCol);
			if(square.CanDropItemOut())
			{
				return i;
			}
		}

		return -1;
	}
	#endregion
	
	// find move that can make combintation
	public List<Item> FindNextMove()
	{
		// Looks for one swap that would make three in a line and returns the items of that type
		// involved: three, or up to four for the four-neighbour form. Types, rows and columns are
		// tried in order, and the first hit is returned. The result is the nextMoveItems field
		// itself, so the next call clears it; an empty list means no move was found.
		nextMoveItems.Clear();
		for (int typeInt = 0; typeInt < System.Enum.GetNames(typeof(ItemType)).Length; typeInt++)
		{
			for (int row = 0; row < maxRow; row++) // Row
			{
				for (int col = 0; col < maxCol; col++) // Column
				{
					Square square = GetSquare(row, col);
					// Cells that cannot give up their item, and glass, glass2 and bossattack1
					// squares, are never used as the centre of a pattern.
					if (!square.CanMoveItemOut())
					{
						nextMoveItems.Clear();
					}
					else if( square.type==SquareType.block_glass )
					{
						nextMoveItems.Clear();
					}
					else if( square.type==SquareType.block_glass2 )
					{
						nextMoveItems.Clear();
					}
					else if( square.type==SquareType.block_bossattack1 )
					{
						nextMoveItems.Clear();
					}
					else
					{
						// Pattern: items at (row - 1, col), (row, col - 1) and (row, col - 2). The
						// two in the row already line up with this cell, so bringing the item at
						// (row - 1, col) into (row, col) would complete three.
						if (col > 1 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						// A count of exactly three means every position matched; a partial list is
						// cleared before the next attempt.
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Each line pattern is tried four times: glass and glass2 are first
						// excluded everywhere, then tolerated on the third cell, then on the
						// second, then on both. In these line patterns the first-listed cell is
						// always held to the glass rule, and bossattack1 is excluded in every
						// attempt.
						if (col > 1 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 1 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 1 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Same shape with (row + 1, col) as the first cell.
						if (col > 1 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 1 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 1 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 1 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Mirror to the right: (row - 1, col) with (row, col + 1) and (row, col +
						// 2).
						if (col < maxCol - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// (row + 1, col) with (row, col + 1) and (row, col + 2).
						if (col < maxCol - 2 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Column forms: (row, col + 1) with (row + 1, col) and (row + 2, col); the
						// side item would move into (row, col) to complete the column.
						if (col < maxCol - 1 && row < maxRow - 2)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && row < maxRow - 2)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && row < maxRow - 2)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && row < maxRow - 2)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// (row, col + 1) with (row - 1, col) and (row - 2, col).
						if (col < maxCol - 1 && row > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && row > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && row > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && row > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// (row, col - 1) with (row + 1, col) and (row + 2, col).
						if (col > 0 && row < maxRow - 2)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 0 && row < maxRow - 2)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 0 && row < maxRow - 2)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 0 && row < maxRow - 2)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// (row, col - 1) with (row - 1, col) and (row - 2, col).
						if (col > 0 && row > 1)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 0 && row > 1)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 0 && row > 1)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col > 0 && row > 1)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// In-line forms: (row, col - 1) with (row, col + 1) and (row, col + 2), so
						// moving the item at col - 1 into this cell completes the row. The test
						// here is 3 <= Count, which for three positions is the same as == 3.
						if (col < maxCol - 2 && col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 2 && col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col + 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// (row, col + 1) with (row, col - 1) and (row, col - 2).
						if (col < maxCol - 1 && col > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && col > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && col > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (col < maxCol - 1 && col > 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row, col - 2);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Column in-line forms: (row + 1, col) with (row - 1, col) and (row - 2,
						// col).
						if (row < maxRow - 1 && row > 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 1 && row > 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 1 && row > 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 1 && row > 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row - 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// (row - 1, col) with (row + 1, col) and (row + 2, col).
						if (row < maxRow - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 2 && row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
							square = GetSquare(row + 2, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Four-neighbour form: any three of the four adjacent cells holding this
						// type count, so the list can hold four items.
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3<=nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						// Three-neighbour forms follow, each tried with glass tolerated on
						// different cells: (row + 1) with both sides, then (row - 1) and (row + 1)
						// with col + 1, then (row - 1) with both sides, then (row - 1) and (row +
						// 1) with col - 1.
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col < maxCol - 1)
						{
							square = GetSquare(row, col + 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
						
						if (row > 0)
						{
							square = GetSquare(row - 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (row < maxRow - 1)
						{
							square = GetSquare(row + 1, col);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if (col > 0)
						{
							square = GetSquare(row, col - 1);
							if (square.CanMoveItemOut() && (int)square.item.type == typeInt)
							{
								if( square.type!=SquareType.block_glass &&
								   square.type!=SquareType.block_glass2 &&
								   square.type!=SquareType.block_bossattack1){
									nextMoveItems.Add(square.item);
								}
							}
						}
						if(3==nextMoveItems.Count)
						{
							return nextMoveItems;
						}
						
						nextMoveItems.Clear();
					}
				}
			}
		}
		
		// Reached only when no pattern matched for any type; the list was cleared after the last
		// attempt, so it is returned empty.
		return nextMoveItems;
	}

	/// <summary>
	/// Tears down the board: each square removes its own objects, Tile sprites under Panel are
	/// destroyed and the list is emptied. GetSquare must not be called again until LoadMap rebuilds
	/// the squares.
	/// </summary>
	public void RemoveMap()
	{
		for (int i = 0; i < squares.Count; i++) {
			squares[i].RemoveAllObjects();
		}
		
		RemoveTile();
		squares.Clear();
	}
	
	private void RemoveTile()
	{
		GameObject obj = GameObject.Find("Panel");
		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
		
		if ( null != sprites)
		{
			for ( int i = 0 ; i < sprites.Length ; ++i)
			{
				// The name is split on '_'; a name without '_' stays whole, so a sprite named
				// exactly Tile is destroyed too.
				string[] name = sprites[i].name.Split('_');
				if ( name[0].CompareTo("Tile") == 0 )
				{
					Destroy(sprites[i].gameObject);
				}
			}
			
		}
	}

	/// <summary>
	/// Queues the item at (_row, _col) as its own single-item combine for LinkRemove, ignoring a
	/// missing square or item. The first cross piece queued since IsLinkCheck was last cleared
	/// fires AreaSpecial with false as its second argument.
	/// </summary>
	public void LinkCheckCombine(int _row, int _col)
	{
		List<Item> items = new List<Item>();

		Square _square = GetSquare(_row, _col);
		if(_square==null){
			return;
		}

		if(_square.item==null){
			return;
		}
		
		if(!IsLinkCheck)
		{
			char[] cImage = new char[1]{'-'};
			string[] strImage = _square.item.itemObject.itemScript.defaultImage.Split(cImage);
			if(1<strImage.Length)
			{
				if(strImage[1].CompareTo("Cross")==0)
				{
					IsLinkCheck=true;
					GamePlay.Instance.AreaSpecial(_square.item.itemObject, false, false);
				}
			}
		}

		items.Add(_square.item);

		Combine combine = new Combine();
		combine.AddItems(items);
		LinkCombines.Add(combine);
		items.Clear();
	}
	
	/// <summary>
	/// Same as LinkCheckCombine, except that a cross piece fires AreaSpecial with true as its
	/// second argument.
	/// </summary>
	public void LinkCheckCombine2(int _row, int _col)
	{
		List<Item> items = new List<Item>();

		Square _square = GetSquare(_row, _col);
		if(_square==null){
			return;
		}

		if(_square.item==null){
			return;
		}
		
		if(!IsLinkCheck)
		{
			char[] cImage = new char[1]{'-'};
			string[] strImage = _square.item.itemObject.itemScript.defaultImage.Split(cImage);
			if(1<strImage.Length)
			{
				if(strImage[1].CompareTo("Cross")==0)
				{
					IsLinkCheck=true;
					GamePlay.Instance.AreaSpecial(_square.item.itemObject, true, false);
				}
			}
		}
		
		items.Add(_square.item);

		Combine combine = new Combine();
		combine.AddItems(items);
		LinkCombines.Add(combine);
		items.Clear();
	}

	/// <summary>
	/// Removes everything queued by the LinkCheckCombine calls in a single RemoveCombines pass.
	/// _IsCheck is true unless a crossing is pending, which keeps m_IsCheckCross unset for link
	/// removals without one.
	/// </summary>
	public void LinkRemove(float fMakeTime, bool IsShowScore, bool IsSound)
	{
		if(LinkCombines.Count==0){
			return;
		}

		GamePlay.Instance.UnHint();

		bool _IsCheck=true;

		if(IsCrossing){
			_IsCheck=false;
		}

		StartCoroutine(RemoveCombines(LinkCombines,_IsCheck,false,fMakeTime,IsShowScore, IsSound));
		// RemoveCombines has already emptied the list before StartCoroutine returned; Clear leaves
		// it empty for the next batch either way.
		LinkCombines.Clear();
	}

	/// <summary>
	/// Fires the pending row blast through LineASpecial with m_nCheckCol, and the column blast
	/// through LineBSpecial with m_nCheckRow; -1 means no blast. The fourth argument is true unless
	/// GamePlay.Instance.IsEnd is set.
	/// </summary>
	public void LineSpecialBomb()
	{
		if(-1!=m_nRow){

			if(!GamePlay.Instance.IsEnd){
				GamePlay.Instance.LineASpecial(m_nRow, m_nCheckCol, 0, true, true);
			}else{
				GamePlay.Instance.LineASpecial(m_nRow, m_nCheckCol, 0, false, true);
			}
		}
		
		if(-1!=m_nCol){
			if(!GamePlay.Instance.IsEnd){
				GamePlay.Instance.LineBSpecial(m_nCol, m_nCheckRow, 0, true, true);
			}else{
				GamePlay.Instance.LineBSpecial(m_nCol, m_nCheckRow, 0, false, true);
			}
		}
	}

	/// <summary>
	/// Checks the three items in order and handles only the first whose image's second '-' part is
	/// Cross. Its type goes to m_nCheckCrossColor, which the generators' cross branch reads, and
	/// AreaSpecial fires on it. Returns whether such an item was found.
	/// </summary>
	private bool IsCheckCross(ItemObject obj1, ItemObject obj2, ItemObject obj3)
	{
		char[] cImage = new char[1]{'-'};
		string[] strImage = obj1.itemScript.defaultImage.Split(cImage);
		if(1<strImage.Length)
		{
			if(strImage[1].CompareTo("Cross")==0)
			{
				m_nCheckCrossColor = (int)obj1.itemScript.type;
				GamePlay.Instance.AreaSpecial(obj1, false, true);
				
				return true;
			}
		}

		string[] strImage2 = obj2.itemScript.defaultImage.Split(cImage);
		if(1<strImage2.Length)
		{
			if(strImage2[1].CompareTo("Cross")==0)
			{
				m_nCheckCrossColor = (int)obj2.itemScript.type;
				GamePlay.Instance.AreaSpecial(obj2, false, true);
				
				return true;
			}
		}

		string[] strImage3 = obj3.itemScript.defaultImage.Split(cImage);
		if(1<strImage3.Length)
		{
			if(strImage3[1].CompareTo("Cross")==0)
			{
				m_nCheckCrossColor = (int)obj3.itemScript.type;
				GamePlay.Instance.AreaSpecial(obj3, false, true);
				
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Turns a run length into pending special state read by the generators and RemoveCombines.
	/// Exactly four records a line special with its direction, colour and anchor; five or more
	/// records a Special with its anchor; three records nothing. Example: a vertical run of four
	/// whose first item is named Item2 gives m_nSpecial 2 and m_nColor 2.
	/// </summary>
	private void RecordSpecial(int nCnt, int nHor, string strName, int _nRow, int _nCol)
	{
		if(nCnt==4)
		{
			m_nSRow=_nRow;
			m_nSCol=_nCol;
			
			if(nHor==1){
				m_nSpecial=1;
			}else{
				m_nSpecial=2;
			}
			
			// Only the names Item1 to Item6 set a colour; any other name leaves m_nColor as it
			// was.
			if(strName.CompareTo("Item1")==0){
				m_nColor=1;
			}else if(strName.CompareTo("Item2")==0){
				m_nColor=2;
			}else if(strName.CompareTo("Item3")==0){
				m_nColor=3;
			}else if(strName.CompareTo("Item4")==0){
				m_nColor=4;
			}else if(strName.CompareTo("Item5")==0){
				m_nColor=5;
			}else if(strName.CompareTo("Item6")==0){
				m_nColor=6;
			}
			
		}else if(nCnt>=5)
		{
			// m_nSpecial is left unchanged, so a four recorded earlier in the same scan stays
			// pending alongside the Special.
			m_IsSpecialS=true;
			
			m_nSSRow=_nRow;
			m_nSSCol=_nCol;
		}
	}
}
