// The start: does the Unity player's part. Builds the "Stage" scene and reads commands, one a line, from
// standard input: show [NAME], click NAME, tap X Y, key K, wait SECONDS, pause, quit.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Commands
{
	// Builds the first scene and runs its first frame.
	public static string Start()
	{
		// Invariant culture makes float.Parse in tap and wait, and the printed positions, use '.'
		// as the decimal point on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Player.Reset();
		return Capture( () => { Player.LoadScene( "Stage" ); Player.Frame(); } );
	}

	public static string Run( string line )
	{
		// The split gives at most two parts, so a NAME containing spaces stays whole: "click
		// Button (Item)-0" gives the command "click" and arg "Button (Item)-0".
		string[] words = line.Trim().Split( ' ', 2 );
		string arg = words.Length > 1 ? words[1].Trim() : "";
		return Capture( () =>
		{
			switch( words[0] )
			{
				// A blank line does nothing and prints nothing.
				case "": break;
				case "show": Show( arg ); break;
				case "click":
					GameObject go = GameObject.Find( arg );
					// Return leaves only the lambda, so a failed click runs no frame.
					if( go == null ) { Player.Output( "no active object " + arg ); return; }
					if( !Player.Click( go ) ) { Player.Output( "no touch: " + arg + " has no enabled collider" ); return; }
					Player.Frame();
					break;
				case "tap":
					string[] xy = arg.Split( ' ' );
					// A missing Y or a bad number throws, and Capture turns that into an "error:"
					// line.
					GameObject hit = Player.Tap( float.Parse( xy[0] ), float.Parse( xy[1] ) );
					Player.Output( hit == null ? "nothing to tap" : "tapped " + hit.name );
					Player.Frame();
					break;
				case "key":
					// The KeyCode name is matched ignoring case, so "key escape" gives
					// KeyCode.Escape; an unknown name throws and Capture reports it.
					Player.Key( (KeyCode)Enum.Parse( typeof(KeyCode), arg, true ) );
					Player.Frame();
					break;
				case "wait": Player.Run( float.Parse( arg ) ); break;
				case "pause": Player.Pause(); Player.Frame(); break;
				case "quit": Application.Quit(); break;
				default: Player.Output( "commands: show [NAME], click NAME, tap X Y, key K, wait SECONDS, pause, quit" ); break;
			}
		} );
	}

	/// <summary>
	/// Output is sent to a buffer while the action runs, and the previous sink is restored even on
	/// an exception, so one bad command cannot stop the input loop.
	/// </summary>
	static string Capture( Action action )
	{
		StringBuilder sb = new StringBuilder();
		Action<string> old = Player.Output;
		Player.Output = s => sb.AppendLine( s );
		try { action(); }
		catch( Exception e ) { sb.AppendLine( "error: " + e ); }
		finally { Player.Output = old; }
		return sb.ToString();
	}

	// The active objects under NAME (all when none), with label texts, enabled sprites, what a click sends,
	// muted sources and hinted pieces.
	static void Show( string strName )
	{
		if( strName.Length == 0 )
		{
			// Only roots start a walk here; the recursive Show reaches their descendants.
			foreach( GameObject root in Player.AllObjects( false ) )
				if( root.transform.parent == null ) Show( root, 0 );
			return;
		}
		GameObject go = GameObject.Find( strName );
		if( go == null ) Player.Output( "no active object " + strName );
		else Show( go, 0 );
	}

	static void Show( GameObject go, int nDepth )
	{
		// Each level of depth indents by two spaces.
		StringBuilder sb = new StringBuilder( new string( ' ', nDepth * 2 ) + go.name );
		Vector3 pos = go.transform.position;
		UILabel label = go.GetComponent<UILabel>();
		if( label != null && label.enabled ) sb.Append( " \"" + label.text + "\"" );
		UISprite sprite = go.GetComponent<UISprite>();
		if( sprite != null && sprite.enabled ) sb.Append( " [" + sprite.spriteName + "]" );
		UISlider slider = go.GetComponent<UISlider>();
		if( slider != null ) sb.Append( " =" + slider.value );
		UIToggle toggle = go.GetComponent<UIToggle>();
		if( toggle != null ) sb.Append( toggle.value ? " (on)" : " (off)" );
		AudioSource audio = go.GetComponent<AudioSource>();
		if( audio != null && audio.mute ) sb.Append( " (muted)" );
		// only the hint enlarges a piece
		if( go.GetComponent<ItemObject>() != null && go.transform.localScale.x > 1f ) sb.Append( " (hint)" );
		Collider col = go.GetComponent<Collider>();
		// A position appears only with an enabled collider and a nonzero x or y, for example "
		// @120,-35".
		if( col != null && col.enabled && ( pos.x != 0 || pos.y != 0 ) ) sb.Append( " @" + pos.x + "," + pos.y );
		foreach( UIButtonMessage msg in go.GetComponents<UIButtonMessage>() )
			if( msg.enabled && !string.IsNullOrEmpty( msg.functionName ) )
				sb.Append( " -> " + ( msg.target == null ? msg.m_strTarget ?? go.name : msg.target.name ) + "." + msg.functionName );
		Player.Output( sb.ToString() );
		// Children that are not activeSelf are left out, together with everything under them.
		foreach( Transform child in go.transform )
			if( child.gameObject.activeSelf ) Show( child.gameObject, nDepth + 1 );
	}
}

public static class Program
{
	public static void Main()
	{
		Console.Write( Commands.Start() );
		string line;
		// The loop ends at end of input or once Player.IsQuit is true.
		while( !Player.IsQuit && ( line = Console.ReadLine() ) != null )
		{
			// Each command is echoed before its output, so the transcript pairs them.
			Console.WriteLine( "> " + line );
			Console.Write( Commands.Run( line ) );
		}
	}
}
