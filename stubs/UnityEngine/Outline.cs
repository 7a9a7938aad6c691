// Stand-in for Unity's scene and prefab files: a plain text outline, one object a line, two spaces of indent
// a level, then " | "-separated components: "Type", "Type: field=value ...", "UILabel: text",
// "UISprite: sprite", "UIButtonMessage: Function > Target", and "inactive". A component whose type has a table
// Resources/Data/TYPE.json gets the table's values in its public fields, as the Inspector gives them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Outline
	{
		static Dictionary<string, Type> m_Types = new Dictionary<string, Type>();
		static JsonSerializerOptions m_Json = new JsonSerializerOptions { IncludeFields = true };

		// Builds the objects; a scene's are registered and woken, a prefab's kept aside for Instantiate.
		public static GameObject Build( string[] lines, bool IsScene )
		{
			List<GameObject> roots = new List<GameObject>();
			List<GameObject> built = new List<GameObject>();
			List<KeyValuePair<UIButtonMessage, string>> targets = new List<KeyValuePair<UIButtonMessage, string>>();
			List<GameObject> stack = new List<GameObject>();
			Player.m_nBuilding++;
			try
			{
				foreach( string raw in lines )
				{
					if( raw.Trim().Length == 0 || raw.TrimStart().StartsWith( "#" ) ) continue;
					int nDepth = ( raw.Length - raw.TrimStart( ' ' ).Length ) / 2;
					string[] parts = raw.Trim().Split( " | " );
					GameObject go = new GameObject( parts[0].Trim(), false );
					if( nDepth > stack.Count ) throw new FormatException( "outline indent: " + raw );
					stack.RemoveRange( nDepth, stack.Count - nDepth );
					if( nDepth > 0 ) go.transform.SetParent( stack[nDepth - 1].transform );
					else roots.Add( go );
					stack.Add( go );
					built.Add( go );
					for( int i = 1; i < parts.Length; i++ ) AddPart( go, parts[i].Trim(), targets );
				}
				foreach( KeyValuePair<UIButtonMessage, string> kv in targets )
				{
					kv.Key.target = built.FindLast( g => g.name == kv.Value );
					// a target outside the outline is looked up by name when clicked
					if( kv.Key.target == null ) kv.Key.m_strTarget = kv.Value;
				}
			}
			finally { Player.m_nBuilding--; }
			if( !IsScene )
			{
				roots[0].m_IsKeep = true;
				return roots[0];
			}
			foreach( GameObject root in roots ) Player.Register( root );
			foreach( GameObject root in roots ) root.Activated();
			return roots.Count > 0 ? roots[0] : null;
		}

		static void AddPart( GameObject go, string part, List<KeyValuePair<UIButtonMessage, string>> targets )
		{
			if( part == "inactive" ) { go.m_IsActive = false; return; }
			int nColon = part.IndexOf( ':' );
			string strType = nColon < 0 ? part : part.Substring( 0, nColon ).Trim();
			string strArgs = nColon < 0 ? "" : part.Substring( nColon + 1 ).Trim();
			Component c = go.AddComponentQuiet( FindType( strType ) );
			string table = Path.Combine( Resources.Root, "Data", strType + ".json" );
			// One table serves every component of that type, before the line's own values, while a
			// Unity scene stores the values of each component separately.
			if( File.Exists( table ) ) ApplyTable( c, File.ReadAllText( table ) );
			if( strArgs.Length == 0 ) return;
			if( c is UILabel label ) label.text = strArgs;
			else if( c is UISprite sprite ) sprite.spriteName = strArgs;
			else if( c is UIButtonMessage msg )
			{
				string[] fn = strArgs.Split( '>' );
				msg.functionName = fn[0].Trim();
				if( fn.Length > 1 ) targets.Add( new KeyValuePair<UIButtonMessage, string>( msg, fn[1].Trim() ) );
			}
			else
				foreach( string pair in strArgs.Split( ' ', StringSplitOptions.RemoveEmptyEntries ) )
				{
					string[] kv = pair.Split( '=' );
					SetMember( c, kv[0], kv[1] );
				}
		}

		static void SetMember( object target, string strName, string strValue )
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			FieldInfo f = target.GetType().GetField( strName, flags );
			if( f != null ) { f.SetValue( target, Parse( strValue, f.FieldType ) ); return; }
			PropertyInfo p = target.GetType().GetProperty( strName, flags );
			if( p == null ) throw new FormatException( "no member " + strName + " in " + target.GetType().Name );
			p.SetValue( target, Parse( strValue, p.PropertyType ) );
		}

		static object Parse( string strValue, Type type )
		{
			if( type.IsEnum ) return Enum.Parse( type, strValue );
			return Convert.ChangeType( strValue, type, System.Globalization.CultureInfo.InvariantCulture );
		}

		static void ApplyTable( Component c, string json )
		{
			using JsonDocument doc = JsonDocument.Parse( json );
			foreach( JsonProperty prop in doc.RootElement.EnumerateObject() )
			{
				FieldInfo f = c.GetType().GetField( prop.Name, BindingFlags.Instance | BindingFlags.Public );
				if( f == null ) throw new FormatException( "no field " + prop.Name + " in " + c.GetType().Name );
				f.SetValue( c, prop.Value.Deserialize( f.FieldType, m_Json ) );
			}
		}

		static Type FindType( string strName )
		{
			if( m_Types.TryGetValue( strName, out Type type ) ) return type;
			try { Assembly.Load( "Game" ); } catch( FileNotFoundException ) { }
			foreach( Assembly a in AppDomain.CurrentDomain.GetAssemblies() )
				foreach( Type t in a.GetTypes() )
					if( t.Name == strName && typeof(Component).IsAssignableFrom( t ) ) type = t;
			if( type == null ) throw new FormatException( "no component type " + strName );
			m_Types[strName] = type;
			return type;
		}
	}
}
