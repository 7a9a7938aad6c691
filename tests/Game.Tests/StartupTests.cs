/*
 * Boots the game twice on one fresh PlayerPrefs file: the first boot shows the full map and pays
 * day 1's check-in, and the second, same-day boot pays nothing more.
 */
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void FirstStartShowsTheMapAndGivesTheFirstCheckInOnce()
	{
		Assert.DoesNotContain( "error:", Play.Start() );
		Assert.Equal( "5", Play.Label( "Label (Heart)" ) );
		Assert.Equal( "满", Play.Label( "Label (ChargeTime)" ) );
		for( int i = 1; i <= 60; i++ )
			Assert.Equal( "OnMoveStage", Play.Find<UIButtonMessage>( "Stage-" + i ).functionName );
		Assert.NotNull( GameObject.Find( "Daily Event(Clone)" ) );
		Assert.Equal( "1", Play.Label( "Label (EggCount)" ) );
		Assert.Equal( 1, MyInfo.Instance.GetChip() );

		Assert.DoesNotContain( "error:", Commands.Start() );
		Assert.Null( GameObject.Find( "Daily Event(Clone)" ) );
		Assert.Equal( 1, MyInfo.Instance.GetChip() );
	}

}
