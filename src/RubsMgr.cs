/*
 * Exposes this component's Rubs entries through the static m_RubsData once Awake has run.
 */
using UnityEngine;

public class RubsMgr : MonoBehaviour {
    [System.Serializable]
    public class Rubs
    {
        public int m_RubsCount;
        public int m_RubsPrice;
        public int m_RubsSalePer;
    }
    
    public Rubs[] m_Rubs;

    public static Rubs[] m_RubsData;

    void Awake()
    {
        // Rubs is a class, so this static array holds the same objects as m_Rubs.
        m_RubsData = new Rubs[m_Rubs.Length];
        for (int i = 0; i < m_Rubs.Length; i++)
        {
            m_RubsData[i] = m_Rubs[i];
        }
    }
    // Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
