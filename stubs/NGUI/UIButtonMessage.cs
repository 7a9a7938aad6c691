// Stand-in for NGUI's UIButtonMessage: on the touch message its trigger names (a click by default) it sends
// functionName to target (its own object when none), with the clicked object as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public string m_strTarget;

	void OnClick()
	{
		if( enabled && trigger == Trigger.OnClick ) Send();
	}

	void OnPress( bool isPressed )
	{
		if( enabled && ( ( isPressed && trigger == Trigger.OnPress ) || ( !isPressed && trigger == Trigger.OnRelease ) ) ) Send();
	}

	void Send()
	{
		if( string.IsNullOrEmpty( functionName ) ) return;
		if( target == null && m_strTarget != null ) target = GameObject.Find( m_strTarget );
		GameObject go = target == null ? gameObject : target;
		go.SendMessage( functionName, gameObject );
	}
}
