/*
 * A tappable ruby pickup that pulses while idle. When clicked it flies off and, once the flight
 * ends, pays the auto-ruby reward through SkillManager and then destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class RewardRuby : MonoBehaviour
{
   
    SkillManager skillManagerScript;

    private void Awake()
    {
        skillManagerScript = GameObject.Find("SkillManager").GetComponent<SkillManager>();

    }
    private void Start()
    {
        RewardScaleMotion();

    }


    void RewardScaleMotion()
    {
        // The relative scale tween adds 0.1 to the scale and yo-yos 100 times, 0.6 s each way.
        // SetUpdate(true) keeps it running even when timeScale is zero.
        gameObject.transform.DOScale(0.1f, 0.6f).SetUpdate(true).SetEase(Ease.InOutQuad).SetLoops(100, LoopType.Yoyo).SetRelative();

    }


    private void OnMouseDown()
    {
        gameObject.transform.DOLocalMove(new Vector3(5.2f, 6.6f, 0), 1.4f, false).SetUpdate(true).SetEase(Ease.InOutQuad).SetRelative();
        // The 1.4 s delay matches the move tween, so the reward is paid and the object destroyed
        // as the motion ends.
        Invoke("RewardAction", 1.4f);
        SoundManager.Instance.PlaySound(SoundManager.Instance.autoRubyRewardClip);

    }

    void RewardAction()
    {
        skillManagerScript.AutoRubyRewardAction();


        Destroy(this.gameObject);

    }

    void Update()
    {
        
    }
}
