// Stand-in for UnityEngine.Object: names, destroy at the end of the frame (a destroyed object then
// compares equal to null), Instantiate (a deep copy of the hierarchy), DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_IsDestroyed;
		public virtual string name { get; set; }

		public static bool operator ==( Object a, Object b )
		{
			bool aNull = (object)a == null || a.m_IsDestroyed;
			bool bNull = (object)b == null || b.m_IsDestroyed;
			if( aNull || bNull ) return aNull && bNull;
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return o != null; }
		public override bool Equals( object o ) { return ReferenceEquals( this, o ) || ( o == null && m_IsDestroyed ); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy( Object obj )
		{
			if( obj != null ) Player.m_DestroyQueue.Add( obj );
		}

		public static void DontDestroyOnLoad( Object obj )
		{
			GameObject go = obj as GameObject ?? ( obj as Component )?.gameObject;
			if( go != null ) go.transform.root.gameObject.m_IsKeep = true;
		}

		public static Object FindObjectOfType( Type type )
		{
			foreach( GameObject go in Player.AllObjects( false ) )
				foreach( Component c in go.m_Components )
					if( type.IsInstanceOfType( c ) ) return c;
			return null;
		}

		public static Object Instantiate( Object original )
		{
			// Only a GameObject is accepted, and a Component throws at this cast, while Unity
			// copies the component's object and returns the copy's component.
			GameObject src = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			Player.m_nBuilding++;
			GameObject copy = Clone( src, null, map );
			copy.name = src.name + "(Clone)";
			foreach( object o in map.Values )
				if( o is Component c ) Remap( c, map );
			Player.m_nBuilding--;
			copy.Activated();
			return copy;
		}

		static GameObject Clone( GameObject src, Transform parent, Dictionary<object, object> map )
		{
			GameObject go = new GameObject( src.name, false );
			go.m_IsActive = src.m_IsActive;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.m_LocalPosition = src.transform.m_LocalPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			foreach( Component c in src.m_Components )
			{
				if( c is Transform ) continue;
				// A shallow copy of every field, private ones too, so arrays and lists stay shared
				// with the source, while Unity copies only serialized fields and gives the copy
				// its own arrays and lists.
				Component cc = (Component)c.CloneMembers();
				cc.m_GameObject = go;
				cc.m_IsAwake = false;
				cc.m_IsStarted = false;
				go.m_Components.Add( cc );
				map[c] = cc;
			}
			if( parent != null ) go.transform.SetParent( parent );
			else Player.Register( go );
			foreach( Transform child in src.transform.m_Children.ToArray() )
				Clone( child.gameObject, go.transform, map );
			return go;
		}

		static void Remap( Component c, Dictionary<object, object> map )
		{
			for( Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType )
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					if( !typeof(Object).IsAssignableFrom( f.FieldType ) || f.Name == "m_GameObject" ) continue;
					object v = f.GetValue( c );
					if( v != null && map.TryGetValue( v, out object nv ) ) f.SetValue( c, nv );
				}
		}

		internal virtual object CloneMembers() { return MemberwiseClone(); }
	}

	public class HideInInspector : Attribute { }
	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute() { }
		public MultilineAttribute( int lines ) { }
	}
}
