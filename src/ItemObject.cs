using UnityEngine;

/// <summary>
/// The object of one piece. A touch on its collider goes to GamePlay's move input; a disabled
/// collider locks the piece.
/// </summary>
public class ItemObject : MonoBehaviour
{
	public Item itemScript;

	void OnClick()
	{
		GamePlay.Instance.OnClickItem(this);
	}
}
