// Stand-in for iTween: ScaleTo and RotateAdd move an object's scale or rotation over the simulated clock.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 m_From, m_To;
	bool m_IsScale;
	float m_fTime, m_fDuration;

	public static void ScaleTo( GameObject target, Vector3 scale, float time ) { Add( target, target.transform.localScale, scale, true, time ); }

	public static void RotateAdd( GameObject target, Vector3 amount, float time )
	{
		Add( target, target.transform.localEulerAngles, target.transform.localEulerAngles + amount, false, time );
	}

	static void Add( GameObject target, Vector3 from, Vector3 to, bool IsScale, float time )
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_From = from;
		tween.m_To = to;
		tween.m_IsScale = IsScale;
		tween.m_fDuration = time;
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		// Moves linearly, unlike iTween, which eases by default.
		Vector3 v = Vector3.Lerp( m_From, m_To, m_fDuration > 0f ? m_fTime / m_fDuration : 1f );
		if( m_IsScale ) transform.localScale = v;
		else transform.localEulerAngles = v;
		if( m_fTime >= m_fDuration ) Destroy( this );
	}
}
