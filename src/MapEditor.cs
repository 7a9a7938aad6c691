using UnityEngine;

/// <summary>
/// Level editing: a press on a square turns it into the next SquareType. Only an editing scene holds
/// one; in play no MapEditor exists and SquareObject ignores presses.
/// </summary>
public class MapEditor : MonoBehaviour
{
	public static MapEditor Instance;

	void Awake()
	{
		Instance = this;
	}

	public void ClickOnSquare(Square square)
	{
		int nCount = System.Enum.GetNames(typeof(SquareType)).Length;
		square.type = (SquareType)(((int)square.type + 1) % nCount);
		square.LoadObject();
	}
}
