// Level files: src/Resources/Levels/N.txt for stage N (1..60), read as text assets.
// Lines "moves M" (the move limit), "score S" (the score goal) and "box 0|1" (1: the stones are the
// boxes of a box goal), then 9 lines of 8 SquareType codes (Constant.cs, 0 empty, 1 normal, 2 plate...),
// the top row first. Blank lines and lines starting with # are skipped.
using UnityEngine;
using System.Collections.Generic;

public static class LevelData
{
	public static List<Mission> requestMissions = new List<Mission>();
	// square types for Map.LoadMap, row-major with row 0 at the bottom
	public static int[] m_nMap;
	public static int m_nMoveLimit;

	public static void LoadDataFromLocal(int nStage)
	{
		TextAsset asset = Resources.Load(string.Format("Levels/{0}", nStage + 1)) as TextAsset;

		m_nMap = new int[Map.maxRow * Map.maxCol];
		int nScore = 0;
		bool IsBox = false;
		int nRow = Map.maxRow - 1;

		foreach( string strLine in asset.text.Split('\n') )
		{
			string[] words = strLine.Trim().Split(new char[]{' ', '\t'}, System.StringSplitOptions.RemoveEmptyEntries);
			if( 0 == words.Length || words[0].StartsWith("#") )
			{
				continue;
			}

			if( words[0] == "moves" )
			{
				m_nMoveLimit = int.Parse(words[1]);
			}
			else if( words[0] == "score" )
			{
				nScore = int.Parse(words[1]);
			}
			else if( words[0] == "box" )
			{
				IsBox = (words[1] == "1");
			}
			else
			{
				for(int col=0; col<Map.maxCol; col++)
				{
					m_nMap[nRow * Map.maxCol + col] = int.Parse(words[col]);
				}
				nRow--;
			}
		}

		requestMissions.Clear();
		requestMissions.Add(new Mission(nScore, MissionType.Score));
		MyInfo.Instance.m_nMissionScore = nScore;

		// the plates to clear, or with a box goal the stones
		int nBlockCnt = 0;
		for(int i=0; i<m_nMap.Length; i++)
		{
			SquareType type = (SquareType)m_nMap[i];
			if( IsBox )
			{
				if( type == SquareType.block_stone || type == SquareType.block_stone2 ||
				    type == SquareType.block_stoneX2 || type == SquareType.block_stone2X2 )
				{
					nBlockCnt++;
				}
			}
			else if( type == SquareType.plate )
			{
				nBlockCnt++;
			}
		}
		MyInfo.Instance.m_nMissionBlockCnt = nBlockCnt;
		MyInfo.Instance.m_IsBoxMission = IsBox;

		// the top playable row of each column, the last playable column of each row
		for(int col=0; col<Map.maxCol; col++)
		{
			int nMax = 0;
			for(int row=0; row<Map.maxRow; row++)
			{
				if( (int)SquareType.empty != m_nMap[row * Map.maxCol + col] )
				{
					nMax = row;
				}
			}
			MyInfo.Instance.SetMaxRow(col, nMax);
		}
		for(int row=0; row<Map.maxRow; row++)
		{
			int nMax = 0;
			for(int col=0; col<Map.maxCol; col++)
			{
				if( (int)SquareType.empty != m_nMap[row * Map.maxCol + col] )
				{
					nMax = col;
				}
			}
			MyInfo.Instance.SetMaxCol(row, nMax);
		}
	}
}
