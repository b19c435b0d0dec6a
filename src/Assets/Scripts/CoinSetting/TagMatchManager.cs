using UnityEngine;

//태그매치 진행 상태와 피격 이펙트
public class TagMatchManager : MonoBehaviour {

	public string tagMatchCondition = "ready"; //"play" 일때만 공격이 들어감
	public GameObject[] damagaEffect; //피격 이펙트 2종
}
