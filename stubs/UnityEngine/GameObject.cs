// Stand-in for UnityEngine.GameObject: a name, an active flag, a Transform and components.
// GameObject.Find finds active objects only (a name, or a path "A/B").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_IsActive = true;
		internal bool m_IsKeep;
		internal int m_nSerial;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject( string strName ) : this( strName, true ) { }
		internal GameObject( string strName, bool IsRegister )
		{
			name = strName;
			m_nSerial = ++Player.m_nSerial;
			transform = new Transform();
			transform.m_GameObject = this;
			m_Components.Add( transform );
			if( IsRegister ) Player.Register( this );
		}

		public bool activeSelf { get { return m_IsActive; } }
		public bool activeInHierarchy
		{
			get { return m_IsActive && !m_IsDestroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		/// <summary>
		/// Only Awake of newly active components runs here; Unity also calls OnEnable on activation
		/// and OnDisable on deactivation.
		/// </summary>
		public void SetActive( bool value )
		{
			if( m_IsActive == value ) return;
			m_IsActive = value;
			if( value ) Activated();
		}

		// Runs Awake of the components that become active for the first time.
		internal void Activated()
		{
			if( !activeInHierarchy || Player.m_nBuilding > 0 ) return;
			foreach( Component c in m_Components.ToArray() )
				if( c is MonoBehaviour mb && !mb.m_IsAwake ) mb.DoAwake();
			foreach( Transform t in transform.m_Children.ToArray() )
				t.gameObject.Activated();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof(T) ); }

		public Component AddComponent( Type type )
		{
			Component c = (Component)Activator.CreateInstance( type );
			c.m_GameObject = this;
			m_Components.Add( c );
			if( c is MonoBehaviour mb && activeInHierarchy && Player.m_nBuilding == 0 ) mb.DoAwake();
			return c;
		}

		internal Component AddComponentQuiet( Type type )
		{
			Player.m_nBuilding++;
			try { return AddComponent( type ); } finally { Player.m_nBuilding--; }
		}

		public T GetComponent<T>() where T : class { return GetComponent( typeof(T) ) as T; }
		public Component GetComponent( Type type ) { return m_Components.Find( c => type.IsInstanceOfType( c ) && !c.m_IsDestroyed ); }

		public T[] GetComponents<T>() where T : class { return m_Components.FindAll( c => c is T && !c.m_IsDestroyed ).ConvertAll( c => c as T ).ToArray(); }

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// the active objects' components only, as Unity's default
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			Collect( this, list );
			return list.ToArray();
		}

		static void Collect<T>( GameObject go, List<T> list ) where T : class
		{
			if( !go.m_IsActive ) return;
			foreach( Component c in go.m_Components )
				if( c is T t && !c.m_IsDestroyed ) list.Add( t );
			foreach( Transform child in go.transform.m_Children )
				Collect( child.gameObject, list );
		}

		public void SendMessage( string methodName ) { SendMessage( methodName, null ); }
		/// <summary>
		/// Delivers whether or not the object is active, while Unity sends no messages to inactive
		/// objects.
		/// </summary>
		public void SendMessage( string methodName, object value )
		{
			foreach( Component c in m_Components.ToArray() )
				if( c is MonoBehaviour mb && !mb.m_IsDestroyed ) mb.Call( methodName, value );
		}

		public static GameObject Find( string strName )
		{
			GameObject found = null;
			foreach( GameObject go in Player.AllObjects( true ) )
			{
				if( go.name != strName && !( strName.Contains( "/" ) && go.Path().EndsWith( "/" + strName.TrimStart( '/' ) ) ) ) continue;
				if( !go.activeInHierarchy ) continue;
				// the latest built of that name: a popup just opened hides older ones
				if( found == null || go.m_nSerial > found.m_nSerial ) found = go;
			}
			return found;
		}

		internal string Path() { return ( transform.parent == null ? "" : transform.parent.gameObject.Path() ) + "/" + name; }
	}
}
