/*
 * Passes a press on this board square to the map editor, when one exists.
 */
using UnityEngine;

public class SquareObject : MonoBehaviour {
	public Square squareScript;

	// Use this for initialization
	void Start () {
	}
	
	void OnPress(bool isPressed){
		if(isPressed)
		{
			if(MapEditor.Instance != null)
				MapEditor.Instance.ClickOnSquare(squareScript);
		}
	}
}
