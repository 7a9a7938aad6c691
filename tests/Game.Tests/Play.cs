using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Starts the game as the host does, on fresh PlayerPrefs in a file of its own.
public static class Play
{
	public static string Start()
	{
		PlayerPrefs.FilePath = Path.Combine( Path.GetTempPath(), "game-tests-prefs.txt" );
		PlayerPrefs.DeleteAll();
		return Commands.Start();
	}

	public static string Run( params string[] lines )
	{
		string output = "";
		foreach( string line in lines ) output += Commands.Run( line );
		Assert.DoesNotContain( "error:", output );
		return output;
	}

	public static T Find<T>( string strName ) where T : class { return GameObject.Find( strName )?.GetComponent<T>(); }
	public static string Label( string strName ) { return Find<UILabel>( strName ).text; }
}
