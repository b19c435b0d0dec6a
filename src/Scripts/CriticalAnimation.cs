using UnityEngine;
using DG.Tweening;

public class CriticalAnimation : MonoBehaviour
{
    tk2dSprite effectSprite;
    public string tagType;

    void Awake()
    {
        effectSprite = GetComponent<tk2dSprite>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if(tagType == "critical")
        {
            // Range(1, 4) returns 1 to 3. Other tag types keep the prefab's sprite.
            int randomNum = Random.Range(1, 4);

            effectSprite.SetSprite("icon_critical" + randomNum.ToString());
        }

        IconMoving();
    }

    // 아이콘이 위로 올라가고 작아지는 연출
    void IconMoving()
    {
        // The icon is destroyed when the 0.5-second rise ends. The 0.3-second scale tween finishes
        // first. Neither tween sets SetUpdate, so both follow Time.timeScale.
        gameObject.transform.DOLocalMove(new Vector3(0, 0.3f, 0), 0.5f).SetEase(Ease.InOutCirc).OnComplete(DestroyEffect).SetRelative(true);

        float randomSize = Random.Range(-0.3f, 0.1f);

        gameObject.transform.DOScale(new Vector3(randomSize, randomSize, 0), 0.3f).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo).SetRelative(true);
    }

    void DestroyEffect()
    {
        Destroy(gameObject);
    }
}
