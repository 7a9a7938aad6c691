/*
 * Tracks progress for each goal type: InitScore creates a zero entry for each requested goal,
 * AddScore accumulates into the matching entry, and IsWin compares the Score entry with the
 * player's goal.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager
{
    static public MissionManager Instance;
	public List<Mission> missionScores = new List<Mission>();

    public MissionManager()
    {
        // Each new manager replaces the static Instance, so the most recently constructed one is
        // reached globally.
        Instance = this;
    }
    public void InitScore(List<Mission> missions)
    {
        missionScores.Clear();
        for (int i = 0; i < missions.Count; i++)
        {
            Mission newMission = new Mission(0, missions[i].type);
            missionScores.Add(newMission);
        }

    }

    public void AddScore(int amount, MissionType missionType)
    {
        // Amounts for types that InitScore did not set up are dropped, because Find returns null.
        Mission mission = missionScores.Find(obj => obj.type == missionType);
        if (mission != null)
        {
            mission.amount += amount;
        }
    }

    public Mission GetMission(MissionType missionType)
    {
        return missionScores.Find(obj => obj.type == missionType);
    }

	public bool IsWin()
	{
        // Only the Score goal decides the result; other goals are read but never fail the level.
        foreach (Mission mission in LevelData.requestMissions)
		{
			int score = GetMission(mission.type).amount;
			int goalScore = MyInfo.Instance.m_nMissionScore;
			if (mission.type == MissionType.Score) {
				// With a goal of 500, a score of 499 returns false and a score of 500 passes.
				if (score < goalScore)
					return false;
			}
		}

		return true;
	}

}
