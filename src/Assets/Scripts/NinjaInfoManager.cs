/*
 * Keeps one persistent object that loads ninja, hero and dungeon table values from CsvLoader, and
 * counts, levels and team slots through StatController keys. It turns them into the final stat
 * arrays used for team, duel, tag-match and dungeon play. Awake reads the owned-ninja counts,
 * whose length sizes every ninja table array. Start sets the hero count, loads the tables, reads
 * team slots and hero souls, and only then builds tag-match stats. Ninja and hero numbers are
 * 1-based in keys and calls and shifted down by one for array indexes. Save methods write back and
 * then reload.
 */
using UnityEngine;
using JsonFx.Json;
using System;

public class NinjaInfoManager : MonoBehaviour {

	/// <summary>
	/// Set by the first instance's Awake. Any later copy destroys its own GameObject, so the object
	/// marked DontDestroyOnLoad stays the shared instance.
	/// </summary>
	public static NinjaInfoManager Instance;

	public int clearNinjaLevelNum; //현재 자주가 특정 닌자를 클리어해서 얻을 수 있는 닌자의 전체 숫자
	public int[] ninjaAmount; //각 닌자 보유 숫자
	/// <summary>
	/// Scratch copy of one ninja's cached count, set and read only inside NinjaGetSave.
	/// </summary>
	private int ninjaAmountCheck;
	public int[] ninjaPowerNum; //닌자별 기본 공격력
	public int[] ninjaAddPower; //닌자별 추가 공격력
	public int[] ninjaSpeedNum; //닌자별 공격속도
	public int[] ninjaEnergyNum; //닌자별 기본 마나
	public int[] ninjaAddEnergy; //닌자별 추가 마나
	public int[] ninjaRewardNum;
	public int[] needLeafNum;
	public int[] ninjaAttackLevelUpBasic; //닌자 공격력 업그레이드 기본 비용
	public int[] ninjaAttackLevelUpAdd; //닌자 공격력 업그레이드 증가 비용
	public int[] ninjaEnergyLevelUpBasic; //닌자 마나 업그레이드 기본 비용
	public int[] ninjaEnergyLevelUpAdd; //닌자 마나 업그레이드 증가 비용

	public int heroCharacterAmount; //총 영웅 숫자
	public int leaderHeroNum; //리더 영웅 고유번호

	public int[] heroPowerNum; //영웅별 기본 공격력
	public int[] heroAddPower; //영웅별 추가 공격력
	public int[] heroSpeedNum; //영웅별 공격속도
	public int[] heroEnergyNum; //영웅별 기본 마나
	public int[] heroAddEnergy; //영웅별 추가 마나
	public int[] heroPriceNum; //영웅별 소환비용
	public int[] heroSkillNum; //영웅별 스킬 기본 데미지
	public int[] heroAddSkill; //영웅별 스킬 추가 데미지
	/// <summary>
	/// A nonzero value means the hero is activated. The index is the hero number minus one,
	/// refilled from keys ActivateHero1..N.
	/// </summary>
	public int[] heroActivationCheck; //영웅별 영웅자리 배치완료 했는지 체크
	public int[] heroAttackLevelUpBasic; //영웅 공격력 업그레이드 기본 비용
	public int[] heroAttackLevelUpAdd; //영웅 공격력 업그레이드 증가 비용
	public int[] heroEnergyLevelUpBasic; //영웅 마나 업그레이드 기본 비용
	public int[] heroEnergyLevelUpAdd; //영웅 마나 업그레이드 증가 비용
	public int[] heroSkillLevelUpBasic; //영웅 스킬 업그레이드 기본 비용
	public int[] heroSkillLevelUpAdd; //영웅 스킬 업그레이드 증가 비용

	/// <summary>
	/// Set to 10 in Awake before anything reads it. It sizes ninjaTeamPositionData and the key
	/// range ninjaTeamPosition1..10.
	/// </summary>
	public int ninjaTeamSlotNum; //닌자 팀 포지션 슬롯 숫자
	public int[] ninjaTeamPositionData; //닌자팀 배치 포지션 저장 배열
	public int heroTeamPosition; //영웅팀 배치 포지션 저장
	public int ninjaMemberAmount; //실제 닌자 모집 숫자
	/// <summary>
	/// Counter rebuilt by NinjaTeamPositionLoad and then copied into ninjaMemberAmount.
	/// </summary>
	private int ninjaAmountCount;
	public int lockedSlotAmount; //닌자 팀 포지션 중 잠겨 있는 슬롯의 숫자
	public int blankSlotAmount; //닌자 팀 포지션 중 빈 슬롯의 숫자

