// Stand-ins for UnityEngine's small static services: Mathf, Random, Time (simulated clock), Input (keys fed
// by the host), KeyCode, Application (LoadLevel at the end of the frame, Quit, platform), RuntimePlatform, Debug.
namespace UnityEngine
{
	public static class Mathf
	{
		public static float Round( float f ) { return (float)System.Math.Round( f ); }
		public static float Abs( float f ) { return System.Math.Abs( f ); }
		public static int Abs( int n ) { return System.Math.Abs( n ); }
		public static float Clamp01( float f ) { return f < 0 ? 0 : f > 1 ? 1 : f; }
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp01( t ); }
	}

	public static class Random
	{
		public static System.Random m_Random = new System.Random();
		// int: max exclusive; float: max inclusive
		public static int Range( int min, int max ) { return max <= min ? min : m_Random.Next( min, max ); }
		public static float Range( float min, float max ) { return min + (float)m_Random.NextDouble() * ( max - min ); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Player.m_fFrameTime; } }
	}

	public enum KeyCode { None, A, B, C, D, E, F, Escape }

	public static class Input
	{
		public static bool GetKeyUp( KeyCode key ) { return Player.m_KeysUp.Contains( key ); }
	}

	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel( string strName ) { Player.m_strNextScene = strName; }
		public static void Quit() { Player.IsQuit = true; }
	}

	public static class Debug
	{
		public static void Log( object message ) { Player.Print( "[log] " + message ); }
	}
}
