// Stand-in for UnityEngine.Resources: Load(path) gives the prefab outline PATH.prefab (a GameObject kept
// outside the scene, to Instantiate), a text asset PATH.txt or PATH.json, or for a path with no file (missing
// art) a blank placeholder GameObject of that name. FindObjectsOfTypeAll finds inactive objects too.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		public static string Root { get { return Path.Combine( AppContext.BaseDirectory, "Resources" ); } }

		public static Object Load( string path )
		{
			if( m_Loaded.TryGetValue( path, out Object o ) ) return o;
			string file = Path.Combine( Root, path );
			if( File.Exists( file + ".prefab" ) )
				o = Outline.Build( File.ReadAllLines( file + ".prefab" ), false );
			else if( File.Exists( file + ".txt" ) || File.Exists( file + ".json" ) )
				o = new TextAsset { name = Path.GetFileName( path ), text = File.ReadAllText( File.Exists( file + ".txt" ) ? file + ".txt" : file + ".json" ) };
			else
			{
				GameObject blank = new GameObject( Path.GetFileName( path ), false );
				blank.m_IsKeep = true;
				o = blank;
			}
			m_Loaded[path] = o;
			return o;
		}

		public static Object Load( string path, Type type )
		{
			Object o = Load( path );
			return type.IsInstanceOfType( o ) ? o : null;
		}

		public static Object[] FindObjectsOfTypeAll( Type type )
		{
			List<Object> list = new List<Object>();
			foreach( GameObject go in Player.AllObjects( true ) )
				foreach( Component c in go.m_Components )
					if( type.IsInstanceOfType( c ) ) list.Add( c );
			Array array = Array.CreateInstance( type, list.Count );
			for( int i = 0; i < list.Count; i++ ) array.SetValue( list[i], i );
			return (Object[])array;
		}
	}
}
