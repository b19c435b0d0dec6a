/*
 * Drives one projectile effect: in play mode it jumps toward a randomly chosen child of the
 * "monsterGroup" object, hits that target near the end of the flight and then removes itself.
 * Start sets up the flight before choosing the sprite, and the flight schedules DemageAction at
 * 0.7 seconds and DestroyEffect at 1.0 seconds, so damage lands before removal. DemageAction
 * spawns a hit effect, plays a sound only while the boss defense condition is "stop", and delivers
 * attackPower and criticalCheck to the target by SendMessage. Outside play mode, or on any
 * exception during setup, the effect destroys itself at once.
 */
using UnityEngine;

using DG.Tweening;

public class NinjaAttack : MonoBehaviour {

    private float targetPosition;          //타겟 위치

    //타겟 위치의 적을 제거할 변수
    private GameObject monsterObject;      //타겟 적 오브젝트

    public string attackSpriteType;        //공격 유형에 따른 스프라이트

    private tk2dSprite effectSprite;       //이펙트 스프라이트

    public string attackType;            //공격 유형
    public long attackPower;               //공격력(대미지에 표시됨)

    public string criticalCheck;           //크리티컬 여부

    private GameObject[] monObject;         //몬스터 오브젝트(victory 오브젝트)
    private GameObject monGroup;            //몬스터 그룹

    private GameObject selectedMonObject;   //검색된 몬스터 오브젝트

    private float attackSize;               //랜덤 공격 크기
    private float attackRotate;             //랜덤 회전

    //외부 스크립트
    private DefenseStageManager defenseStageManagerScript;
    private NinjaDefenseManager ninjaDefenseManagerScript;
    private BossmobDefenseManager bossmobDefenseManagerScript;

    /// <summary>
    /// All three managers are looked up by object name; Find returns null if one is missing, and
    /// later calls on it would then throw.
    /// </summary>
    void Awake()
    {
        defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
        bossmobDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();

        effectSprite = this.GetComponent<tk2dSprite>();
    }

    void Start()
    {
        if (defenseStageManagerScript.defensePlayMode == "play")
        {
            AttackEffectAction();
            AttackSpriteManager();
        }
        else
        {
            // Outside play mode the effect is removed without flying or dealing damage.
            DestroyEffect();
        }
    }

    //공격 유형에 따른 스프라이트 설정
    void AttackSpriteManager()
    {
        // Unknown types keep whatever sprite the prefab already shows.
        switch (attackSpriteType)
        {
            case "bomb":
                effectSprite.SetSprite("bomb");
                break;
            case "burger":
                effectSprite.SetSprite("burger");
                break;
            case "music":
                effectSprite.SetSprite("music");
                break;
            case "rocket":
                effectSprite.SetSprite("rocket");
                break;
            case "vball":
                effectSprite.SetSprite("vball");
                break;
            case "bball":
                effectSprite.SetSprite("bball");
                break;

            case "circle":
                // int Random.Range excludes 5, so one of four sprites, with suffixes 1 to 4, is
                // chosen.
                int circleRandom = Random.Range(1, 5);
                effectSprite.SetSprite("mon_attack_effect" + circleRandom.ToString());
                break;
            default :
                break;
        }
    }

