using UnityEngine;

using DG.Tweening;

/// <summary>
/// Straight-line effect that targets the monster with the smallest world X, applies damage when its
/// travel time elapses and removes itself when the move completes.
/// </summary>
public class NinjaAttack_Linear2 : MonoBehaviour {

    private float targetPosition;          //타겟 위치

    private tk2dSprite effectSprite;       //이펙트 스프라이트
    public string attackSpriteType;       //공격 유형에 따른 스프라이트
    
    public string ninjaAttackTypeForAttack;  //공격형 슈라켄의 타입(전체 = all, 앞에만 = frontAttack, 랜덤 = randomAttack)
    public long attackPower;               //공격력(대미지에 표시됨)

    private GameObject[] monObject;         //몬스터 오브젝트(victory 오브젝트)
    private GameObject monGroup;            //몬스터 그룹

    private float[] monXposition;           //몬스터의 X위치를 기록하는 변수
    private float minXPosition;             //X값이 가장 최소인 몬스터 
    private int arrayCountNum;              //몬스터 어레이 번호
    private int resultTargetNum;            //최종 타겟 번호

    private float attackSpeedNum;
    public string criticalCheck;            //크리티컬 여부

    private GameObject selectedMonObject;   //휴먼, 고블린 등 선택된 몬스터 오브젝트

    private float attackSize;               //랜덤 공격 크기
    private float attackRotate;             //랜덤 회전

    //외부 스크립트 사용
    private DefenseStageManager defenseStageManagerScript;
    private NinjaDefenseManager ninjaDefenseManagerScript;
    private BossmobDefenseManager bossmobDefenseManagerScript;

    void Awake ()
    {
        defenseStageManagerScript = GameObject.Find("DefenseStageManager").GetComponent<DefenseStageManager>();
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
        bossmobDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();

        effectSprite = this.GetComponent<tk2dSprite>();
    }
    
    void Start ()
    {
        // Outside "play" the effect removes itself at once, without moving or dealing damage.
        if (defenseStageManagerScript.defensePlayMode == "play")
        {
            AttackEffectAction();
            AttackSpriteManager();
        }
        else
        {
            DestroyEffect();
        }


    }

    //공격 유형에 따른 스프라이트 설정
    void AttackSpriteManager()
    {
        switch (attackSpriteType)
        {
            // Unknown sprite types keep the prefab's current sprite.
            case "sword_blue":
                effectSprite.SetSprite("sbeem1");
                break;
            case "sword_pink":
                effectSprite.SetSprite("sbeem2");
                break;
            case "shuriken":
                effectSprite.SetSprite("shuriken");
                break;
            case "circle":
                // The integer Random.Range(1, 5) yields 1..4.
                int circleRandom = Random.Range(1, 5);
                effectSprite.SetSprite("mon_attack_effect" + circleRandom.ToString());
                break;
        }
    }

    void AttackTypeManager()
    {
        if (ninjaAttackTypeForAttack == "frontAttack")
        {
            AttackEffectAction();
        }
        else if(ninjaAttackTypeForAttack == "randomAttack")
        {

        }
    }

