using UnityEngine;

using DG.Tweening;

public class NinjaAttack_Linear : MonoBehaviour {

    private float targetPosition;          //타겟 위치
    
    //타겟 위치의 적을 제거할 변수
    private GameObject monsterObject;      //타겟 몬스터 오브젝트

    public string attackType;            //공격 유형
    private int attackPower;               //공격력(대미지에 표시됨)

    private GameObject monObject;           //몬스터 오브젝트(victory 오브젝트)

    private tk2dSprite mySprite;            //내 스프라이트

    private float attackSize;               //랜덤 공격 크기
    private float attackRotate;             //랜덤 회전

    //외부 스크립트 변수
    private NinjaDefenseManager ninjaDefenseManagerScript;

    void Awake()
    {
        // Throws if no object named NinjaDefenseManager exists.
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
    }

    void Start ()
    {
        AttackEffectAction();
    }

    /// <summary>
    /// Slides 6.4 units along +X from wherever it starts, at constant speed over 1 second, then
    /// destroys itself, so the effect lives about one second.
    /// </summary>
    void AttackEffectAction()
    {
        //이펙트의 xyz 위치 이동(dotween)
        this.gameObject.transform.DOLocalMove(new Vector3(6.4f, 0.0f, 0.0f), 1.0f).SetEase(Ease.Linear).SetRelative().OnComplete(DestroyEffect);
    }

    public void DestroyEffect()
    {
        Destroy(this.gameObject);
    }

    void Update ()
    {
        //스프라이트의 z 값을 y 위치에 맞춘다
        mySprite = this.gameObject.GetComponent<tk2dSprite>();

        // Z copies Y so the effect's depth follows its vertical position.
        Vector3 ninjaPos = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.y);
        mySprite.transform.position = ninjaPos;
    }
}
