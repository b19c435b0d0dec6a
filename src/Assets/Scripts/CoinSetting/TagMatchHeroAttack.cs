using UnityEngine;
using DG.Tweening;

/// <summary>
/// Attack effect that moves toward the other team, applies damage just before its move ends, then
/// destroys itself.
/// </summary>
public class TagMatchHeroAttack : MonoBehaviour {
	private tk2dSprite effectSprite;						//display 스프라이트 작업
	private GameObject heroObject;							//영웅 gameobject 불러오기
	
	private GameObject targetHero;							//이펙트 진행 방향 설정용 목표대상 작업
	private float xPosition;								//이펙트 최종 x포지션값
	private float yPosition;								//이펙트 최종 y포지션값
	private float addPosition;								//이펙트 이동량
	private float attackSize;								//크기변환량
	private float attackRotate;								//회전수치
	
	private float addXNum;									//정방향 위치조정값
	private float addXNum2;									//역방향 위치조정값
	
	public long attackPower;								//이펙트별 공격력값
	public string heroName;									//전달값으로 어떤 이펙트인지 전달받기
	public string teamCheck;								//팀 분류구분 (my, ai) 팀간 상대방 공격 처리용
	public string criticalCheck;							//크리티컬 체크 (yes, no)
	
	private TagMatchManager tagMatchManagerScript;			//매치스크립트
	
	void Awake () {
		tagMatchManagerScript = GameObject.Find("TagMatchManager").GetComponent<TagMatchManager>();
		effectSprite = GetComponent<tk2dSprite>();
	}
	
	void Start () {
		// Outside the "play" state the effect is removed before any tween or damage is scheduled.
		if(tagMatchManagerScript.tagMatchCondition != "play") {
			DestroyEffect ();
			return;
		}
		
		yPosition = 0;
		// Only "my" counts as the player's team; any other value moves the effect along negative x
		// toward the "myteam" target.
		if(teamCheck == "my") {												//내팀의 공격시
			targetHero = GameObject.FindGameObjectWithTag("oppteam");			//적 hero타겟으로
			xPosition = 4;														//포지션 x포지션 설정. 내팀은 x에 더하는게 정방향
			addPosition = 0.4f;
			effectSprite.scale = new Vector3 (2f, 2f, 1);							//방향은 dispaly에서 조정
		} else {															//적의 공격시
			targetHero = GameObject.FindGameObjectWithTag("myteam");			//내 hero타겟으로
			xPosition = -4;														//포지션 x포지션 설정. 내팀은 x에 더하는게 정방향, 적팀은 x에 빼는 것을 설정해줌
			addPosition = 0.4f;
			// The negative x scale mirrors the sprite so it faces the same way it travels.
			effectSprite.scale = new Vector3 (-2f, 2f, 1);							//방향은 dispaly에서 조정
		}
		
		AttackEffectAction();											//공격 종류에 따른 작업 들어감
	}
	
	void AttackEffectAction () {
		if(heroName == "angel") {
			// SetRelative makes the target an offset from the current local position, so the
			// effect travels 4 units along x, not to x = 4.
			transform.DOLocalMove(new Vector3(xPosition, yPosition, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(DestroyEffect).SetRelative();				//목표 방향으로 이동하면서 사라지도록
			// The damage delay is kept just under the 0.5 s tween. Once the tween's OnComplete
			// destroys the object, a pending Invoke no longer runs.
			Invoke("DemageAction", 0.48f);																		//데미지 입히는 타이밍
		} else if(heroName == "shiro") {
			if(teamCheck == "my") {
				attackSize = Random.Range(0.2f, 0.4f);
				// The rotation sign is opposite for each team, so the tilt mirrors the direction
				// of travel.
				attackRotate = Random.Range(-30f, -50f);												//무작위 방위각 설정
			} else {
				attackSize = Random.Range(0.2f, 0.4f);
				attackRotate = Random.Range(30f, 50f);
			}
			
			// The jump lasts 0.6 s, and the damage at 0.58 s lands just before it ends.
			transform.DOJump(new Vector3 (xPosition, yPosition, 0f), 1, 1, 0.6f).SetEase(Ease.Linear).OnComplete(DestroyEffect).SetRelative();
			// Relative scale adds attackSize to the current scale instead of setting it.
			transform.DOScale(new Vector3 (attackSize, attackSize, 0), 0.3f).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo).SetRelative();										//흔들리는 연출 발동
			transform.DORotate (new Vector3(0, 0, attackRotate), 0.8f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative();
			Invoke("DemageAction", 0.58f);
		} else if(heroName == "dgirl" || heroName == "kaname") {
			transform.DOLocalMove(new Vector3(xPosition, yPosition, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(DestroyEffect).SetRelative();				//목표 방향으로 이동하면서 사라지도록
			
			Invoke("DemageAction", 0.48f);																		//데미지 입히는 타이밍
		}
	}
	
	//데미지주는 타이밍에 실행하는 액션
	public void DemageAction () {
		// These offsets mirror with the team, so the hit effect appears on the target's side of
		// the projectile.
		if(teamCheck == "my") {
			addXNum = 0.6f;					//이펙트 x값 조정
			addXNum2 = 0.5f;				//이펙트 x값 조정
		} else {
			addXNum = -0.6f;				//이펙트 x값 조정
			addXNum2 = -0.5f;				//이펙트 x값 조정
		}
		
		//각각의 공격효과 생성
		if(heroName == "angel") {
			float x = this.gameObject.transform.position.x + addXNum;							//이펙트 위치 조정
			float y = this.gameObject.transform.position.y - 0.1f;								//이펙트 위치 조정
			Vector3 offsetEvent = new Vector3(x, y, 0);
			// Index 0 of damagaEffect serves angel, dgirl and kaname. Shiro uses index 1.
			Instantiate(tagMatchManagerScript.damagaEffect [0], offsetEvent, Quaternion.identity);								//데미지 이펙트 생성
		} else if(heroName == "shiro") {
			float x = this.gameObject.transform.position.x + addXNum2;							//이펙트 위치 조정
			float y = this.gameObject.transform.position.y - 0.6f;								//이펙트 위치 조정
			Vector3 offsetEvent = new Vector3(x, y, 0);
			Instantiate(tagMatchManagerScript.damagaEffect [1], offsetEvent, Quaternion.identity);								//데미지 이펙트 생성
		} else if(heroName == "dgirl" || heroName == "kaname") {
			float x = this.gameObject.transform.position.x + addXNum;							//이펙트 위치 조정
			float y = this.gameObject.transform.position.y - 0.1f;								//이펙트 위치 조정
			Vector3 offsetEvent = new Vector3(x, y, 0);
			Instantiate(tagMatchManagerScript.damagaEffect [0], offsetEvent, Quaternion.identity);								//데미지 이펙트 생성
		}
		
		//적에게 hp감소명령
		if(tagMatchManagerScript.tagMatchCondition == "play") {
			// The critical flag is sent before the damage amount. SendMessage with default options
			// logs an error if no component receives it.
			targetHero.SendMessage("CriticalDamageCheck", criticalCheck);
			targetHero.SendMessage("HeroReduceEnergy", attackPower);
		}
		
	}
	
	public void DestroyEffect () {
		Destroy(this.gameObject);
	}
	
	void Update () {
		
	}
}
