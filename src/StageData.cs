/*
 * Makes five inspector-set tables, for stages, bosses, items, bonus turns and grades, readable
 * through static arrays that Awake fills, so other code needs no reference to this component.
 */
using UnityEngine;

public class StageData : MonoBehaviour {
    /// <summary>
    /// The Serializable attribute lets Unity show and save the fields of each nested class in the
    /// inspector, and the same holds for Boss, Item, BonusTurn and Grade.
    /// </summary>
    [System.Serializable]
    public class Stage
    {
        public int nSnackMaxCnt;
        public int nMission1Type;
        public int nMission1Cnt;
        public int nMission2Type;
        public int nMission2Cnt;
        public int nMission3Type;
        public int nMission3Cnt;
    }

    public Stage[] m_stage;

    public static Stage[] m_stagedata;

    [System.Serializable]
    public class Boss
    {
        public int m_Boss1Life;
        public int m_BossAttackTurn;
    }

    public Boss[] m_Boss;

    public static Boss[] m_BossData;

    [System.Serializable]
    public class Item
    {
        public int m_Item1;
        public int m_Item2;
        public int m_Item3;
    }

    public Item[] m_Item;

    public static Item[] m_ItemData;

    [System.Serializable]
    public class BonusTurn
    {
        public int m_nMaxCnt;
    }

    /// <summary>
    /// Awake copies this array into m_BonusTurnData, and renaming the field drops the values Unity
    /// has serialized under this name.
    /// </summary>
    public BonusTurn[] m_BonusTrun;

    public static BonusTurn[] m_BonusTurnData;

    [System.Serializable]
    public class Grade
    {
        public int m_Grade1;
        public int m_Grade2;
        public int m_Grade3;
        public int m_MaxGrade;
    }

    public Grade[] m_Grade;

    public static Grade[] m_GradeData;

    // Use this for initialization
    void Awake()
    {
        // Each table copies element references one by one, so a static array and its source share
        // objects, and a change made through either is seen in both.
        m_stagedata = new Stage[m_stage.Length];
        for (int i = 0; i < m_stage.Length; i++)
        {
            m_stagedata[i] = m_stage[i];
        }

        m_BossData = new Boss[m_Boss.Length];
        for (int i = 0; i < m_Boss.Length; i++)
        {
            m_BossData[i] = m_Boss[i];
        }

        m_ItemData = new Item[m_Item.Length];
        for (int i = 0; i < m_Item.Length; i++)
        {
            m_ItemData[i] = m_Item[i];
        }

        m_BonusTurnData = new BonusTurn[m_BonusTrun.Length];
        for (int i = 0; i < m_BonusTrun.Length; i++)
        {
            m_BonusTurnData[i] = m_BonusTrun[i];
        }

        m_GradeData = new Grade[m_Grade.Length];
        for (int i = 0; i < m_Grade.Length; i++)
        {
            m_GradeData[i] = m_Grade[i];
        }
        
    }
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
