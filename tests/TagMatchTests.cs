using System;
using UnityEngine;
using Xunit;

public class TagMatchTests : GameTest
{
	[Fact]
	public void ARegisteredPlayerEntersTheTagMatchLounge()
	{
		StartServer();
		// Set before Boot so that the game starts as this player.
		Environment.SetEnvironmentVariable("PLAYER_ID", "tag-match-player");
		Boot();
		Do("press NavigationManager BattleModeUiOpen");
		// The first entry has no nickname, so it opens the nickname popup instead of the lounge.
		Do("press battleModeUI TagMatchEnterCheck");
		Wait(1);
		Assert.NotNull(GameObject.Find("nickNamePopup"));
		Do("type nickNameInput Tagger");
		Do("press ServerDataManager NickNameSave");
		Wait(1);
		// After the nickname is saved, the same button enters the lounge.
		Do("press NavigationManager BattleModeUiOpen");
		Do("press battleModeUI TagMatchEnterCheck");
		Wait(1);
		Assert.Equal("TagMatch_lounge", UnityEngine.Engine.ActiveScene);
		for (int n = 1; n <= 4; n++)
			Assert.Equal("hero" + n, GameObject.Find("tagMatchHero" + n + "/heroSprite").GetComponent<UISprite>().spriteName);
		Assert.Empty(UnityEngine.Engine.Errors);
		Environment.SetEnvironmentVariable("PLAYER_ID", null);
	}

	[Fact]
	public void TheVillageLoaderReachesTheSameScene()
	{
		Boot();
		Do("press NavigationManager GoTagMatchLounge");
		// This path needs no server and reaches the scene within 0.1 seconds.
		Wait(0.1f);
		Assert.Equal("TagMatch_lounge", UnityEngine.Engine.ActiveScene);
		Assert.NotNull(GameObject.Find("TagMatchManager"));
		Assert.Empty(UnityEngine.Engine.Errors);
	}
}