    //현재 생성된 몬스터 오브젝트를 X축을 기준으로 검색한 후 해당 위치로 이펙트 오브젝트를 이동 시킨다.
    void AttackEffectAction()
    {
        try
        {
            //몬스터 그룹(모든 몬스터) 검색
            monGroup = GameObject.Find("monsterGroup");

            //몬스터 컨트롤 하는 자식(파괴될 수 있기 때문에 랜덤의 자식 위치 다시 계산)
            if (monGroup.transform.childCount <= 0)
            {
                // No monster left means no target, so the effect is removed without damage.
                DestroyEffect();
                return;
            }

            //몬스터 X위치 값 검색
            monXposition = new float[monGroup.transform.childCount];

            for(int i = 0; i < monGroup.transform.childCount; i++)
            {
                monXposition[i] = monGroup.transform.GetChild(i).gameObject.transform.position.x;
            }
            
            //X 값이 가장 낮은것을 찾아낸다.(이펙트는 단 한개만 발생하도록 함)
            minXPosition = monXposition[0];

            // Strict < keeps the first child on a tie in X.
            for (int i = 0; i < monGroup.transform.childCount; i++)
            {
                if (monXposition[i] < minXPosition)
                {
                    minXPosition = monXposition[i];
                }
            }
            
            //X값 배열을 검색해 최소인 몬스터의 위치 파악하기
            for (int i = 0; i < monGroup.transform.childCount; i++)
            {
                arrayCountNum = i;

                // minXPosition was copied from this array, so exact equality always matches and
                // resultTargetNum is always set. The lowest index wins.
                if (minXPosition == monXposition[i])
                {
                    resultTargetNum = i;
                    break;
                }
            }
            
            //몬스터의 타겟팅 위치 검색
            selectedMonObject = monGroup.transform.GetChild(resultTargetNum).gameObject;

            //몬스터의 위치값 검색
            float targetMonPositionX = monGroup.transform.GetChild(resultTargetNum).gameObject.transform.position.x;
            // Aims 3.9 below the monster's Y.
            float targetMonPositionY = monGroup.transform.GetChild(resultTargetNum).gameObject.transform.position.y - 3.9f;
            
            //이펙트의 위치 값 검색
            float effectPositionX = this.gameObject.transform.position.x;
            // The move is relative: X offset is target minus own X minus 0.2, Y offset is target Y
            // minus an eighth of own Y plus 0.7. OnComplete removes the effect.
            float effectPositionY = this.gameObject.transform.position.y;

            // mainScaleX is the target X, negated when the target is on the left. Travel time is
            // 0.2 + mainScaleX / 20, e.g. target X 4 on the right gives 0.4 s.
            float mainScaleX;

            //메인에서 이펙트 방향(양수 일 경우에는 음수, 음수일때는 양수라서 * -1을 해준다.)
            if (effectPositionX < targetMonPositionX)
            {
                mainScaleX = targetMonPositionX;
            }
            else
            {
                mainScaleX = targetMonPositionX * -1;
                // Mirror the sprite when flying left.
                effectSprite.scale = new Vector3(-1.0f, 1.0f, 1.0f);
            }

            //이펙트 스피드 조정
            attackSpeedNum = 0.2f + mainScaleX / 20.0f;

            //이펙트의 xyz 위치 이동(dotween)
            this.gameObject.transform.DOLocalMove(new Vector3(targetMonPositionX - (effectPositionX / 1.0f) - 0.2f, targetMonPositionY - (effectPositionY / 8.0f) + 0.7f, 0.0f), attackSpeedNum , false).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
            
            //이동 시간 후 데미지 액션
            Invoke("DemageAction", attackSpeedNum);

        }
        catch
        {
            Debug.Log("예외가 발생하여 오브젝트를 삭제합니다.");
            // Any exception while targeting removes the effect without dealing damage.
            DestroyEffect();
        }
    }

    void DemageAction()
    {
        // Only frontAttack spawns hit effect [1]. Damage below applies for every type.
        if (ninjaAttackTypeForAttack == "frontAttack")
        {
            float effectPositionX = this.gameObject.transform.position.x;
            float effectPositionY = this.gameObject.transform.position.y;
            Vector3 effectPosition = new Vector3(effectPositionX, effectPositionY, 0.0f);

            Instantiate(ninjaDefenseManagerScript.ninjaAttackEffect[1], effectPosition, Quaternion.identity);
        }
        
            //플레이 모드에서 타겟이 있을 경우에만 데미지 전달
            if (defenseStageManagerScript.defensePlayMode == "play")
            {

                // A monster destroyed during flight compares equal to null in Unity, so it gets no
                // messages.
                if (selectedMonObject != null)
                {
                    selectedMonObject.SendMessage("MonReduceEnergy", attackPower);
                    selectedMonObject.SendMessage("CriticalDamageCheck", criticalCheck);

                    //사운드 추가
                    if (bossmobDefenseManagerScript.bossDefenseCondition == "stop")
                    {
                        // Sound plays only when damage was sent and bossDefenseCondition is
                        // "stop". Shuriken and circle use the normal hit sound, the rest the sword
                        // sound.
                        if (attackSpriteType == "shuriken" || attackSpriteType == "circle")
                        {
                            SoundManager.Instance.PlaySound(SoundManager.Instance.damage_normal);
                        }
                        else
                        {
                            SoundManager.Instance.PlaySound(SoundManager.Instance.damage_sword);
                        }
                    }
                }
            }
    }

    //이펙트 삭제
    public void DestroyEffect()
    {
        Destroy(this.gameObject);
    }

    void Update ()
    {

    }
}
