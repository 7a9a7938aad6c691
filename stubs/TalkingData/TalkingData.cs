// Stand-in for the TalkingData analytics SDK: each call is recorded in TalkingDataGA.m_Events and printed.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
	public static List<string> m_Events = new List<string>();
	internal static void Record( string strEvent ) { m_Events.Add( strEvent ); Debug.Log( "TalkingData " + strEvent ); }
	public static void OnStart( string appId, string channelId ) { Record( "OnStart " + channelId ); }
	/// <summary>
	/// A fixed string in this stub; the SDK returns the device's own identifier.
	/// </summary>
	public static string GetDeviceId() { return "device"; }
}

public class TDGAAccount
{
	public string m_strAccount;
	public static TDGAAccount SetAccount( string accountId ) { TalkingDataGA.Record( "SetAccount " + accountId ); return new TDGAAccount { m_strAccount = accountId }; }
	public void SetLevel( int level ) { TalkingDataGA.Record( "SetLevel " + level ); }
}

public static class TDGAItem
{
	public static void OnPurchase( string item, int number, double price ) { TalkingDataGA.Record( "OnPurchase " + item + " " + number + " " + price ); }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest( string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType )
	{
		TalkingDataGA.Record( "OnChargeRequest " + iapId + " " + currencyAmount + " " + currencyType );
	}
	public static void OnChargeSuccess( string orderId ) { TalkingDataGA.Record( "OnChargeSuccess" ); }
}
