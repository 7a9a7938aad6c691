/*
 * On Awake, copies the Inspector-set pack array into a static array, so other code can read pack
 * units, each holding a number and a sale percentage, without an instance.
 */
using System;
using UnityEngine;

public class ItemPackMgr : MonoBehaviour
{
    public ItemPack[] m_ItemPack;
    public static ItemPack[] m_ItemPackData;
    [Serializable]
    public class ItemPack
    {
        public ItemPackUnit[] m_ItemPackUnit;
    }
    [Serializable]
    public class ItemPackUnit
    {
        public int m_ItemPackNum;
        public int m_ItemPackSalePer;
    }

    private void Awake()
    {
        m_ItemPackData = new ItemPack[m_ItemPack.Length];
        for (int i = 0; i < m_ItemPack.Length; ++i)
        {
            // ItemPack is a class, so both arrays share the same pack objects.
            m_ItemPackData[i] = m_ItemPack[i];
        }
    }

    private void Start()
    {

    }
    private void Update()
    {

    }
}
