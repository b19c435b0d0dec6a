using UnityEngine;

/// <summary>
/// Persistent singleton for sound effects on one AudioSource. The mute flag is kept in PlayerPrefs.
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager Instance; // Singleton

    public AudioClip hitButton; //버튼 누르기
    public AudioClip levelUpClip; //레벨업
    public AudioClip skillUpClip; //스킬업
    public AudioClip ninja_evoEffect; //닌자 진화
    public AudioClip ninja_spawn; //닌자소환
    public AudioClip newNinjaPop; //닌자팝업, 유물팝업
    public AudioClip soulSummon; //봉인한닌자
    public AudioClip magicSummon; //유물뽑기
    public AudioClip soulLevelUp; //영혼성장
    public AudioClip ninja_instantiate; //닌자인스턴시에이트

    public AudioClip damage_sword; //검타격
    public AudioClip damage_bomb; //폭탄타격
    public AudioClip damage_normal; //기본타격

    public AudioClip ninjaAttack; //일반적인 닌자공격시 사운드

    public AudioClip teamBattle_playBt; //팀대전 플레이버튼 누를때

    public AudioClip ninjaAttack_pvp; //일반적인 닌자공격시 사운드
    public AudioClip[] damageSound_pvp; //각성포인트 적용됬을때 터지는 피폭사운드. 색상별로 나옴 순서대로// yellow, blue, red, green, purple

    public AudioClip damageSound; //일반 피폭사운드. 외계인,몬스터,보스 스테이지용

    public AudioClip heroSkillCut; //히어로 시전 필살기사운드
    public AudioClip heroSkillCut_dneris; //히어로 시전 필살기사운드. 데네리스는 별도로
    public AudioClip angelSkillSound; //천사히어로 필살기 사운드

    public AudioClip rocketMoving; //로켓날라가는소리
    public AudioClip groundExplosion; //땅터짐소리
    public AudioClip thunderEffect; //번개소리
    public AudioClip waterEffect; //물소리

    public AudioClip meatRewardClip;
    public AudioClip rubyRewardClip;
    public AudioClip autoRubyRewardClip;

    private AudioSource audioSource;

    private const string MUTE_PREF_KEY = "MutePreference_sound";
    private const int MUTED = 1;
    private const int UN_MUTED = 0;

    public delegate void OnMuteStatusChanged(bool isMuted);
    public static event OnMuteStatusChanged MuteStatusChanged;

    void Awake ()
    {
        // Check to see if an instance of this object already exists.
        // If so, destroy the object so that we do not have two instances
        if ( Instance ) {
            // A second copy, for example from reloading a scene, is removed at once. Instance
            // keeps pointing at the first one.
            DestroyImmediate (gameObject);
        } else {
            Instance = this;
            DontDestroyOnLoad (gameObject);
        }
    }

    void Start ()
    {
        audioSource = GetComponent<AudioSource> ();

        // Create the mute preference key if we have not already done so.

        if ( !PlayerPrefs.HasKey ( MUTE_PREF_KEY ) ) {
            // A new install starts unmuted. GetInt would also return 0 for a missing key.
            PlayerPrefs.SetInt ( MUTE_PREF_KEY, UN_MUTED );
        }

        SetMute ( IsMuted () );
    }
		
	void SetMute (bool isMuted)
	{
		// Mutes the whole source, including anything started with PlayMusic.
		audioSource.mute = isMuted;
	}

    public void PlaySound (AudioClip sound)
    {
        audioSource.PlayOneShot (sound);
    }
	public void PlayMusic (AudioClip music, bool loop = true)
	{
		audioSource.clip = music;
		audioSource.loop = loop;
		audioSource.Play ();
	}
	public void PauseMusic ()
	{
		audioSource.Pause ();
	}	
	public void ResumeMusic ()
	{	
		audioSource.UnPause ();
	}
	public void Stop ()
    {
		audioSource.Stop ();
	}

    // Returns 'true' if the sound effects are currently muted.
    public bool IsMuted ()
    {
        return PlayerPrefs.GetInt ( MUTE_PREF_KEY ) == MUTED;
    }

    public void ToggleMute ()
    {
        // PlayerPrefs holds the actual mute state. SoundToggle in StatController mirrors it with
        // the opposite meaning, 1 for sound on, because SettingManager draws its button from that
        // key.
        bool muteSetting = !IsMuted ();
        if (muteSetting) {
			PlayerPrefs.SetInt (MUTE_PREF_KEY, MUTED);
            StatController.instance.SetPrefs("SoundToggle", 0);
            if ( MuteStatusChanged != null )
                MuteStatusChanged(true);
        } else {
			PlayerPrefs.SetInt (MUTE_PREF_KEY, UN_MUTED);
            StatController.instance.SetPrefs("SoundToggle", 1);
            if ( MuteStatusChanged != null )
                MuteStatusChanged(false);
        }
			
        // Listeners hear about the change before the source is muted or unmuted.
        SetMute (muteSetting);
    }
}
