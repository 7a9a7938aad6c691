/*
 * Mission pairs a goal type with an amount; Mission2Play adds one chip to the player's total,
 * refreshes the stage's chip display, and replays the egg label's scale tween.
 */
using UnityEngine;

public class Mission
{
    public MissionType type;
    public int amount;
    public Mission(int pAmount, MissionType missionType)
    {
        amount = pAmount;
        type = missionType;
    }
};

public class Mission2Play : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    void UpdateEggCnt()
    {
        int nChip = MyInfo.Instance.GetChip();
        MyInfo.Instance.UpdateChip(nChip + 1);
        StageMain.UpdateAttendChip();
        
        GameObject labelEggCnt = GameObject.Find("Label (EggQuanty)");
        TweenScale labelTW = labelEggCnt.GetComponent<TweenScale>();
        labelTW.enabled = true;
        // Calling Reset after enabling restarts the tween from its start, so each call replays the
        // pulse.
        labelTW.Reset();        
    }
}