	/// <summary>
	/// Ten entries, one per team slot, recreated empty by SoulStatLoad.
	/// </summary>
	public int[] ninjaSoulTypeNum;
	public long[] ninjaSoulAbilityNum;
	/// <summary>
	/// Four entries for each of heroes 1 to 4, one per soul slot. HeroSoulSlotCheck fills them with
	/// each soul's ability type, and the matching heroSoulAbilityNum array holds its value.
	/// HeroStatSetting sums them by type.
	/// </summary>
	public int[] heroSoulTypeNum1;
	public long[] heroSoulAbilityNum1;
	public int[] heroSoulTypeNum2;
	public long[] heroSoulAbilityNum2;
	public int[] heroSoulTypeNum3;
	public long[] heroSoulAbilityNum3;
	public int[] heroSoulTypeNum4;
	public long[] heroSoulAbilityNum4;
	/// <summary>
	/// Type and value of the last matching soul in NinjaStatSetting. The type is reset to 0 on each
	/// call, so the value is only read when a soul matched during that same call.
	/// </summary>
	private int soulAbilityType;
	private long soulAbilityNum;
	public string[,] ninjaPositionData;

	/// <summary>
	/// Percentage bonuses on attack. Index 0 is used for ninjas in NinjaStatSetting and index 1 for
	/// heroes in HeroStatSetting. Nothing in this class assigns it, so it must already hold both
	/// entries before either method runs.
	/// </summary>
	public int[] magicFinalStat;

	//팀 스탯 메모리 저장
	public long[] myNinjaAttack; //닌자 각각 공격력 저장 [10] 최대 10닌자까지
	public long[] myNinjaEnergy; //닌자 각각 마나 저장 [10] 최대 10닌자까지
	public float[] myNinjaSpeed; //닌자 각각 공격속도 저장 [10] 최대 10닌자까지
	public long[] myNinjaCritical; //닌자 각각 치명타 저장 [10] 최대 10닌자까지
	public long[] myNinjaAvoid; //닌자 각각 회피 저장 [10] 최대 10닌자까지
	public long[] oppNinjaAttack; //대전 상대 공격력 저장
	public long[] oppNinjaEnergy; //대전 상대 마나 저장
	public float[] oppNinjaSpeed; //대전 상대 공격속도 저장
	public long[] oppNinjaCritical; //대전 상대 치명타 저장
	public long[] oppNinjaAvoid; //대전 상대 회피 저장
	public string pvpNickNamePlayer; //본인 닉네임
	public string pvpNickNameOpp; //대전 상대 닉네임
	public int pvpRankingPlayer; //본인 랭킹
	public int pvpRankingOpp; //상대 랭킹
	public string oppTeamNickName; //대전 상대 팀 보스 닉네임
	public int oppBattleScore; //대전 상대 팀 보스들 파워의 합
	public int[] oppTeamPositionData; //대전 상대 팀 포지션
	public string battleResultString; //대전 결과에 따른 쇼캐이스 문구
	public int teamBattlePoint; //팀 대전 누적 점수
	public int teamBattleReward; //팀 대전 누적 점수로 얻게 되는 리워드
	public int battlePlayed; //오늘 배틀 횟수
	public int ticketUsed; //오늘 배틀을 위해 사용한 티켓 숫자
	public int playTicket; //오늘 배틀을 위해 보유한 티켓 숫자
	public string pvpAutoPlay;

	public int nowRoundNum; //현재 진행 중인 라운드 숫자 저장
	public int[] roundResult;
	public int[] dungeonNinjaLevel; //던전 닌자 레벨
	public long[] dungeonNinjaAttack; //던전 닌자 공격력
	public long[] dungeonNinjaEnergy; //던전 닌자 마나
	public float[] dungeonNinjaSpeed; //던전 닌자 속도
	public int[] dungeonNinjaReward; //던전 닌자 리워드
	public string[] dungeonNinjaAttackType; //던전 닌자 공격 타입

	//팀 스탯 메모리 저장
	public int evoNinjaNum; //돌파 해서 사용 가능한 자주 숫자
	public int activatedHeroAmount;
	public long[] myHeroAttack; //영웅 각각 공격력 저장
	public long[] myHeroEnergy; //영웅 각각 마나 저장
	public float[] myHeroSpeed; //영웅 각각 공격속도 저장
	public long[] myHeroCritical; //영웅 각각 치명타 저장
	public long[] myHeroAvoid; //영웅 각각 회피 저장
	public long[] oppHeroAttack; //대전 상대 공격력 저장
	public long[] oppHeroEnergy; //대전 상대 마나 저장
	public float[] oppHeroSpeed; //대전 상대 공격속도 저장
	public long[] oppHeroCritical; //대전 상대 치명타 저장
	public long[] oppHeroAvoid; //대전 상대 회피 저장
	public string tagMatchNickNamePlayer; //본인 닉네임
	public string tagMatchNickNameOpp; //대전 상대 닉네임
	public int oppTagMatchScore; //대전 상대 팀 보스들 파워의 합
	public int tagMatchRankingPlayer; //오늘 기준 my hero party ranking
	public int[] myHeroPositionData; //내 팀 포지션
	public int[] oppHeroPositionData; //대전 상대 팀 포지션
	public string tagMatchResultString; //대전 결과에 따른 쇼캐이스 문구
	public int tagMatchPoint; //팀 대전 누적 점수
	public int tagMatchReward; //팀 대전 누적 점수로 얻게 되는 리워드
	public int tagMatchPlayed; //오늘 배틀 횟수
	public int tagMatchTicketUsed; //오늘 배틀을 위해 사용한 티켓 숫자
	public int tagMatchTicket; //오늘 배틀을 위해 보유한 티켓 숫자
	public string tagMatchAutoPlay;
	public string tagMatchBgmCheck;

