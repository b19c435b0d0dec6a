using UnityEngine;

//재화 관리 (골드, 고기, 루비, 스톤). 바뀔 때마다 바로 저장한다.
public class CoinManager : MonoBehaviour {

	public static CoinManager Instance;

	public long Coins { get; private set; }
	public long Meats { get; private set; }
	public long Rubys { get; private set; }
	public long Stones { get; private set; }

	void Awake()
	{
		// One instance survives scene loads; a later copy destroys itself before touching the
		// values.
		if (Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		// Reads StatController.instance, so StatController must exist before this Awake.
		Reset();
	}

	//저장된 재화를 다시 읽어옴 (서버 복구 후 UI 적용)
	public void Reset()
	{
		Coins = StatController.instance.GetPrefsLong("SavedGold");
		Meats = StatController.instance.GetPrefsLong("SavedMeat");
		Rubys = StatController.instance.GetPrefsLong("SavedRuby");
		Stones = StatController.instance.GetPrefsLong("SavedStone");
	}

	/// <summary>
	/// Every change is written at once. Remove adds a negative amount with no floor, so callers
	/// check the balance first.
	/// </summary>
	public void AddCoins(long amount) { Coins += amount; StatController.instance.SetPrefs("SavedGold", Coins); }
	public void AddMeats(long amount) { Meats += amount; StatController.instance.SetPrefs("SavedMeat", Meats); }
	public void AddRubys(long amount) { Rubys += amount; StatController.instance.SetPrefs("SavedRuby", Rubys); }
	public void AddStones(long amount) { Stones += amount; StatController.instance.SetPrefs("SavedStone", Stones); }

	public void RemoveCoins(long amount) { AddCoins(-amount); }
	public void RemoveMeats(long amount) { AddMeats(-amount); }
	public void RemoveRubys(long amount) { AddRubys(-amount); }
	public void RemoveStones(long amount) { AddStones(-amount); }
}
