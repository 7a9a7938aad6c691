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

	//obstacles, boosters, bonus turn (obstacles issue)
	public bool m_IsMakeChoco=false;
	public bool m_IsMakeBossAttack=false;
	public bool IsCheckBossAttack=false;
	public bool m_IsAreaBreakBoss=false;
	public bool IsItemUse2=false;
	public List<int> m_nSpecialItems=new List<int>();
	public ItemType m_TestItemType=ItemType.blue;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		MyInfo.Instance.m_IsNext = false;
		MyInfo.Instance.m_IsFailRestart = false;

		MyInfo.Instance.InitMissionCnt();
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
		Map.Instance.m_nStayRaw = sq1.row;
		Map.Instance.m_nStayCol = sq1.col;
		Map.Instance.m_nTargetRaw = sq2.row;
		Map.Instance.m_nTargetCol = sq2.col;

		item1.DropIn(sq2);
		item2.DropIn(sq1);

		yield return new WaitForSeconds(SWAP_TIME);

		if( SwapSpecial(item1, item2) || Map.Instance.CheckCombine() )
		{
			// Map unblocks the input when the board settles
			m_nMoveCnt--;
			UpdateHud();
		}
		else
		{
			// no match: back again, no move spent
			item1.DropIn(sq1);
			item2.DropIn(sq2);

			Map.Instance.m_nStayRaw = -1;
			Map.Instance.m_nStayCol = -1;
			Map.Instance.m_nTargetRaw = -1;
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

		return 0 == MyInfo.Instance.m_nMissionBlockCnt;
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

	public Square IsCheckChoco()
	{
		return null;
	}

	public void MakeChoco(int nRow, int nCol)
	{
	}

	public void StartMakeBossAttack()
	{
	}

	public void CheckUpdateBonusTurn(int nType)
	{
	}
}
