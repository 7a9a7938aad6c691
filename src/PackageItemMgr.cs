/*
 * Exposes the package entries set on this component through a static array, which can be read
 * without an instance reference once Awake has run.
 */
using UnityEngine;

public class PackageItemMgr : MonoBehaviour {
    [System.Serializable]
    public class PackItem
    {
        public int m_PackItemItem1Num;
        public int m_PackItemItem2Num;
        public int m_PackItemItem3Num;
        public int m_PackItemItem4Num;
        public int m_PackItemOrignPrice;
        public int m_PackItemDisCntPrice;
        public int m_PackItemSalePer;
    }

    public PackItem[] m_PackItem;

    public static PackItem[] m_PackItemData;

    void Awake()
    {
        // A later Awake on another instance replaces this array, and its elements are the same
        // objects as those in m_PackItem.
        m_PackItemData = new PackItem[m_PackItem.Length];
        for (int i = 0; i < m_PackItem.Length; i++)
        {
            m_PackItemData[i] = m_PackItem[i];
        }
    }
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
