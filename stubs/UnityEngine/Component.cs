// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour: Awake when added (or first activated),
// Start before the first Update, Update each frame, OnDestroy; SendMessage by reflection (private methods too,
// with or without the parameter, ignored when missing); coroutines by name or IEnumerator on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_IsAwake, m_IsStarted;
		public GameObject gameObject { get { return m_GameObject; } }
		public virtual Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
		public void SendMessage( string methodName ) { m_GameObject.SendMessage( methodName ); }
		public void SendMessage( string methodName, object value ) { m_GameObject.SendMessage( methodName, value ); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it runs no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal MonoBehaviour m_Owner;
		internal string m_strName;
		internal object m_Wait;
		internal bool m_IsDone;
		internal int m_nFrame;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds( float seconds ) { m_fSeconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal void DoAwake()
		{
			m_IsAwake = true;
			Call( "Awake", null );
		}

		internal MethodInfo FindMethod( string methodName, object value )
		{
			MethodInfo best = null;
			for( Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType )
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( m.Name != methodName || m.GetParameters().Length > 1 ) continue;
					if( best == null || ( m.GetParameters().Length == 1 ) == ( value != null ) ) best = m;
				}
			return best;
		}

		internal object Call( string methodName, object value )
		{
			MethodInfo m = FindMethod( methodName, value );
			// A name with no such method does nothing in this stub, while Unity's SendMessage by
			// default logs an error when no receiver is found.
			if( m == null ) return null;
			object[] args = new object[m.GetParameters().Length];
			if( args.Length == 1 )
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args[0] = value == null || pt.IsInstanceOfType( value ) ? value : Convert.ChangeType( value, pt );
				if( args[0] == null && pt.IsValueType ) args[0] = Activator.CreateInstance( pt );
			}
			try { return m.Invoke( m.IsStatic ? null : this, args ); }
			catch( TargetInvocationException e ) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( e.InnerException ).Throw(); throw; }
		}

		public Coroutine StartCoroutine( string methodName ) { return StartCoroutine( methodName, null ); }
		public Coroutine StartCoroutine( string methodName, object value )
		{
			IEnumerator e = Call( methodName, value ) as IEnumerator;
			return e == null ? null : Player.StartCoroutine( this, e, methodName );
		}
		public Coroutine StartCoroutine( IEnumerator routine ) { return Player.StartCoroutine( this, routine, null ); }

		public void StopCoroutine( string methodName )
		{
			foreach( Coroutine c in Player.m_Coroutines )
				if( c.m_Owner == this && c.m_strName == methodName ) c.m_IsDone = true;
		}
		public void StopCoroutine( Coroutine routine ) { if( routine != null ) routine.m_IsDone = true; }


	}
}
