using Xunit;

public class VillageStartTests : GameTest
{
	[Fact]
	public void StageOnePaysGoldAsGameTimePasses()
	{
		Boot();
		Assert.Equal("100,000", Find<UILabel>("goldLabel").text);
		Assert.Equal("50,000", Find<UILabel>("meatLabel").text);
		Assert.Equal("1,200", Find<UILabel>("rubyLabel").text);
		Assert.Equal("800", Find<UILabel>("stoneLabel").text);
		// After 60 seconds of game time, gold must exceed the 100,000 start and the stage must be
		// past 1.
		Wait(60);
		Assert.True(CoinManager.Instance.Coins > 100000);
		Assert.True(Pref("PlayingStage") > 1);
		Assert.Empty(UnityEngine.Engine.Errors);
	}
}
