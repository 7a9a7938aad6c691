using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One matched run (or one piece of a chain effect) to be removed together.
/// </summary>
public class Combine
{
	public List<Item> items = new List<Item>();

	// copies: the callers clear their own list right after
	public void AddItems(List<Item> _items)
	{
		items.AddRange(_items);
	}

	/// <summary>
	/// Removes every piece of the run that is still on the board, counts it for the goals, arms a
	/// line piece's blast, and damages the blocks under the pieces (glass, plate) and beside them
	/// (stone, chocolate, the boss), each block once per run. A piece already removed by another run is
	/// skipped.
	/// </summary>
	public void Destroy()
	{
		List<Square> besides = new List<Square>();

		for(int i=0; i<items.Count; i++)
		{
			Item item = items[i];
			Square square = item.staySquare;
			if( null == square || square.item != item )
			{
				continue;
			}

			square.item = null;
			GameObject.Destroy(item.itemObject.gameObject);

			// 1..6 a colour, 11..63 its h-line, v-line and cross (colour*10 + kind)
			int nSpecial = GamePlay.Instance.IsSpecialImgType(item.defaultImage);
			int nColor = (int)item.type + 1;
			if( 0 == nSpecial )
			{
				MyInfo.Instance.CheckMission(nColor);
			}
			else if( 3 >= nSpecial )
			{
				MyInfo.Instance.CheckMission(nColor*10 + nSpecial);
			}

			Map.Instance.m_nCheckCross++;

			if( 1 == nSpecial )
			{
				Map.Instance.m_nRow = square.row;
				Map.Instance.m_nCheckCol = square.col;
			}
			else if( 2 == nSpecial )
			{
				Map.Instance.m_nCol = square.col;
				Map.Instance.m_nCheckRow = square.row;
			}

			DamageUnder(square);

			AddBeside(besides, Map.Instance.GetSquare(square.row+1, square.col));
			AddBeside(besides, Map.Instance.GetSquare(square.row-1, square.col));
			AddBeside(besides, Map.Instance.GetSquare(square.row, square.col+1));
			AddBeside(besides, Map.Instance.GetSquare(square.row, square.col-1));
		}

		for(int i=0; i<besides.Count; i++)
		{
			DamageBeside(besides[i]);
		}
	}

	private void AddBeside(List<Square> besides, Square square)
	{
		if( null != square && !besides.Contains(square) )
		{
			besides.Add(square);
		}
	}

	// the cell the piece stood on
	private void DamageUnder(Square square)
	{
		if( square.type == SquareType.block_glass2 )
		{
			square.type = SquareType.block_glass;
		}
		else if( square.type == SquareType.block_glass || square.type == SquareType.block_bossattack1 )
		{
			square.type = SquareType.normal;
		}
		else if( square.type == SquareType.plate )
		{
			square.type = SquareType.normal;
			MyInfo.Instance.CheckMission(100);
			if( !MyInfo.Instance.m_IsBoxMission && 0 < MyInfo.Instance.m_nMissionBlockCnt )
			{
				MyInfo.Instance.m_nMissionBlockCnt--;
			}
		}
		else
		{
			return;
		}
		square.LoadObject();
	}

	// a cell next to the piece; stones are the boxes of a box goal
	private void DamageBeside(Square square)
	{
		if( square.type == SquareType.block_stone2 )
		{
			square.type = SquareType.block_stone;
		}
		else if( square.type == SquareType.block_stone2X2 )
		{
			square.type = SquareType.block_stoneX2;
		}
		else if( square.type == SquareType.block_stone || square.type == SquareType.block_stoneX2 )
		{
			square.type = SquareType.normal;
			MyInfo.Instance.CheckMission(200);
			if( MyInfo.Instance.m_IsBoxMission && 0 < MyInfo.Instance.m_nMissionBlockCnt )
			{
				MyInfo.Instance.m_nMissionBlockCnt--;
			}
		}
		else if( square.type == SquareType.block_choco )
		{
			square.type = SquareType.normal;
			// a move that breaks chocolate does not let it spread
			GamePlay.Instance.m_IsMakeChoco = false;
		}
		else if( square.type == SquareType.block_boss )
		{
			GamePlay.Instance.BreakBoss();
			return;
		}
		else
		{
			return;
		}
		square.LoadObject();
	}
}
