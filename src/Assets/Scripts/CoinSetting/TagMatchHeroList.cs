using UnityEngine;
using DG.Tweening;

public class TagMatchHeroList : MonoBehaviour {
	public int myHeroNum;										//인자값으로 전달받을 내 히어로 넘버값
	public UISprite heroSprite;									//hero의 이미지
	void Start () {
		HeroSpriteSetting();
	}
	
	//hero의 초기 세팅 (넘버지정)
	void HeroSpriteSetting () {
		// Number 3 gives sprite name "hero3".
		heroSprite.spriteName = "hero" + myHeroNum.ToString();
	}
	
	void Update () {
		
	}
}
