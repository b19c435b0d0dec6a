using UnityEngine;
using DG.Tweening;

public class CoinAnimation : MonoBehaviour
{
    public string pointType;

    // Start is called before the first frame update
    void Start()
    {
        CoinAction();

        // "gold" also uses the ruby clip. Any other type plays the meat clip.
        if(pointType == "ruby")
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.rubyRewardClip);
        }
        else if(pointType == "gold")
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.rubyRewardClip);
        }
        else
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.meatRewardClip);
        }
    }

    void CoinAction()
    {
        float randomX = Random.Range(-2f, 2f);
        // Jumps to a random offset (x ±2, y 0 to -1.8) with a height of 0.5 to 1.2 over 1 second.
        float randomY = Random.Range(0f, -1.8f);
        float randomSpeed = Random.Range(0.5f, 1.2f);

        gameObject.transform.DOJump(
            new Vector3(randomX, randomY, 0),
            randomSpeed, 1, 1f).SetRelative(true).SetEase(Ease.InOutQuad);

        float randomSize = Random.Range(-0.3f, 0.8f);

        // The size change runs from -0.3 to +0.8. With a loop count of 1 it plays once and does
        // not return.
        gameObject.transform.DOScale(new Vector3(randomSize, randomSize, 0), 0.3f).SetRelative(true).SetEase(Ease.InOutQuint).SetLoops(1, LoopType.Yoyo);

        // Destruction happens at 1 second, when the jump ends.
        Invoke("DestroyCoin", 1f);
    }

    void DestroyCoin()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
