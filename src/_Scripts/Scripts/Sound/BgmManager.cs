using UnityEngine;

public class BgmManager : MonoBehaviour {

    public static BgmManager Instance; // Singleton

    public AudioClip[] mainBgmClip; //마을 배경음 (랜덤)
    public AudioClip bossDefenseBgm; //보스 레이드
    public AudioClip dungeonBgm; //닌자 던전
    public AudioClip iDefBgm; //무한 디펜스
    public AudioClip teamBattleBgm; //팀대전 라운지
    public AudioClip teamBattlePlay; //팀대전 전투

    private AudioSource audioSource;

    void Awake ()
    {
        // A second copy, for example from reloading the scene that holds it, destroys itself. Only
        // the first copy plays and survives scene loads.
        if ( Instance ) {
            DestroyImmediate (gameObject);
        } else {
            Instance = this;
            DontDestroyOnLoad (gameObject);
            audioSource = GetComponent<AudioSource> ();
            // A BgmToggle of 0 means muted. ToggleMute writes 0 when muting and 1 when unmuting.
            audioSource.mute = StatController.instance.GetPrefsInt("BgmToggle") == 0;
        }
    }

	public void PlayMusic (AudioClip music, bool loop = true)
	{
		audioSource.clip = music;
		audioSource.loop = loop;
		audioSource.Play ();
	}
	public void Stop ()
    {
		audioSource.Stop ();
	}

    public void ToggleMute ()
    {
        bool muteSetting = !audioSource.mute;
        StatController.instance.SetPrefs("BgmToggle", muteSetting ? 0 : 1);
        audioSource.mute = muteSetting;
    }
}
