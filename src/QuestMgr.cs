/*
 * Holds quest description, count and reward arrays for assignment in the inspector, and it has no
 * methods.
 */
using UnityEngine;

public class QuestMgr : MonoBehaviour {
    public string[] m_strQuestDesc1;
    public string[] m_strQuestDesc2;
    public string[] m_strQuestDesc3;
    public int[] m_strQuestCntMin;
    public int[] m_strQuestCntMax;
    public int[] m_strQuestReward;
}