    //현재 생성된 몬스터 오브젝트를 검색한 후 해당 위치로 이펙트 오브젝트를 이동 시킨다.(base gameObject가 이펙트 오브젝트)
    void AttackEffectAction()
    {
        try
        {
            //몬스터 그룹(모든 몬스터) 검색
            monGroup = GameObject.Find("monsterGroup");

            //몬스터 컨트롤 하는 자식(파괴될 수 있기 때문에 랜덤의 자식 위치 다시 계산)
            if (monGroup.transform.childCount <= 0)
            {
                // With no monsters left there is no target, so the effect ends at once.
                DestroyEffect();
                return;
            }

            //몬스터 자식의 수 카운트 후 -1 만큼 인데스 값으로 지정
            int monsterNumber = Random.Range(0, monGroup.transform.childCount);

            //몬스터의 타겟팅 위치 검색
            selectedMonObject = monGroup.transform.GetChild(monsterNumber).gameObject;

            //몬스터의 위치값 검색
            float targetMonPositionX = selectedMonObject.transform.position.x;
            float targetMonPositionY = selectedMonObject.transform.position.y;

            //이펙트의 위치 값 검색
            float effectPositionX = this.gameObject.transform.position.x;
            // The jump below is relative, so the offset of target minus current position lands the
            // effect 0.2 left of the monster, arcing 1.0 high over 0.8 seconds.
            float effectPositionY = this.gameObject.transform.position.y;

            //이펙트의 xyz 위치 이동(dotween)
            this.gameObject.transform.DOJump(new Vector3(targetMonPositionX - (effectPositionX + 0.2f), targetMonPositionY - effectPositionY, 0.0f), 1.0f, 1, 0.8f).SetEase(Ease.Linear).SetRelative();

            // By default the effect grows by 0.1 to 0.4 with no rotation; rockets and balls
            // override both below.
            attackSize = Random.Range(0.1f, 0.4f);
            attackRotate = Random.Range(0, 0);
            

            if (attackSpriteType == "rocket")
            {
                attackSize = Random.Range(0.2f, 0.5f);
                // Negative angles turn the effect clockwise; balls spin further (200 to 360
                // degrees) than rockets (30 to 50).
                attackRotate = Random.Range(-30f, -50f);
            }
            else if (attackSpriteType == "vball"|| attackSpriteType == "bball")
            {
                attackSize = Random.Range(0.2f, 0.5f);
                attackRotate = Random.Range(-200f, -360f);
            }

            // Because of SetRelative, the scale grows by attackSize over 0.3 seconds and the
            // rotation adds attackRotate degrees over the 0.8-second flight.
            this.gameObject.transform.DOScale(new Vector3(attackSize, attackSize , 0.0f), 0.3f).SetEase(Ease.InOutQuint).SetLoops(1,LoopType.Yoyo).SetRelative();
            this.gameObject.transform.DORotate(new Vector3(0.0f, 0.0f, attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative();

            //도착 시 데미지 액션 후 이펙트 삭제
            Invoke("DemageAction", 0.7f);
            // Damage at 0.7 seconds lands just before the 0.8-second jump ends, and removal at 1.0
            // seconds follows it.
            Invoke("DestroyEffect", 1.0f);
        }
        catch
        {
            // Any exception during setup, such as a missing "monsterGroup", removes the effect
            // instead of leaving it idle.
            Debug.Log("예외가 발생하여 오브젝트를 삭제합니다.");
            DestroyEffect();
        }
    }
    
    //이펙트 도착시 발생하는 데미지 액션
    void DemageAction()
    {
        // Bomb and rocket use hit effect 2 and the bomb sound; every other type uses hit effect 0
        // and the sword sound, placed 0.2 lower.
        if (attackSpriteType == "bomb" || attackSpriteType == "rocket")
        {
            float effectPositionX = this.gameObject.transform.position.x + 0.5f;
            float effectPositionY = this.gameObject.transform.position.y - 0.5f;
            Vector3 effectPosition = new Vector3(effectPositionX, effectPositionY, 0.0f);
            
            Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[2], effectPosition, Quaternion.identity);

            //사운드 추가
            if (bossmobDefenseManagerScript.bossDefenseCondition == "stop")
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.damage_bomb);
            }
        }
        else
        {
            float effectPositionX = this.gameObject.transform.position.x + 0.5f;
            float effectPositionY = this.gameObject.transform.position.y - 0.7f;
            Vector3 effectPosition = new Vector3(effectPositionX, effectPositionY, 0.0f);

            Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[0], effectPosition, Quaternion.identity);

            //사운드 추가
            if (bossmobDefenseManagerScript.bossDefenseCondition == "stop")
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.damage_sword);
            }
        }

        //플레이 모드에서 타겟이 있을 경우에만 데미지 전달
        if (defenseStageManagerScript.defensePlayMode == "play")
        {

            // Unity compares a destroyed object equal to null, so a target killed during the
            // flight receives no damage.
            if (selectedMonObject != null)
            {
                // Energy is reduced before the critical-check message is sent.
                selectedMonObject.SendMessage("MonReduceEnergy", attackPower);
                selectedMonObject.SendMessage("CriticalDamageCheck", criticalCheck);
            }
        }
    }

    //이펙트 삭제
    void DestroyEffect()
    {
        Destroy(this.gameObject);
    }

    void Update ()
    {

    }
}
