// Stand-in for UnityEngine.PlayerPrefs: the keys live in one plain file ("key=value" a line) in the working
// folder, or at the path in the PLAYERPREFS environment variable or FilePath; read at start, written on each change.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> m_Keys;
		static string m_strPath = System.Environment.GetEnvironmentVariable( "PLAYERPREFS" ) ?? "PlayerPrefs.txt";

		public static string FilePath
		{
			get { return m_strPath; }
			set { m_strPath = value; m_Keys = null; }
		}

		static Dictionary<string, string> Keys
		{
			get
			{
				if( m_Keys != null ) return m_Keys;
				m_Keys = new Dictionary<string, string>();
				if( File.Exists( m_strPath ) )
					foreach( string line in File.ReadAllLines( m_strPath ) )
					{
						int n = line.IndexOf( '=' );
						if( n > 0 ) m_Keys[line.Substring( 0, n )] = line.Substring( n + 1 );
					}
				return m_Keys;
			}
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, string> kv in Keys ) lines.Add( kv.Key + "=" + kv.Value );
			File.WriteAllLines( m_strPath, lines );
		}

		public static int GetInt( string key ) { return GetInt( key, 0 ); }
		public static int GetInt( string key, int defaultValue )
		{
			return Keys.TryGetValue( key, out string v ) && int.TryParse( v, out int n ) ? n : defaultValue;
		}
		public static void SetInt( string key, int value ) { Keys[key] = value.ToString(); Save(); }
		public static string GetString( string key ) { return GetString( key, "" ); }
		public static string GetString( string key, string defaultValue ) { return Keys.TryGetValue( key, out string v ) ? v : defaultValue; }
		public static void SetString( string key, string value ) { Keys[key] = value.Replace( "\n", " " ); Save(); }
		public static void DeleteAll() { Keys.Clear(); Save(); }
	}
}
