/*
 * Drives the team-battle lounge before a PvP match. Start fills the ten team slots from
 * NinjaInfoManager, plays the BGM, reads the "SpecialPack1" pref that gates auto-play, and creates
 * the two battle coroutines. A free or paid play waits 2 s of real time, resets the round state in
 * NinjaInfoManager and loads "Pvp_battle"; the paid path first checks and later removes 50000
 * coins. Auto-play state lives in NinjaInfoManager.pvpAutoPlay as "on" or "off". Update redraws
 * the currency labels every frame, and Escape returns to the Village scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeamBattleLounge : MonoBehaviour {

	public UISprite[] ninjaListSprite;
	public GameObject playBtFree;
	public GameObject playBtGold;
	public UILabel playRemainLabel;
	public UILabel goldLabel;
	public UILabel meatLabel;
	public UILabel rubyLabel;
	public UILabel stoneLabel;
	public int randomNumSet;
	public int randomStageNumSet;
	public int remainTicketNum;
	public int nowBattleScore;
	public GameObject contents_Ranking;
	public GameObject contents_Guide;
	public UISprite menu1Sprite;
	public UISprite menu2Sprite;
	string goldNumber;
	string meatNumber;

	public GameObject autoPlayBt_On;
	public GameObject autoPlayBt_Off;
	int autoPurchaseCheck;
	IEnumerator goToBattle_c;
	IEnumerator goToBattleForFree_c;

	public GameObject autoPlayPopup;

	void Start () {

		// Both ninjaListSprite and ninjaTeamPositionData need at least 10 entries.
		for(int j=0; j<10; j++)
		{
			ninjaListSprite[j].spriteName = "ninja" + NinjaInfoManager.Instance.ninjaTeamPositionData[j];
		}

		BgmPlay();
		// Only a value of 1 lets AutoPlayBtOn switch auto-play on; any other value opens the
		// package popup.
		autoPurchaseCheck = StatController.instance.GetPrefsInt("SpecialPack1");

		// Created up front so the enumerators passed to StopCoroutine are never null.
		goToBattle_c = PlayBattleAction();
		goToBattleForFree_c = PlayBattleForFreeAction();

		AutoPlayBtSetting();

	}



	public void BgmPlay()
	{

		BgmManager.Instance.Stop();
		BgmManager.Instance.PlayMusic(BgmManager.Instance.teamBattleBgm, true);

	}




	public void AutoPlayBtSetting()
	{

		// Any value other than "off" shows the On button, while AutoPvpPlayRun acts only on
		// exactly "on".
		if(NinjaInfoManager.Instance.pvpAutoPlay == "off")
		{

                autoPlayBt_On.SetActive(false);
                autoPlayBt_Off.SetActive(true);
			
		}
		else
		{

				autoPlayBt_On.SetActive(true);
                autoPlayBt_Off.SetActive(false);

		}
		
	}

	/// <summary>
	/// A free ticket is used first; e.g. with 0 tickets and 60000 coins it calls PlayBattle, and
	/// with 0 tickets and 40000 coins it does nothing.
	/// </summary>
	public void AutoPvpPlayRun()
	{

		if(NinjaInfoManager.Instance.pvpAutoPlay == "on")
		{

			if(remainTicketNum > 0)
			{
				
				PlayBattleForFree();
				
			}
			else if(CoinManager.Instance.Coins >= (50000) && remainTicketNum <= 0)
			{
				
				PlayBattle();
				
			}

		}


	}





	public void AutoPlayBtOn()
	{

		if(autoPurchaseCheck == 1)
		{

			NinjaInfoManager.Instance.pvpAutoPlay = "on";

			autoPlayBt_On.SetActive(true);
			autoPlayBt_Off.SetActive(false);

			AutoPvpPlayRun();
			
		}
		else
		{

			autoPlayPopup.SetActive(true);
			
		}


		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);


	}



	public void AutoPlayBtOff()
	{

		NinjaInfoManager.Instance.pvpAutoPlay = "off";

		autoPlayBt_On.SetActive(false);
		autoPlayBt_Off.SetActive(true);

		// Stopping these during the 2 s wait cancels the scene load and, on the paid path, the
		// coin charge.
		StopCoroutine(goToBattle_c);
		StopCoroutine(goToBattleForFree_c);

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);


	}





	public void PackagePopClose()
	{

		autoPlayPopup.SetActive(false);

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		
	}









	public void RankingUIOpen()
	{

		contents_Ranking.SetActive(true);
		contents_Guide.SetActive(false);

		menu1Sprite.spriteName = "bt_arr_green";
		menu2Sprite.spriteName = "bt_arr_grey";

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		
	}



	public void GuideUIOpen()
	{

		contents_Ranking.SetActive(false);
		contents_Guide.SetActive(true);

		menu1Sprite.spriteName = "bt_arr_grey";
		menu2Sprite.spriteName = "bt_arr_green";

		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

	}





	public void RandomNumGen()
	{

		// Random.Range on ints excludes the upper bound, so this gives 0 to 9 and the next method
		// 50 to 1399.
		randomNumSet = Random.Range(0, 10); // 0부터 9까지 랜덤값

	}




	public void RandomStageNumGen()
	{
		randomStageNumSet = Random.Range(50, 1400);
	}





	public void GoVillage()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		SceneManager.LoadScene("Village");
	}




	public void PlayBattle()
	{

		// A stopped or advanced iterator resumes mid-way, so a fresh one is made; stopping the old
		// one also means a double click charges once.
		StopCoroutine(goToBattle_c);
		goToBattle_c = PlayBattleAction();

		// Coins are checked at click time but removed 2 s later in PlayBattleAction, without
		// another check.
		if(CoinManager.Instance.Coins >= 50000)
		{

			SoundManager.Instance.PlaySound(SoundManager.Instance.teamBattle_playBt);
			
			StartCoroutine(goToBattle_c);
			
		}
		else
		{

			Debug.Log("골드가 부족합니다.");
			
		}

	}



	IEnumerator PlayBattleAction()
	{
		// Realtime wait, so a Time.timeScale of 0 does not hold up the scene change.
		yield return new WaitForSecondsRealtime(2f);
		CoinManager.Instance.RemoveCoins(50000);
		NinjaInfoManager.Instance.nowRoundNum = 1;
		// A fresh array with all 10 entries at 0 holds no round results.
		NinjaInfoManager.Instance.roundResult = new int[10];
		SceneManager.LoadScene("Pvp_battle");
	}


	/// <summary>
	/// This path neither checks nor changes remainTicketNum; PlayBtSelection and AutoPvpPlayRun
	/// choose it only when at least one ticket remains.
	/// </summary>
	public void PlayBattleForFree()
	{

		StopCoroutine(goToBattleForFree_c);
		goToBattleForFree_c = PlayBattleForFreeAction();

		StartCoroutine(goToBattleForFree_c);

		SoundManager.Instance.PlaySound(SoundManager.Instance.teamBattle_playBt);

		
	}



	IEnumerator PlayBattleForFreeAction()
	{
		
		yield return new WaitForSecondsRealtime(2f);

		NinjaInfoManager.Instance.nowRoundNum = 1;
		NinjaInfoManager.Instance.roundResult = new int[10];

		SceneManager.LoadScene("Pvp_battle");

	}




	/// <summary>
	/// "#,###" formats zero as an empty string, so values of 0 or less use ToString; 1234567
	/// becomes "1,234,567" and 0 stays "0".
	/// </summary>
	void RefreshPointLabel()
	{

	long goldNum = CoinManager.Instance.Coins;
	
	if(goldNum <= 0)
	{
		goldLabel.text = goldNum.ToString();
	}
	else
	{
		goldLabel.text = GetCommaText(goldNum);
	}




	long meatNum = CoinManager.Instance.Meats;
	
	if(meatNum <= 0)
	{
		meatLabel.text = meatNum.ToString();
	}
	else
	{
		meatLabel.text = GetCommaText(meatNum);
	}




	long rubyNum = CoinManager.Instance.Rubys;
	
	if(rubyNum <= 0)
	{
		rubyLabel.text = rubyNum.ToString();
	}
	else
	{
		rubyLabel.text = GetCommaText(rubyNum);
	}


	long stoneNum = CoinManager.Instance.Stones;
	
	if(stoneNum <= 0)
	{
		stoneLabel.text = stoneNum.ToString();
	}
	else
	{
		stoneLabel.text = GetCommaText(stoneNum);
	}


	}




	public void PlayBtSelection()
	{

		if(remainTicketNum >= 1)
		{

			playBtFree.SetActive(true);
			playBtGold.SetActive(false);
			// e.g. 3 tickets show as "3 / 10".
			playRemainLabel.text = remainTicketNum + " / 10";
			
		}
		else
		{

			playBtFree.SetActive(false);
			playBtGold.SetActive(true);
			
		}


	}





	/// <summary>
	/// Uses "#,###", unlike the list items' "#,##0", which is why RefreshPointLabel handles zero
	/// separately.
	/// </summary>
	public string GetCommaText(long number)
	{

		return string.Format("{0:#,###}", number);

	}














	void Update () {


		// Called every frame, so the labels follow coin changes without explicit refresh calls.
		RefreshPointLabel();


		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GoVillage();
		}

	
	}
}
