/*
 * Holds seven popup GameObject references that Unity serializes so they can be assigned in the
 * inspector, and it has no methods.
 */
using UnityEngine;

public class PopupMgr : MonoBehaviour {
    public GameObject m_AttendPopupPref;
    public GameObject m_NoAttendPopupPref;
    public GameObject m_RoulettePopupPref;
    public GameObject m_NoChipPopupPref;
    public GameObject m_RouletteRewardPopupPref;
    public GameObject m_SettingPopupPref;
    public GameObject m_GiftPopupPref;
}
