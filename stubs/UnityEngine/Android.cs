// Stand-in for the Android side reached through AndroidJavaClass/AndroidJavaObject: the activity is the
// billing service. Every call answers unpaid: on the next frame it sends "BuyFail" to the "NativeHelper"
// object, as the Android side does. Nothing here can answer paid.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public string m_strClass;
		public AndroidJavaObject( string className, params object[] args ) { m_strClass = className; }

		public void Call( string methodName, params object[] args )
		{
			string strResponse = args.Length > 0 ? args[0] as string : methodName;
			Player.Later( () =>
			{
				GameObject helper = GameObject.Find( "NativeHelper" );
				if( helper != null ) helper.SendMessage( "BuyFail", strResponse );
			} );
		}

		public T Call<T>( string methodName, params object[] args ) { Call( methodName, args ); return default(T); }

		public T GetStatic<T>( string fieldName )
		{
			object activity = new AndroidJavaObject( "currentActivity" );
			return activity is T t ? t : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass( string className ) : base( className ) { }
	}
}
