using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstRunSeedsTheCurrencies()
	{
		Boot();
		Assert.Equal(100000, CoinManager.Instance.Coins);
		Assert.Equal(50000, CoinManager.Instance.Meats);
		Assert.Equal(1200, CoinManager.Instance.Rubys);
		Assert.Equal(800, CoinManager.Instance.Stones);
	}
}

public class VillageStartTests : GameTest
{
	[Fact]
	public void StageOnePaysGoldAsGameTimePasses()
	{
		Boot();
		Assert.Equal("100,000", Find<UILabel>("goldLabel").text);
		Wait(60);
		Assert.True(CoinManager.Instance.Coins > 100000);
		Assert.True(Pref("PlayingStage") > 1);
		Assert.Empty(UnityEngine.Engine.Errors);
	}
}
