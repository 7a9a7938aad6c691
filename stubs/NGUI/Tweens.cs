// Stand-ins for NGUI's tweens: each plays when enabled, over the simulated clock, from `from` to `to` in
// `duration` seconds, then disables itself and sends callWhenFinished to eventReceiver.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	/// <summary>
	/// Never read in this stub: the tween always advances by Time.deltaTime, where NGUI with this
	/// set uses unscaled real time.
	/// </summary>
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	protected float m_fFactor;
	float m_fDirection = 1f;

	void Update()
	{
		m_fFactor += m_fDirection * Time.deltaTime / ( duration > 0f ? duration : 0.0001f );
		float f = Mathf.Clamp01( m_fFactor );
		Sample( f );
		if( ( m_fDirection > 0f && m_fFactor >= 1f ) || ( m_fDirection < 0f && m_fFactor <= 0f ) )
		{
			m_fFactor = f;
			enabled = false;
			if( eventReceiver != null && !string.IsNullOrEmpty( callWhenFinished ) )
				eventReceiver.SendMessage( callWhenFinished, this );
		}
	}

	protected virtual void Sample( float f ) { }

	public void Reset() { m_fFactor = m_fDirection > 0f ? 0f : 1f; Sample( m_fFactor ); }

	public void Play( bool forward )
	{
		m_fDirection = forward ? 1f : -1f;
		enabled = true;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	// starts a tween from the current position to pos
	public static TweenPosition Begin( GameObject go, float duration, Vector3 pos )
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.Play( true );
		tween.Reset();
		return tween;
	}
	protected override void Sample( float f ) { transform.localPosition = Vector3.Lerp( from, to, f ); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample( float f ) { transform.localScale = Vector3.Lerp( from, to, f ); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float alpha;
	/// <summary>
	/// Only this field changes here; NGUI's TweenAlpha sets the alpha of the widget it sits on.
	/// </summary>
	protected override void Sample( float f ) { alpha = Mathf.Lerp( from, to, f ); }
}

public class TweenTransform : UITweener
{
	public Transform from, to;
	protected override void Sample( float f )
	{
		if( from != null && to != null ) transform.position = Vector3.Lerp( from.position, to.position, f );
	}
}
