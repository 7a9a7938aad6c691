using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller of one level in the scene "Main": input and swaps, specials, hints, the end of a
/// turn and the result. Map calls into it through Instance.
/// </summary>
public class GamePlay : MonoBehaviour
{
	public static GamePlay Instance;

	// swap effects, destroyed by Map after a removal
	public static GameObject m_WarpEff1;
	public static GameObject m_WarpEff2;
	public static GameObject m_ParticleEff1;
	public static GameObject m_ParticleEff2;

	public Item selectedItem;
	public bool IsEnd=false;
	public bool m_IsBonusTime=false;

	// moves left and the running score of the level
	public int m_nMoveCnt=0;
	public int m_nScore=0;

	private bool m_IsBlockInput=false;
	// the board settled: look for a move left
	private bool m_IsCheckMove=false;
	private float m_fInputTime=0f;
	private List<Item> m_HintItems=new List<Item>();

	private UILabel m_LabelMove;
	private UILabel m_LabelScore;
	private UILabel[] m_LabelMission=new UILabel[3];
	private UILabel m_LabelBlock;

	private const float HINT_TIME=5f;
	private const float SWAP_TIME=0.2f;

	//obstacles, boosters, bonus turn
	public bool m_IsMakeChoco=false;
	public bool m_IsMakeBossAttack=false;
	public bool IsCheckBossAttack=false;
	public bool m_IsAreaBreakBoss=false;
	public bool IsItemUse2=false;
	public List<int> m_nSpecialItems=new List<int>();
	public ItemType m_TestItemType=ItemType.blue;

	// the boss's life (0: no boss, or beaten) and the moves since its last attack
	public int m_nBossLife=0;
	private int m_nBossTurn=0;
	// the booster waiting for a tapped piece (E_ITEM_TYPE), -1 none; the stage's item ids 1..6, 0 none
	public int m_nSelItem=-1;
	private int[] m_nItemId=new int[3];
	// pieces counted toward the bonus turn
	public int m_nBonusCnt=0;
	private UILabel m_LabelBoss;
	private UILabel m_LabelBonus;
	private UILabel[] m_LabelItem=new UILabel[3];

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		MyInfo.Instance.m_IsNext = false;
		MyInfo.Instance.m_IsFailRestart = false;

		MyInfo.Instance.InitMissionCnt();
		MyInfo.Instance.UpdateSound();
		new MissionManager().InitScore(LevelData.requestMissions);
		m_nMoveCnt = LevelData.m_nMoveLimit;

		m_LabelMove = GameObject.Find("Label (Move)").GetComponent<UILabel>();
		m_LabelScore = GameObject.Find("Label (Score)").GetComponent<UILabel>();
		for(int i=0; i<m_LabelMission.Length; i++)
		{
			m_LabelMission[i] = GameObject.Find(string.Format("Label (Mission)-{0}", i + 1)).GetComponent<UILabel>();
		}
		m_LabelBlock = GameObject.Find("Label (Mission)-Block").GetComponent<UILabel>();
		if( 0 == MyInfo.Instance.m_nMissionBlockCnt )
		{
			m_LabelBlock.gameObject.SetActive(false);
		}
		UpdateHud();
		InitObstacles();