	/// <summary>
	/// Scratch holders for one hero's stats while HeroTeamInfoForTagMatch copies them into the
	/// myHero arrays.
	/// </summary>
	private float attackSpeed; //공격속도
	private long heroPower; //파워 합계
	private int heroLevel; //영웅 레벨 합계
	private long heroEnergy; //에너지 합계
	private long criticalNum;
	private long avoidNum;

	public string iDefCondition;
	public int iDefRankingPlayer;
	public string iDefResultString;
	public int iDefMonsterKillAmount;
	public int iDefReward;
	public int iDefPlayed;
	public int iDefTicketUsed;
	public int iDefPlayTicket;
	public int detailViewNinjaNum;
	public bool dontTouchNinja;
	public string moveCheck;

	/// <summary>
	/// Looked up by name every time NinjaTeamPositionLoad runs. The scene therefore needs a
	/// GameObject named TeamManager carrying that component whenever team positions load.
	/// </summary>
	private TeamManager teamManagerScript;

	/// <summary>
	/// Runs before Start, so clearNinjaLevelNum and ninjaTeamSlotNum are already set when Start
	/// sizes the ninja tables and reads the team slots.
	/// </summary>
	void Awake () {
		if(Instance) DestroyImmediate(gameObject);
		else {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		NinjaMemberInfoLoad ();
		ninjaTeamSlotNum = 10;
		// The myNinja stat arrays are fixed at 10 entries, one per team slot.
		myNinjaAttack = new long[10];
		myNinjaEnergy = new long[10];
		myNinjaSpeed = new float[10];
		myNinjaCritical = new long[10];
		myNinjaAvoid = new long[10];
		battlePlayed = 0;
		ticketUsed = 0;

		teamBattlePoint = 0;

		iDefMonsterKillAmount = 0;
		iDefReward = 0;
		iDefPlayed = 0;
		iDefTicketUsed = 0;
		iDefPlayTicket = 0;
		
		tagMatchPlayed = 0;
		tagMatchTicket = 0;
		tagMatchPoint = 0;
		tagMatchTicketUsed = 0;
		tagMatchReward = 0;

		ninjaPositionData = new string[50,50];

		moveCheck = "off";
	}

	/// <summary>
	/// The order matters. heroCharacterAmount must be set before CsvDataLoad sizes the hero arrays.
	/// HeroSoulSlotCheck must fill the hero soul arrays before HeroTeamInfoForTagMatch calls
	/// HeroStatSetting, which indexes them.
	/// </summary>
	void Start () {
		// The number of hero rows in the table becomes the length of every hero array.
		heroCharacterAmount = CsvLoader.Instance.heroData.Count;
		NinjaStatLoad ();
		NinjaTeamPositionLoad ();
		HeroActivationChecking ();
		HeroSoulSlotCheck (heroCharacterAmount);
		HeroTeamInfoForTagMatch ();

		pvpAutoPlay = "off";
		tagMatchAutoPlay = "off";
	}

	/// <summary>
	/// Rebuilds the array from keys ActivateHero1..N, where a stored 0 means not activated.
	/// </summary>
	public void HeroActivationChecking () {
		heroActivationCheck = new int[heroCharacterAmount];
		for (int cp = 0; cp < heroCharacterAmount; cp++) {
			heroActivationCheck[cp] = StatController.instance.GetPrefsInt ("ActivateHero"+(cp+1).ToString());
		}
	}

	/// <summary>
	/// Collects activated heroes and their final stats for the tag match, packed to the front.
	/// Example: with four heroes and only 2 and 4 activated, myHeroPositionData is [2, 4] and
	/// myHeroAttack[0] and [1] hold heroes 2 and 4. Entries 2 and 3 stay 0, because the stat arrays
	/// are sized by heroCharacterAmount, not by the activated count.
	/// </summary>
	public void HeroTeamInfoForTagMatch () {
		activatedHeroAmount = 0;
		// The first pass only counts activated heroes, so that myHeroPositionData can be sized
		// exactly.
		for (int cp = 0; cp < heroCharacterAmount; cp++) {
			heroActivationCheck[cp] = StatController.instance.GetPrefsInt ("ActivateHero"+(cp+1).ToString());
			if(heroActivationCheck[cp] != 0){
				activatedHeroAmount++;
			}
		}
		myHeroPositionData = new int[activatedHeroAmount];

		int myHeroPositionNum = 0;
		myHeroAttack = new long[heroCharacterAmount];
		myHeroEnergy = new long[heroCharacterAmount];
		myHeroSpeed = new float[heroCharacterAmount];
		myHeroCritical = new long[heroCharacterAmount];
		myHeroAvoid = new long[heroCharacterAmount];

		for (int cp = 0; cp < heroCharacterAmount; cp++) {
			int activateCheck = StatController.instance.GetPrefsInt ("ActivateHero"+(cp+1).ToString());
			// myHeroPositionNum advances only for activated heroes, so position data and stat
			// arrays stay aligned by index.
			if(activateCheck != 0){
				myHeroPositionData[myHeroPositionNum] = cp+1;
				long[] statHeroArray = new long[6];
				statHeroArray = HeroStatSetting(cp+1);
				heroPower = statHeroArray[0];
				heroEnergy = statHeroArray[2];
				// The raw table speed is scaled by 0.1 here: a HeroSpeed of 15 becomes 1.5.
				attackSpeed = statHeroArray[1] * 0.1f;
				criticalNum = statHeroArray[4];
				avoidNum = statHeroArray[5];
				myHeroAttack[myHeroPositionNum] = heroPower;
				myHeroEnergy[myHeroPositionNum] = heroEnergy;
				myHeroSpeed[myHeroPositionNum] = attackSpeed;
				myHeroCritical[myHeroPositionNum] = criticalNum;
				myHeroAvoid[myHeroPositionNum] = avoidNum;
				myHeroPositionNum++;
			}
		}
	}

	/// <summary>
	/// Reads the 10 slot keys, counts occupied slots and derives the blank count, then has
	/// TeamManager refresh its list.
	/// </summary>
	public void NinjaTeamPositionLoad () {
		teamManagerScript = GameObject.Find("TeamManager").GetComponent<TeamManager>();
		ninjaTeamPositionData = new int[ninjaTeamSlotNum];
		ninjaAmountCount = 0;

		for (int np = 0; np < ninjaTeamSlotNum; np++) {
			ninjaTeamPositionData[np] = StatController.instance.GetPrefsInt("ninjaTeamPosition"+(np+1).ToString());
			// Slots holding 0 or 100 are not counted as recruited ninjas.
			if(ninjaTeamPositionData[np] != 0 && ninjaTeamPositionData[np] != 100){
				ninjaAmountCount++;
			}
		}
		ninjaMemberAmount = ninjaAmountCount;
		lockedSlotAmount = StatController.instance.GetPrefsInt("lockedSlotAmount");
		// Example: 4 counted ninjas and 3 locked slots give 10 - 4 - 3 = 3 blank slots.
		blankSlotAmount = ninjaTeamSlotNum - ninjaMemberAmount - lockedSlotAmount;
		teamManagerScript.ListUiOpen();
	}

	/// <summary>
	/// Writes every slot back to ninjaTeamPosition1..10, then reloads so that the member, locked
	/// and blank counts and the TeamManager list match what was saved. ninjaTeamPositionData must
	/// still hold at least ninjaTeamSlotNum entries.
	/// </summary>
	public void NinjaTeamPositionSave () {
		for (int np = 0; np < ninjaTeamSlotNum; np++) {
			StatController.instance.SetPrefs("ninjaTeamPosition"+(np+1).ToString(), ninjaTeamPositionData[np]);
		}
		NinjaTeamPositionLoad();
	}

	/// <summary>
	/// ClearNinjaLevel decides how many ninja kinds exist here, and each count comes from
	/// AmountNinja1..N. A stored 0 yields an empty array, and CsvDataLoad then builds empty ninja
	/// tables.
	/// </summary>
	public void NinjaMemberInfoLoad () {
		clearNinjaLevelNum = StatController.instance.GetPrefsInt("ClearNinjaLevel");
		evoNinjaNum = StatController.instance.GetPrefsInt("EvoNinjaLevel");
		ninjaAmount = new int[clearNinjaLevelNum];
		for (int cp=0; cp<clearNinjaLevelNum ; cp++) {
			ninjaAmount[cp] = StatController.instance.GetPrefsInt("AmountNinja"+(cp+1).ToString());
		}
	}

	//닌자 보유 숫자에 추가 (보상받기)
	public void NinjaGetSave (int ninjaNum, int amount) {
		// ninjaNum is 1-based and must lie between 1 and clearNinjaLevelNum. The new total is
		// built from the cached array, not the stored value. Example: with ninjaAmount[2] = 5,
		// NinjaGetSave(3, 2) stores AmountNinja3 = 7 and then reloads the whole array.
		ninjaAmountCheck = ninjaAmount[ninjaNum-1];
		StatController.instance.SetPrefs ("AmountNinja"+ninjaNum.ToString(), ninjaAmountCheck+amount);
		NinjaMemberInfoLoad();
	}
	
	/// <summary>
	/// Only forwards to CsvDataLoad.
	/// </summary>
	public void NinjaStatLoad () {
		CsvDataLoad();
	}

	//csv 데이터 읽어오기
	public void CsvDataLoad () {

        // Row i of ninjaData and ninjaLevelData belongs to ninja number i+1. Both tables need at
        // least clearNinjaLevelNum rows, or the indexing goes out of range.
        ninjaPowerNum = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaPowerNum[ninjaLevel] = (int)CsvLoader.Instance.ninjaData[ninjaLevel]["NinjaPower"];
		}
		ninjaAddPower = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaAddPower[ninjaLevel] = (int)CsvLoader.Instance.ninjaData[ninjaLevel]["AddPower"];
		}
		ninjaEnergyNum = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaEnergyNum[ninjaLevel] = (int)CsvLoader.Instance.ninjaData[ninjaLevel]["NinjaEnergy"];
		}
		ninjaAddEnergy = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaAddEnergy[ninjaLevel] = (int)CsvLoader.Instance.ninjaData[ninjaLevel]["AddEnergy"];
		}
		ninjaSpeedNum = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaSpeedNum[ninjaLevel] = (int)CsvLoader.Instance.ninjaData[ninjaLevel]["NinjaSpeed"];
		}
		needLeafNum = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			needLeafNum[ninjaLevel] = (int)CsvLoader.Instance.ninjaData[ninjaLevel]["NeedLeaf"];
		}
		ninjaAttackLevelUpBasic = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaAttackLevelUpBasic[ninjaLevel] = (int)CsvLoader.Instance.ninjaLevelData[ninjaLevel]["AttackBasicPrice"];
		}
		ninjaAttackLevelUpAdd = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaAttackLevelUpAdd[ninjaLevel] = (int)CsvLoader.Instance.ninjaLevelData[ninjaLevel]["AttackAddPrice"];
		}
		ninjaEnergyLevelUpBasic = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaEnergyLevelUpBasic[ninjaLevel] = (int)CsvLoader.Instance.ninjaLevelData[ninjaLevel]["EnergyBasicPrice"];
		}
		ninjaEnergyLevelUpAdd = new int[clearNinjaLevelNum];
		for(int ninjaLevel = 0; ninjaLevel < clearNinjaLevelNum; ninjaLevel++){
			ninjaEnergyLevelUpAdd[ninjaLevel] = (int)CsvLoader.Instance.ninjaLevelData[ninjaLevel]["EnergyAddPrice"];
		}




		// Hero values are read the same way from the first heroCharacterAmount rows of heroData
		// and heroLevelData.
		heroPowerNum = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroPowerNum[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["HeroPower"];
		}
		heroAddPower = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroAddPower[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["AddPower"];
		}
		heroEnergyNum = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroEnergyNum[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["HeroEnergy"];
		}
		heroAddEnergy = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroAddEnergy[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["AddEnergy"];
		}
		heroSpeedNum = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroSpeedNum[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["HeroSpeed"];
		}
		heroSkillNum = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroSkillNum[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["HeroSkill"];
		}
		heroAddSkill = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroAddSkill[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["AddSkill"];
		}
		heroAttackLevelUpBasic = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroAttackLevelUpBasic[heroLevel] = (int)CsvLoader.Instance.heroLevelData[heroLevel]["AttackBasicPrice"];
		}
		heroAttackLevelUpAdd = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroAttackLevelUpAdd[heroLevel] = (int)CsvLoader.Instance.heroLevelData[heroLevel]["AttackAddPrice"];
		}
		heroEnergyLevelUpBasic = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroEnergyLevelUpBasic[heroLevel] = (int)CsvLoader.Instance.heroLevelData[heroLevel]["EnergyBasicPrice"];
		}
		heroEnergyLevelUpAdd = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroEnergyLevelUpAdd[heroLevel] = (int)CsvLoader.Instance.heroLevelData[heroLevel]["EnergyAddPrice"];
		}
		heroSkillLevelUpBasic = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroSkillLevelUpBasic[heroLevel] = (int)CsvLoader.Instance.heroLevelData[heroLevel]["SkillBasicPrice"];
		}
		heroSkillLevelUpAdd = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroSkillLevelUpAdd[heroLevel] = (int)CsvLoader.Instance.heroLevelData[heroLevel]["SkillAddPrice"];
		}

		heroPriceNum = new int[heroCharacterAmount];
		for(int heroLevel = 0; heroLevel < heroCharacterAmount; heroLevel++){
			heroPriceNum[heroLevel] = (int)CsvLoader.Instance.heroData[heroLevel]["HeroPrice"];
		}
		// Dungeon arrays are sized by the dungeon table's own row count, independent of the ninja
		// and hero counts.
		int dungeonAmount = CsvLoader.Instance.dungeonInfoData.Count;
		dungeonNinjaLevel = new int[dungeonAmount];
		for(int dungeonLevel = 0; dungeonLevel < dungeonAmount; dungeonLevel++){
			dungeonNinjaLevel[dungeonLevel] = (int)CsvLoader.Instance.dungeonInfoData[dungeonLevel]["NinjaLevel"];
		}
		dungeonNinjaAttack = new long[dungeonAmount];
		for(int dungeonLevel = 0; dungeonLevel < dungeonAmount; dungeonLevel++){
			dungeonNinjaAttack[dungeonLevel] = (int)CsvLoader.Instance.dungeonInfoData[dungeonLevel]["Attack"];
		}
		dungeonNinjaEnergy = new long[dungeonAmount];
		for(int dungeonLevel = 0; dungeonLevel < dungeonAmount; dungeonLevel++){
			dungeonNinjaEnergy[dungeonLevel] = (int)CsvLoader.Instance.dungeonInfoData[dungeonLevel]["Energy"];
		}
		dungeonNinjaSpeed = new float[dungeonAmount];
		for(int dungeonLevel = 0; dungeonLevel < dungeonAmount; dungeonLevel++){
			// Dungeon speed is scaled by 0.1 when loaded, so 12 becomes 1.2. Ninja and hero speed
			// arrays keep raw table values.
			dungeonNinjaSpeed[dungeonLevel] = ((int)CsvLoader.Instance.dungeonInfoData[dungeonLevel]["Speed"])*0.1f;
		}
		dungeonNinjaReward = new int[dungeonAmount];
		for(int dungeonLevel = 0; dungeonLevel < dungeonAmount; dungeonLevel++){
			dungeonNinjaReward[dungeonLevel] = (int)CsvLoader.Instance.dungeonInfoData[dungeonLevel]["Reward"];
		}
		dungeonNinjaAttackType = new string[dungeonAmount];
		for(int dungeonLevel = 0; dungeonLevel < dungeonAmount; dungeonLevel++){
			dungeonNinjaAttackType[dungeonLevel] = (string)CsvLoader.Instance.dungeonInfoData[dungeonLevel]["AttackType"];
		}

	}

	//닌자 스탯 처리
	public long[] NinjaStatSetting (int ninjaNum) {
		// Returns attack, raw speed, energy, type-5 value and type-6 value for a 1-based ninja
		// number. Resetting the type means a ninja without a soul gets no bonus. If several souls
		// name the same ninja, the last match in soulData wins, and a ninjaNum of 0 never matches.
		soulAbilityType = 0;
		for (int sp = 0; sp < SoulManager.Instance.soulData.Count; sp++) {
			if(SoulManager.Instance.soulData[sp].useUnitNum == ninjaNum && ninjaNum != 0){
				int uniqueNum = SoulManager.Instance.soulData[sp].uniqueID;
				int soulNum = SoulManager.Instance.soulData[sp].soulNum;
				// soulNum is 1-based into abilityTypeCsv.
				soulAbilityType = SoulManager.Instance.abilityTypeCsv[soulNum-1];
				soulAbilityNum = SoulManager.Instance.SoulStatReturn(uniqueNum);
			}
		}

		long[] ninjaStat = new long[5];
		int ninjaPowerLevel = StatController.instance.GetPrefsInt("AttackLevelNinja"+ninjaNum.ToString());
		int ninjaEnergyLevel = StatController.instance.GetPrefsInt("EnergyLevelNinja"+ninjaNum.ToString());

		// A type 1 soul adds to attack before the percentage bonus is applied. Example: base 100,
		// add 10, attack level 3 and magicFinalStat[0] = 15 give a total of 130 and a bonus of
		// about 19.5, rounded up to 20, so the attack is 150.
		if(soulAbilityType == 1){
			long totalAttackNum = ninjaPowerNum[ninjaNum-1] + (ninjaAddPower[ninjaNum-1]*ninjaPowerLevel) + soulAbilityNum;
			ninjaStat[0] = (long)((float)totalAttackNum + System.Math.Ceiling((double)((totalAttackNum * (magicFinalStat[0]*0.01f)))));
		} else {
			long totalAttackNum = ninjaPowerNum[ninjaNum-1] + (ninjaAddPower[ninjaNum-1]*ninjaPowerLevel);
			ninjaStat[0] = (long)((float)totalAttackNum + System.Math.Ceiling((double)((totalAttackNum * (magicFinalStat[0]*0.01f)))));
		}

		// Speed is the raw table value, with no level or soul term.
		ninjaStat[1] = ninjaSpeedNum[ninjaNum-1];

		// A type 2 soul adds to energy instead. Any other type leaves attack and energy at their
		// level-based values.
		if(soulAbilityType == 2){
			ninjaStat[2] = ninjaEnergyNum[ninjaNum-1] + (ninjaAddEnergy[ninjaNum-1]*ninjaEnergyLevel) + soulAbilityNum;
		} else {
			ninjaStat[2] = ninjaEnergyNum[ninjaNum-1] + (ninjaAddEnergy[ninjaNum-1]*ninjaEnergyLevel);
		}

		// Critical and avoid stay 0 unless the soul is type 5 or 6. Unlike the hero values, they
		// are not capped.
		ninjaStat[3] = 0;

		ninjaStat[4] = 0;

		if(soulAbilityType == 5){
			ninjaStat[3] = soulAbilityNum;
		}
		if(soulAbilityType == 6){
			ninjaStat[4] = soulAbilityNum;
		}
		return ninjaStat;
	}

	//영웅 스탯 처리
	public long[] HeroStatSetting (int heroNum) {
		// Returns attack, raw speed, energy, skill, critical and avoid for a 1-based hero number.
		// Only heroes 1 to 4 get soul bonuses, summed over their four slots by type: 1 attack, 2
		// energy, 5 critical, 6 avoid. The soul arrays are null until HeroSoulSlotCheck runs.
		long[] heroStatArray = new long[6];
		long extraStat1Type = 0;
		long extraStat2Type = 0;
		long extraStat5Type = 0;
		long extraStat6Type = 0;
		if(heroNum == 1){
			for (int i = 0; i < 4; i++) {
				if(heroSoulTypeNum1[i] == 1){
					extraStat1Type += heroSoulAbilityNum1[i];
				} else if(heroSoulTypeNum1[i] == 2){
					extraStat2Type += heroSoulAbilityNum1[i];
				} else if(heroSoulTypeNum1[i] == 5){
					extraStat5Type += heroSoulAbilityNum1[i];
				} else if(heroSoulTypeNum1[i] == 6){
					extraStat6Type += heroSoulAbilityNum1[i];
				}
			}	
		} else if(heroNum == 2){
			for (int i = 0; i < 4; i++) {
				if(heroSoulTypeNum2[i] == 1){
					extraStat1Type += heroSoulAbilityNum2[i];
				} else if(heroSoulTypeNum2[i] == 2){
					extraStat2Type += heroSoulAbilityNum2[i];
				} else if(heroSoulTypeNum2[i] == 5){
					extraStat5Type += heroSoulAbilityNum2[i];
				} else if(heroSoulTypeNum2[i] == 6){
					extraStat6Type += heroSoulAbilityNum2[i];
				}
			}	
		} else if(heroNum == 3){
			for (int i = 0; i < 4; i++) {
				if(heroSoulTypeNum3[i] == 1){
					extraStat1Type += heroSoulAbilityNum3[i];
				} else if(heroSoulTypeNum3[i] == 2){
					extraStat2Type += heroSoulAbilityNum3[i];
				} else if(heroSoulTypeNum3[i] == 5){
					extraStat5Type += heroSoulAbilityNum3[i];
				} else if(heroSoulTypeNum3[i] == 6){
					extraStat6Type += heroSoulAbilityNum3[i];
				}
			}
		} else if(heroNum == 4){
			for (int i = 0; i < 4; i++) {
				if(heroSoulTypeNum4[i] == 1){
					extraStat1Type += heroSoulAbilityNum4[i];
				} else if(heroSoulTypeNum4[i] == 2){
					extraStat2Type += heroSoulAbilityNum4[i];
				} else if(heroSoulTypeNum4[i] == 5){
					extraStat5Type += heroSoulAbilityNum4[i];
				} else if(heroSoulTypeNum4[i] == 6){
					extraStat6Type += heroSoulAbilityNum4[i];
				}
			}
		}
		
		long powerLevel = StatController.instance.GetPrefsInt("LevelHeroAttack"+heroNum.ToString());
		long energyLevel = StatController.instance.GetPrefsInt("LevelHeroEnergy"+heroNum.ToString());
		long skillLevel = StatController.instance.GetPrefsInt("LevelHeroSkill"+heroNum.ToString());
		long totalAttackNum = heroPowerNum[heroNum-1] + (heroAddPower[heroNum-1]*powerLevel) + extraStat1Type;
		// Uses the same round-up bonus as ninjas but with magicFinalStat[1]. The skill stat gets
		// neither a soul nor a percentage bonus.
		heroStatArray[0] = (long)((float)totalAttackNum + System.Math.Ceiling((double)((totalAttackNum * (magicFinalStat[1]*0.01f)))));
		heroStatArray[1] = heroSpeedNum[heroNum-1];
		heroStatArray[2] = heroEnergyNum[heroNum-1] + (heroAddEnergy[heroNum-1]*energyLevel) + extraStat2Type;
		heroStatArray[3] = heroSkillNum[heroNum-1] + (heroAddSkill[heroNum-1]*skillLevel);
		// Critical and avoid are each capped at 75. Two type-5 souls of 40 and 50 sum to 90 and
		// are stored as 75.
		if(extraStat5Type > 75){
			extraStat5Type = 75;
		}
		if(extraStat6Type > 75){
			extraStat6Type = 75;
		}
		heroStatArray[4] = extraStat5Type;
		heroStatArray[5] = extraStat6Type;
		return heroStatArray;
	}

	//팀 배치된 portrait에 해당하는 인벤토리 장착 영혼을 모두 load하여 배열에 저장한다. 팀 프리팹 버튼의 value 변화를 감지하여 바로바로 수정 가능.
	public void SoulStatLoad () {
		// Recreates the ten-slot soul arrays empty. Then, for each team slot with a nonzero ninja
		// number, it passes every soul equipped on that ninja to SoulManager.SoulStatForTeam
		// together with the slot index.
		ninjaSoulTypeNum = new int[10];
		ninjaSoulAbilityNum = new long[10];
		for (int np = 0; np < ninjaTeamPositionData.Length; np++) {
			for (int soulInventory = 0; soulInventory < SoulManager.Instance.soulData.Count; soulInventory++) {
				// Only 0 is skipped here, so every other slot value is compared against
				// useUnitNum.
				if(SoulManager.Instance.soulData[soulInventory].useUnitNum == ninjaTeamPositionData[np] && ninjaTeamPositionData[np] != 0) {
					int uniqueNum = SoulManager.Instance.soulData[soulInventory].uniqueID;
					SoulManager.Instance.SoulStatForTeam(uniqueNum, np);
				}
			}
		}
	}

	/// <summary>
	/// Clears the four per-hero slot arrays and refills them from souls whose useUnitNum is a hero
	/// slot code. Codes 101 to 104 map to hero 1 slots 0 to 3, codes 201 to 204 to hero 2, and so
	/// on up to 404.
	/// </summary>
	public void HeroSoulSlotCheck (int heroamount) {
		heroSoulTypeNum1 = new int[4];
		heroSoulAbilityNum1 = new long[4];
		heroSoulTypeNum2 = new int[4];
		heroSoulAbilityNum2 = new long[4];
		heroSoulTypeNum3 = new int[4];
		heroSoulAbilityNum3 = new long[4];
		heroSoulTypeNum4 = new int[4];
		heroSoulAbilityNum4 = new long[4];
		// The heroamount argument only bounds this loop. The refill below always covers all four
		// heroes.
		for (int hp = 0; hp < heroamount && hp < 4; hp++) {
			heroSoulTypeNum1[hp] = 0;
			heroSoulTypeNum2[hp] = 0;
			heroSoulTypeNum3[hp] = 0;
			heroSoulTypeNum4[hp] = 0;
			heroSoulAbilityNum1[hp] = 0;
			heroSoulAbilityNum2[hp] = 0;
			heroSoulAbilityNum3[hp] = 0;
			heroSoulAbilityNum4[hp] = 0;
		}
		int HeroSlotPosition = 101;
		int HeroSlot = 0;
		for (int hp = 0; hp < 4; hp++) {
			// Slot code is the hero's base plus the slot index, so slot 2 of hero 1 is 103. If two
			// souls carry the same code, the later one in soulData overwrites the earlier.
			HeroSlot = HeroSlotPosition + hp;
			for (int si = 0; si < SoulManager.Instance.soulData.Count; si++) {
				if(SoulManager.Instance.soulData[si].useUnitNum == HeroSlot){
					int uniqueNum = SoulManager.Instance.soulData[si].uniqueID;
					int soulNum = SoulManager.Instance.soulData[si].soulNum;
					heroSoulTypeNum1[hp] = SoulManager.Instance.abilityTypeCsv[soulNum-1];
					heroSoulAbilityNum1[hp] = SoulManager.Instance.SoulStatReturn(uniqueNum);
				}
			}
		}
		HeroSlotPosition = 201;
		HeroSlot = 0;
		for (int hp = 0; hp < 4; hp++) {
			HeroSlot = HeroSlotPosition + hp;
			for (int si = 0; si < SoulManager.Instance.soulData.Count; si++) {
				if(SoulManager.Instance.soulData[si].useUnitNum == HeroSlot){
					int uniqueNum = SoulManager.Instance.soulData[si].uniqueID;
					int soulNum = SoulManager.Instance.soulData[si].soulNum;
					heroSoulTypeNum2[hp] = SoulManager.Instance.abilityTypeCsv[soulNum-1];
					heroSoulAbilityNum2[hp] = SoulManager.Instance.SoulStatReturn(uniqueNum);
				}
			}
		}
		HeroSlotPosition = 301;
		HeroSlot = 0;
		for (int hp = 0; hp < 4; hp++) {
			HeroSlot = HeroSlotPosition + hp;
			for (int si = 0; si < SoulManager.Instance.soulData.Count; si++) {
				if(SoulManager.Instance.soulData[si].useUnitNum == HeroSlot){
					int uniqueNum = SoulManager.Instance.soulData[si].uniqueID;
					int soulNum = SoulManager.Instance.soulData[si].soulNum;
					heroSoulTypeNum3[hp] = SoulManager.Instance.abilityTypeCsv[soulNum-1];
					heroSoulAbilityNum3[hp] = SoulManager.Instance.SoulStatReturn(uniqueNum);
				}
			}
		}
		HeroSlotPosition = 401;
		HeroSlot = 0;
		for (int hp = 0; hp < 4; hp++) {
			HeroSlot = HeroSlotPosition + hp;
			for (int si = 0; si < SoulManager.Instance.soulData.Count; si++) {
				if(SoulManager.Instance.soulData[si].useUnitNum == HeroSlot){
					int uniqueNum = SoulManager.Instance.soulData[si].uniqueID;
					int soulNum = SoulManager.Instance.soulData[si].soulNum;
					heroSoulTypeNum4[hp] = SoulManager.Instance.abilityTypeCsv[soulNum-1];
					heroSoulAbilityNum4[hp] = SoulManager.Instance.SoulStatReturn(uniqueNum);
				}
			}
		}
	}


	// Update is called once per frame
	void Update () {

	}

}
