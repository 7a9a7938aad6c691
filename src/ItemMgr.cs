/*
 * Holds string arrays and a multiline memo, all filled in through the Unity Inspector.
 */
using UnityEngine;


public class ItemMgr : MonoBehaviour
{
    public string[] m_strItemName;
    public string[] m_strItemDesc;
    public string[] m_strItemPrice;
    public string[] m_strItemCnt;

    [Multiline]
    public string Memo = string.Empty;
}