		Map.Instance.LoadMap(LevelData.m_nMap);
	}

	void Update()
	{
		if( m_IsBlockInput || IsEnd )
		{
			m_fInputTime = Time.time;
			return;
		}

		if( m_IsCheckMove )
		{
			m_IsCheckMove = false;
			if( 0 == Map.Instance.FindNextMove().Count )
			{
				Map.Instance.ReGenItems();
				return;
			}
		}

		if( 0 == m_HintItems.Count && HINT_TIME < Time.time - m_fInputTime )
		{
			FindHintItems();
		}
	}

	public void BlockInput(bool IsBlock)
	{
		m_IsBlockInput = IsBlock;
	}

	/// <summary>
	/// A touch on a piece: the first selects it, one on an orthogonal neighbour swaps the two, one
	/// elsewhere selects that piece instead.
	/// </summary>
	public void OnClickItem(ItemObject itemObject)
	{
		if( m_IsBlockInput || IsEnd )
		{
			return;
		}
		UnHint();

		if( -1 != m_nSelItem )
		{
			UseItem(m_nSelItem, itemObject.itemScript);
			return;
		}

		Item item = itemObject.itemScript;
		if( null == selectedItem || selectedItem == item )
		{
			selectedItem = (selectedItem == item) ? null : item;
			return;
		}

		Square sq1 = selectedItem.staySquare;
		Square sq2 = item.staySquare;
		if( 1 != Mathf.Abs(sq1.row - sq2.row) + Mathf.Abs(sq1.col - sq2.col) )
		{
			selectedItem = item;
			return;
		}

		// pieces under glass or a boss attack are held
		if( IsLockSquare(sq1) || IsLockSquare(sq2) )
		{
			selectedItem = null;
			return;
		}

		StartCoroutine(OnSwap(selectedItem, item));
	}

	private bool IsLockSquare(Square square)
	{
		return square.type == SquareType.block_glass || square.type == SquareType.block_glass2 ||
		       square.type == SquareType.block_bossattack1;
	}

	private IEnumerator OnSwap(Item item1, Item item2)
	{
		BlockInput(true);
		selectedItem = null;

		Square sq1 = item1.staySquare;
		Square sq2 = item2.staySquare;
		Map.Instance.m_nStayRow = sq1.row;
		Map.Instance.m_nStayCol = sq1.col;
		Map.Instance.m_nTargetRow = sq2.row;
		Map.Instance.m_nTargetCol = sq2.col;

		item1.DropIn(sq2);
		item2.DropIn(sq1);

		yield return new WaitForSeconds(SWAP_TIME);

		// the chocolate spreads after a move unless Combine breaks some
		m_IsMakeChoco = true;
		if( SwapSpecial(item1, item2) || Map.Instance.CheckCombine() )
		{
			// Map unblocks the input when the board settles
			m_nMoveCnt--;
			UpdateHud();
			CountMove();
		}
		else
		{
			m_IsMakeChoco = false;
			// no match: back again, no move spent
			item1.DropIn(sq1);
			item2.DropIn(sq2);

			Map.Instance.m_nStayRow = -1;
			Map.Instance.m_nStayCol = -1;
			Map.Instance.m_nTargetRow = -1;
			Map.Instance.m_nTargetCol = -1;

			yield return new WaitForSeconds(SWAP_TIME);
			BlockInput(false);
		}
	}

	/// <summary>
	/// A swap that sets off specials by itself: the colour bomb takes every piece of the other
	/// piece's colour, and two line or cross pieces fire both.
	/// </summary>
	private bool SwapSpecial(Item item1, Item item2)
	{
		int nSpecial1 = IsSpecialImgType(item1.defaultImage);
		int nSpecial2 = IsSpecialImgType(item2.defaultImage);

		if( 4 == nSpecial1 || 4 == nSpecial2 )
		{
			Item bomb = (4 == nSpecial1) ? item1 : item2;
			Item other = (4 == nSpecial1) ? item2 : item1;

			for(int row=0; row<Map.maxRow; row++)
			{
				for(int col=0; col<Map.maxCol; col++)
				{
					Square square = Map.Instance.GetSquare(row, col);
					if( square.CanMoveItemOut() && square.item.type == other.type )
					{
						Map.Instance.LinkCheckCombine2(row, col);
					}
				}
			}
			Map.Instance.LinkCheckCombine2(bomb.staySquare.row, bomb.staySquare.col);
			Map.Instance.LinkRemove(0.1f, true, true);
			return true;
		}

		if( 0 != nSpecial1 && 0 != nSpecial2 )
		{
			Map.Instance.IsSwapLineBomb = true;
			FireSpecial(item1, nSpecial1);
			FireSpecial(item2, nSpecial2);
			Map.Instance.LinkRemove(0.1f, true, true);
			return true;
		}

		return false;
	}

	private void FireSpecial(Item item, int nSpecial)
	{
		Square square = item.staySquare;
		Map.Instance.LinkCheckCombine2(square.row, square.col);

		if( 1 == nSpecial )
		{
			LineASpecial(square.row, square.col, 0, true, false);
		}
		else if( 2 == nSpecial )
		{
			LineBSpecial(square.col, square.row, 0, true, false);
		}
		else
		{
			AreaSpecial(item.itemObject, true, false);
		}
	}

	public void AddScore(int nScore)
	{
		m_nScore += nScore;
		UpdateHud();
	}

	private void UpdateHud()
	{
		m_LabelMove.text = m_nMoveCnt.ToString();
		m_LabelScore.text = string.Format("{0}/{1}", m_nScore, MyInfo.Instance.m_nMissionScore);

		StageData.Stage stage = StageData.m_stagedata[MyInfo.Instance.m_nStage];
		UpdateMissionLabel(m_LabelMission[0], stage.nMission1Type, stage.nMission1Cnt);
		UpdateMissionLabel(m_LabelMission[1], stage.nMission2Type, stage.nMission2Cnt);
		UpdateMissionLabel(m_LabelMission[2], stage.nMission3Type, stage.nMission3Cnt);

		m_LabelBlock.text = string.Format("{0} {1}", MyInfo.Instance.m_IsBoxMission ? "Box" : "Dish", MyInfo.Instance.m_nMissionBlockCnt);
	}

	// "Mission-TYPE done/count", named like the goal icons of the stage popup
	private void UpdateMissionLabel(UILabel label, int nType, int nCnt)
	{
		if( 0 == nType )
		{
			label.gameObject.SetActive(false);
			return;
		}
		label.text = string.Format("Mission-{0} {1}/{2}", nType, MyInfo.Instance.GetCheckMission(nType), nCnt);
	}

	/// <summary>
	/// The end of a turn, when the board has settled: won when the score goal, each goal of the
	/// stage and the block goal are met; lost when no move is left.
	/// </summary>
	public void CheckWin()
	{
		UpdateHud();
		CheckTuto();
		if( IsEnd )
		{
			return;
		}

		if( IsClear() )
		{
			IsEnd = true;
			m_IsBonusTime = true;
			SaveClear();
		}
		else if( 0 >= m_nMoveCnt )
		{
			IsEnd = true;
			MyInfo.Instance.m_IsFailRestart = true;
			ShowPopup("Popup (Lost)");
		}
		else
		{
			m_IsCheckMove = true;
		}
	}

	private bool IsClear()
	{
		if( !MissionManager.Instance.IsWin() )
		{
			return false;
		}

		StageData.Stage stage = StageData.m_stagedata[MyInfo.Instance.m_nStage];
		if( MyInfo.Instance.GetCheckMission(stage.nMission1Type) < stage.nMission1Cnt ||
		    MyInfo.Instance.GetCheckMission(stage.nMission2Type) < stage.nMission2Cnt ||
		    MyInfo.Instance.GetCheckMission(stage.nMission3Type) < stage.nMission3Cnt )
		{
			return false;
		}

		return 0 == MyInfo.Instance.m_nMissionBlockCnt && 0 == m_nBossLife;
	}

	/// <summary>
	/// Keeps the better grade, opens the next stage on a first clear (20 and 40 lead to the locks
	/// 1001 and 1002, as StageMain's key A), counts the daily stage quest and shows the stars.
	/// </summary>
	private void SaveClear()
	{
		int nStage = MyInfo.Instance.m_nStage;
		StageData.Grade grade = StageData.m_GradeData[nStage];
		int nClear = MyInfo.Instance.GetClearNum(grade.m_Grade1, grade.m_Grade2, grade.m_Grade3, m_nScore);
		if( MyInfo.Instance.GetClearNum(nStage) < nClear )
		{
			MyInfo.Instance.UpdateClearNum(nStage, nClear);
		}

		if( !MyInfo.Instance.m_IsAlready )
		{
			if( 20 == MyInfo.Instance.SaveStage )
			{
				MyInfo.Instance.SaveStage = 1001;
			}
			else if( 40 == MyInfo.Instance.SaveStage )
			{
				MyInfo.Instance.SaveStage = 1002;
			}
			else
			{
				MyInfo.Instance.SaveStage += 1;
			}
		}

		MyInfo.Instance.m_IsNext = true;
		MyInfo.Instance.UpdateQuest(1, nStage + 1, 0, 0);

		GameObject popup = ShowPopup("Popup (Win)");
		popup.transform.Find("Label (Star)").GetComponent<UILabel>().text = nClear.ToString();
		popup.transform.Find("Label (Result Score)").GetComponent<UILabel>().text = m_nScore.ToString();
	}

	private GameObject ShowPopup(string strName)
	{
		GameObject popup = GameObject.Find("Popup").transform.Find(strName).gameObject;
		popup.SetActive(true);
		return popup;
	}

	// the result popup's button: back to the stage map
	private void OnResult()
	{
		Application.LoadLevel("Stage");
	}

	/// <summary>
	/// Shows a move of Map.FindNextMove after the player idles; with none left, reshuffles.
	/// </summary>
	public void FindHintItems()
	{
		UnHint();

		List<Item> hintItems = Map.Instance.FindNextMove();
		if( 0 == hintItems.Count )
		{
			Map.Instance.ReGenItems();
			return;
		}

		m_HintItems.AddRange(hintItems);
		for(int i=0; i<m_HintItems.Count; i++)
		{
			TweenScale tween = m_HintItems[i].itemObject.GetComponent<TweenScale>();
			tween.from = Vector3.one;
			tween.to = new Vector3(1.2f, 1.2f, 1f);
			tween.Play(true);
			tween.Reset();
		}
	}

	public void UnHint()
	{
		for(int i=0; i<m_HintItems.Count; i++)
		{
			ItemObject itemObject = m_HintItems[i].itemObject;
			if( null != itemObject )
			{
				itemObject.GetComponent<TweenScale>().enabled = false;
				itemObject.transform.localScale = Vector3.one;
			}
		}
		m_HintItems.Clear();
		m_fInputTime = Time.time;
	}

	// 0 a plain piece, 1 an h-line (its row), 2 a v-line (its column), 3 a cross, 4 the colour bomb
	public int IsSpecialImgType(string strImage)
	{
		string[] strImages = strImage.Split('-');
		if( 2 > strImages.Length )
		{
			return 0;
		}

		if( strImages[1] == "HLine" )
		{
			return 1;
		}
		else if( strImages[1] == "VLine" )
		{
			return 2;
		}
		else if( strImages[1] == "Cross" )
		{
			return 3;
		}
		else if( strImages[1] == "Special" )
		{
			return 4;
		}
		return 0;
	}

	/// <summary>
	/// A cross piece: the eight cells around it are queued and, with IsRemove, removed in one pass.
	/// IsShowScore false (a chain's own pass, or after the end) removes them without a score.
	/// </summary>
	public void AreaSpecial(ItemObject itemObject, bool IsShowScore, bool IsRemove)
	{
		Square square = itemObject.itemScript.staySquare;
		for(int row=square.row-1; row<=square.row+1; row++)
		{
			for(int col=square.col-1; col<=square.col+1; col++)
			{
				if( row == square.row && col == square.col )
				{
					continue;
				}
				LinkCell(row, col, IsShowScore);
			}
		}

		if( IsRemove )
		{
			Map.Instance.LinkRemove(0.1f, IsShowScore, true);
		}
	}

	// A row blast: every cell of row nRow, from the h-line piece at nCol.
	public void LineASpecial(int nRow, int nCol, int nCnt, bool IsShowScore, bool IsRemove)
	{
		for(int col=0; col<Map.maxCol; col++)
		{
			LinkCell(nRow, col, IsShowScore);
		}

		if( IsRemove )
		{
			Map.Instance.LinkRemove(0.1f, IsShowScore, true);
		}
	}

	// A column blast: every cell of column nCol, from the v-line piece at nRow.
	public void LineBSpecial(int nCol, int nRow, int nCnt, bool IsShowScore, bool IsRemove)
	{
		for(int row=0; row<Map.maxRow; row++)
		{
			LinkCell(row, nCol, IsShowScore);
		}

		if( IsRemove )
		{
			Map.Instance.LinkRemove(0.1f, IsShowScore, true);
		}
	}

	private void LinkCell(int nRow, int nCol, bool IsShowScore)
	{
		if( IsShowScore )
		{
			Map.Instance.LinkCheckCombine2(nRow, nCol);
		}
		else
		{
			Map.Instance.LinkCheckCombine(nRow, nCol);
		}
	}

	/// <summary>
	/// The HUD of the obstacles: the boss's life from the stage's table when the level has a boss,
	/// a button for each item of the stage with the player's count, the bonus turn's count.
	/// </summary>
	private void InitObstacles()
	{
		int nStage = MyInfo.Instance.m_nStage;
		if( 0 <= System.Array.IndexOf(LevelData.m_nMap, (int)SquareType.block_boss) )
		{
			m_nBossLife = StageData.m_BossData[nStage].m_Boss1Life;
		}
		m_LabelBoss = GameObject.Find("Label (Boss)").GetComponent<UILabel>();
		m_LabelBoss.gameObject.SetActive(0 < m_nBossLife);
		m_LabelBonus = GameObject.Find("Label (Bonus)").GetComponent<UILabel>();

		m_nItemId[0] = StageData.m_ItemData[nStage].m_Item1;
		m_nItemId[1] = StageData.m_ItemData[nStage].m_Item2;
		m_nItemId[2] = StageData.m_ItemData[nStage].m_Item3;
		for(int i=0; i<m_nItemId.Length; i++)
		{
			GameObject btn = GameObject.Find(string.Format("Button (Item)-{0}", i));
			m_LabelItem[i] = GameObject.Find(string.Format("Label (ItemCnt)-{0}", i)).GetComponent<UILabel>();
			if( 0 == m_nItemId[i] )
			{
				btn.SetActive(false);
				continue;
			}
			btn.GetComponent<UISprite>().spriteName = string.Format("Item-{0}", m_nItemId[i] - 1);
		}
		UpdateObstacleHud();
	}

	private void UpdateObstacleHud()
	{
		m_LabelBoss.text = string.Format("Boss {0}", m_nBossLife);
		m_LabelBonus.text = string.Format("Bonus {0}/{1}", m_nBonusCnt, StageData.m_BonusTurnData[MyInfo.Instance.m_nStage].m_nMaxCnt);
		for(int i=0; i<m_nItemId.Length; i++)
		{
			if( 0 != m_nItemId[i] )
			{
				m_LabelItem[i].text = MyInfo.Instance.GetItemCount(m_nItemId[i] - 1).ToString();
			}
		}
	}

	// a move spent: the boss's attack period, the tutorial's step
	private void CountMove()
	{
		if( 0 < m_nBossLife )
		{
			m_nBossTurn++;
			if( StageData.m_BossData[MyInfo.Instance.m_nStage].m_BossAttackTurn <= m_nBossTurn )
			{
				m_nBossTurn = 0;
				m_IsMakeBossAttack = true;
			}
		}

		if( IsTuto() )
		{
			MyInfo.Instance.m_nTutoCnt++;
		}
	}

	// the first stage's tutorial: Map fills it with the demo and its refills follow m_nTutoCnt 1 and 2
	private bool IsTuto()
	{
		return 0 == MyInfo.Instance.m_nStage && 0 == MyInfo.Instance.SaveTuto1;
	}

	// the board settled after the tutorial's second move: it ends, the next play rolls pieces
	private void CheckTuto()
	{
		if( IsTuto() && 2 <= MyInfo.Instance.m_nTutoCnt )
		{
			MyInfo.Instance.m_nTutoCnt = 3;
			MyInfo.Instance.SaveTuto1 = 1;
		}
	}

	/// <summary>
	/// Where the chocolate spreads after a move that broke none: a normal square next to a
	/// chocolate, at random; null when there is none.
	/// </summary>
	public Square IsCheckChoco()
	{
		Map map = Map.Instance;
		List<Square> squares = new List<Square>();
		for(int i=0; i<map.squares.Count; i++)
		{
			Square square = map.squares[i];
			if( square.type == SquareType.normal &&
			    ( IsChoco(map.GetSquare(square.row + 1, square.col)) || IsChoco(map.GetSquare(square.row - 1, square.col)) ||
			      IsChoco(map.GetSquare(square.row, square.col + 1)) || IsChoco(map.GetSquare(square.row, square.col - 1)) ) )
			{
				squares.Add(square);
			}
		}

		if( 0 == squares.Count )
		{
			return null;
		}
		return squares[Random.Range(0, squares.Count)];
	}

	private bool IsChoco(Square square)
	{
		return null != square && square.type == SquareType.block_choco;
	}

	// the square becomes chocolate and its piece goes
	public void MakeChoco(int nRow, int nCol)
	{
		Square square = Map.Instance.GetSquare(nRow, nCol);
		if( null != square.item )
		{
			Destroy(square.item.itemObject.gameObject);
			square.item = null;
		}
		square.type = SquareType.block_choco;
		square.LoadObject();
	}

	// Combine: a removal next to the boss takes one life, once for all the pieces it removes
	public void BreakBoss()
	{
		if( m_IsAreaBreakBoss || 0 >= m_nBossLife )
		{
			return;
		}
		m_IsAreaBreakBoss = true;
		m_nBossLife--;
		UpdateObstacleHud();
	}

	/// <summary>
	/// The boss's attack when its period is up: a normal square with a piece, at random, becomes
	/// block_bossattack1, which holds the piece until a match takes it.
	/// </summary>
	public void StartMakeBossAttack()
	{
		IsCheckBossAttack = false;
		if( 0 >= m_nBossLife )
		{
			return;
		}

		List<Square> squares = Map.Instance.squares.FindAll(s => s.type == SquareType.normal && null != s.item);
		if( 0 == squares.Count )
		{
			return;
		}
		Square square = squares[Random.Range(0, squares.Count)];
		square.type = SquareType.block_bossattack1;
		square.LoadObject();
		IsCheckBossAttack = true;
	}

	// a booster button: BREAK, CHANGE, DLINE and AREA wait for a tapped piece, TURN and SPECIAL go at once
	private void OnItem(GameObject btn)
	{
		if( m_IsBlockInput || IsEnd || IsItemUse2 )
		{
			return;
		}

		// "Button (Item)-0".."-2"
		int nType = m_nItemId[int.Parse(btn.name.Substring(btn.name.Length - 1))] - 1;
		if( 0 >= MyInfo.Instance.GetItemCount(nType) )
		{
			return;
		}

		if( (int)E_ITEM_TYPE.E_ITEM_TURN == nType || (int)E_ITEM_TYPE.E_ITEM_SPECIAL == nType )
		{
			UseItem(nType, null);
		}
		else
		{
			m_nSelItem = nType;
			selectedItem = null;
		}
	}

	// spends one of the booster, counts the daily item quest and sets it off
	private void UseItem(int nType, Item item)
	{
		m_nSelItem = -1;
		MyInfo.Instance.UpdateItemCount(nType, MyInfo.Instance.GetItemCount(nType) - 1);
		MyInfo.Instance.UpdateQuest(3, 0, nType, 0);
		UpdateObstacleHud();
		FireItem(nType, item);
	}

	/// <summary>
	/// The effect of a booster kind (E_ITEM_TYPE) on a piece. One that removes pieces locks the
	/// input and the boosters until the board settles.
	/// </summary>
	private void FireItem(int nType, Item item)
	{
		int nSnackCnt = StageData.m_stagedata[MyInfo.Instance.m_nStage].nSnackMaxCnt;
		E_ITEM_TYPE type = (E_ITEM_TYPE)nType;

		if( E_ITEM_TYPE.E_ITEM_TURN == type )
		{
			Map.Instance.ReGenItems();
			return;
		}
		if( E_ITEM_TYPE.E_ITEM_SPECIAL == type )
		{
			// an h-line, a v-line or a cross of one of the stage's colours, for the generators
			int nColor = Random.Range(0, nSnackCnt);
			int nKind = Random.Range(0, 3);
			m_nSpecialItems.Add(2 == nKind ? (int)ItemType.bcross + nColor : (int)ItemType.hbline + nColor*2 + nKind);
			return;
		}

		Square square = item.staySquare;
		if( E_ITEM_TYPE.E_ITEM_CHANGE == type )
		{
			// another colour of the stage
			Item newItem = new Item((ItemType)(((int)item.type + Random.Range(1, nSnackCnt)) % nSnackCnt));
			newItem.SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
			newItem.Replace(item);
			if( !Map.Instance.CheckCombine() )
			{
				return;
			}
		}
		else if( E_ITEM_TYPE.E_ITEM_BREAK == type )
		{
			Map.Instance.LinkCheckCombine2(square.row, square.col);
			Map.Instance.LinkRemove(0.1f, true, true);
		}
		else if( E_ITEM_TYPE.E_ITEM_DLINE == type )
		{
			LineASpecial(square.row, square.col, 0, true, true);
		}
		else
		{
			// the piece and the cells around it
			Map.Instance.LinkCheckCombine2(square.row, square.col);
			AreaSpecial(item.itemObject, true, true);
		}

		BlockInput(true);
		IsItemUse2 = true;
	}

	/// <summary>
	/// Stage Rotate Bonus: each piece MyInfo.CheckMission counts (not the plates and boxes, 100
	/// and 200) adds one; at the stage's count a skill of MyInfo.GetBonusTurnSkill (1..6, a
	/// booster kind + 1) goes off on a piece once the board has settled.
	/// </summary>
	public void CheckUpdateBonusTurn(int nType)
	{
		if( 100 <= nType )
		{
			return;
		}

		m_nBonusCnt++;
		if( StageData.m_BonusTurnData[MyInfo.Instance.m_nStage].m_nMaxCnt <= m_nBonusCnt )
		{
			m_nBonusCnt = 0;
			StartCoroutine("OnBonusTurn", MyInfo.Instance.GetBonusTurnSkill());
		}
		UpdateObstacleHud();
	}

	private IEnumerator OnBonusTurn(int nSkill)
	{
		// never inside the removal that counted the piece
		do
		{
			yield return null;
		}
		while( m_IsBlockInput || IsItemUse2 );
		if( IsEnd )
		{
			yield break;
		}

		List<Square> squares = Map.Instance.squares.FindAll(s => s.CanMoveItemOut());
		FireItem(nSkill - 1, squares[Random.Range(0, squares.Count)].item);
	}
}
