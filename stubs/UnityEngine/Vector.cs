// Stand-ins for UnityEngine.Vector3 and Vector4: plain value types.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float f ) { return new Vector3( a.x * f, a.y * f, a.z * f ); }
		/// <summary>
		/// Compares each component exactly, unlike Unity's ==, which also treats nearly equal
		/// vectors (within about 1e-5) as equal.
		/// </summary>
		public static bool operator ==( Vector3 a, Vector3 b ) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }
		public static float Distance( Vector3 a, Vector3 b ) { Vector3 d = a - b; return (float)System.Math.Sqrt( d.x * d.x + d.y * d.y + d.z * d.z ); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}
}
