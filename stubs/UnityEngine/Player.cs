// Stand-in for the Unity player's loop: the objects of the scene, frames on a simulated clock (Start before
// the first Update, Update, coroutines, destroys at the end of the frame, LoadLevel), and the touch and key
// input the host feeds in. Tests and the host drive it: LoadScene, Frame, Run, Click, Tap, Key, Pause, Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Player
	{
		internal static List<GameObject> m_Roots = new List<GameObject>();
		internal static List<Object> m_DestroyQueue = new List<Object>();
		internal static List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal static HashSet<KeyCode> m_KeysUp = new HashSet<KeyCode>();
		internal static List<Action> m_Later = new List<Action>();
		internal static string m_strNextScene;
		internal static int m_nBuilding;
		internal static int m_nSerial;
		internal static int m_nFrame;
		public static float m_fFrameTime = 0.05f;
		public static bool IsQuit;
		public static string SceneName { get; private set; }
		public static Action<string> Output = Console.WriteLine;

		public static string ScenesRoot { get { return Path.Combine( AppContext.BaseDirectory, "Scenes" ); } }

		internal static void Print( string text ) { Output( text ); }

		internal static void Register( GameObject go )
		{
			if( go.transform.parent == null && !m_Roots.Contains( go ) ) m_Roots.Add( go );
		}

		internal static void Later( Action action ) { m_Later.Add( action ); }

		public static List<GameObject> AllObjects( bool includeInactive )
		{
			List<GameObject> list = new List<GameObject>();
			foreach( GameObject root in m_Roots.ToArray() ) Collect( root, list, includeInactive );
			return list;
		}

		static void Collect( GameObject go, List<GameObject> list, bool includeInactive )
		{
			if( go.m_IsDestroyed || ( !includeInactive && !go.m_IsActive ) ) return;
			list.Add( go );
			foreach( Transform t in go.transform.m_Children.ToArray() ) Collect( t.gameObject, list, includeInactive );
		}

		// Destroys all but the DontDestroyOnLoad objects and builds the scene outline Scenes/NAME.
		public static void LoadScene( string strName )
		{
			foreach( GameObject root in m_Roots.ToArray() )
				if( !root.m_IsKeep ) DestroyNow( root );
			SceneName = strName;
			Outline.Build( File.ReadAllLines( Path.Combine( ScenesRoot, strName ) ), true );
		}

		// Destroys everything, for a fresh start.
		public static void Reset()
		{
			foreach( GameObject root in m_Roots.ToArray() ) DestroyNow( root );
			m_Roots.Clear();
			m_Coroutines.Clear();
			m_DestroyQueue.Clear();
			m_Later.Clear();
			m_KeysUp.Clear();
			m_strNextScene = null;
			IsQuit = false;
			Time.time = 0f;
		}

		public static void Frame()
		{
			Time.time += m_fFrameTime;
			m_nFrame++;
			List<Action> later = new List<Action>( m_Later );
			m_Later.Clear();
			foreach( Action action in later ) action();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach( GameObject go in AllObjects( false ) )
				foreach( Component c in go.m_Components )
					if( c is MonoBehaviour mb ) behaviours.Add( mb );
			foreach( MonoBehaviour mb in behaviours )
				if( !mb.m_IsStarted && mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_IsDestroyed )
				{
					mb.m_IsStarted = true;
					if( mb.Call( "Start", null ) is IEnumerator e ) StartCoroutine( mb, e, "Start" );
				}
			foreach( MonoBehaviour mb in behaviours )
				if( mb.m_IsStarted && mb.enabled && mb.gameObject.activeInHierarchy && !mb.m_IsDestroyed )
					mb.Call( "Update", null );
			foreach( Coroutine c in m_Coroutines.ToArray() )
				if( !c.m_IsDone && c.m_nFrame < m_nFrame && Ready( c ) ) Step( c );
			m_Coroutines.RemoveAll( c => c.m_IsDone );
			m_KeysUp.Clear();
			EndOfFrame();
		}

		internal static void EndOfFrame()
		{
			while( m_DestroyQueue.Count > 0 )
			{
				List<Object> queue = new List<Object>( m_DestroyQueue );
				m_DestroyQueue.Clear();
				foreach( Object o in queue )
				{
					if( o is GameObject go ) DestroyNow( go );
					else if( o is Component c && !c.m_IsDestroyed )
					{
						c.m_IsDestroyed = true;
						c.gameObject.m_Components.Remove( c );
						if( c is MonoBehaviour mb && mb.m_IsAwake ) mb.Call( "OnDestroy", null );
					}
				}
			}
			if( m_strNextScene != null )
			{
				string strName = m_strNextScene;
				m_strNextScene = null;
				LoadScene( strName );
			}
		}

		static void DestroyNow( GameObject go )
		{
			if( go.m_IsDestroyed ) return;
			foreach( Transform t in go.transform.m_Children.ToArray() ) DestroyNow( t.gameObject );
			foreach( Component c in go.m_Components.ToArray() )
			{
				if( c is MonoBehaviour mb && mb.m_IsAwake ) mb.Call( "OnDestroy", null );
				c.m_IsDestroyed = true;
			}
			go.m_IsDestroyed = true;
			if( go.transform.parent != null && !go.transform.parent.gameObject.m_IsDestroyed ) go.transform.parent.m_Children.Remove( go.transform );
			m_Roots.Remove( go );
		}

		// Runs frames for the given simulated seconds.
		public static void Run( float fSeconds )
		{
			int nFrames = Math.Max( 1, (int)Math.Round( fSeconds / m_fFrameTime ) );
			for( int i = 0; i < nFrames && !IsQuit; i++ ) Frame();
		}

		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine, string strName )
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_strName = strName, m_nFrame = m_nFrame };
			c.m_Stack.Push( routine );
			m_Coroutines.Add( c );
			Step( c );
			return c;
		}

		static bool Ready( Coroutine c )
		{
			if( c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy ) { c.m_IsDone = true; return false; }
			if( c.m_Wait is float until ) return Time.time >= until - 0.0001f;
			if( c.m_Wait is Coroutine inner ) return inner.m_IsDone;
			return true;
		}

		// Runs the coroutine to its next yield.
		static void Step( Coroutine c )
		{
			while( !c.m_IsDone )
			{
				IEnumerator top = c.m_Stack.Peek();
				if( !top.MoveNext() )
				{
					c.m_Stack.Pop();
					if( c.m_Stack.Count == 0 ) c.m_IsDone = true;
					continue;
				}
				object current = top.Current;
				if( current is IEnumerator nested ) { c.m_Stack.Push( nested ); continue; }
				if( current is WaitForSeconds w ) c.m_Wait = Time.time + w.m_fSeconds;
				else c.m_Wait = current as Coroutine;
				return;
			}
		}

		// A touch on the object: press, release and click, as NGUI sends them to a collider's object; none
		// reaches an object without an enabled collider.
		public static bool Click( GameObject go )
		{
			Collider col = go.GetComponent<Collider>();
			if( col == null || !col.enabled ) return false;
			go.SendMessage( "OnPress", true );
			go.SendMessage( "OnPress", false );
			go.SendMessage( "OnClick" );
			return true;
		}

		// A touch at a point: the nearest active object with an enabled collider.
		public static GameObject Tap( float x, float y )
		{
			GameObject best = null;
			float fBest = float.MaxValue;
			foreach( GameObject go in AllObjects( false ) )
			{
				Collider col = go.GetComponent<Collider>();
				if( col == null || !col.enabled ) continue;
				// Only the object's x and y position counts, with no hit test against the
				// collider's size as Unity's and NGUI's raycasts make. On equal distance, the
				// object found later wins.
				float fDist = Vector3.Distance( go.transform.position, new Vector3( x, y, go.transform.position.z ) );
				if( fDist <= fBest ) { fBest = fDist; best = go; }
			}
			if( best != null ) Click( best );
			return best;
		}

		public static void Key( KeyCode key ) { m_KeysUp.Add( key ); }

		public static void Pause()
		{
			// Only OnApplicationPause(true) is sent, unlike Unity, which also sends false when the
			// application resumes.
			foreach( GameObject go in AllObjects( false ) ) go.SendMessage( "OnApplicationPause", true );
		}
	}
}
