// Stand-ins for NGUI's widgets: UIWidget/UILabel/UISprite (text, sprite name, height), UIPanel's clip
// range, UISlider (within 0..1) and UIToggle values (a click flips a toggle, or checks it within its group), NGUITools.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UISlider : MonoBehaviour
{
	float m_fValue;
	public float value { get { return m_fValue; } set { m_fValue = Mathf.Clamp01( value ); } }
}

public class UIToggle : MonoBehaviour
{
	public int group;
	public bool value;

	void OnClick()
	{
		if( !enabled ) return;
		if( group == 0 ) { value = !value; return; }
		foreach( UIToggle other in (UIToggle[])Resources.FindObjectsOfTypeAll( typeof(UIToggle) ) )
			if( other.group == group && other != this ) other.value = false;
		value = true;
	}
}

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;
}

public static class NGUITools
{
	public static float soundVolume = 1f;
	// both ends included
	public static int RandomRange( int min, int max ) { return Random.Range( min, max + 1 ); }
	public static void Destroy( Object obj ) { Object.Destroy( obj ); }
}
