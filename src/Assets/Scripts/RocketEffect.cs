/*
 * Animates one rocket sprite. It moves (4.3, -4) locally over 0.6 s, turns -43 degrees over 0.1 s
 * and plays a moving sound. At 0.56 s it spawns one of two explosion effects and plays the
 * explosion sound, and when the move finishes at 0.6 s the rocket is destroyed. These tweens and
 * the Invoke follow Time.timeScale.
 */
using UnityEngine;
using DG.Tweening;

public class RocketEffect : MonoBehaviour
{
    float attackSize;
    NinjaDefenseManager ninjaDefenseManagerScript;

    

    void Awake()
    {
        ninjaDefenseManagerScript = GameObject.Find("NinjaDefenseManager").GetComponent<NinjaDefenseManager>();
    }
	void Start ()
    {
        AttackEffectAction();
    }

    void AttackEffectAction()
    {
        gameObject.transform.DOLocalMove(new Vector3(4.3f, -4f, 0f), 0.6f).SetEase(Ease.Linear).OnComplete(DestroyEffect).SetRelative(true);
        gameObject.transform.DORotate(new Vector3(0f, 0f, -43f), 0.1f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuint).SetRelative(true);
        SoundManager.Instance.PlaySound(SoundManager.Instance.rocketMoving);
        Invoke("DemageAction", 0.56f);
    }

    void DemageAction()
    {
        float explosionPositionX = gameObject.transform.position.x + 0.6f;
        float explosionPositionY = gameObject.transform.position.y + 1.2f;
        Vector3 explosionPosition = new Vector3(explosionPositionX, explosionPositionY, 0);
        // The int roll is 0 or 1, so rocketSkillEffect needs at least two entries.
        int explosionChoice = Random.Range(0, 2);
        Instantiate<GameObject>(ninjaDefenseManagerScript.rocketSkillEffect[explosionChoice], explosionPosition, Quaternion.identity);
        SoundManager.Instance.PlaySound(SoundManager.Instance.groundExplosion);
    }

    void DestroyEffect()
    {
        Destroy(gameObject);
    }


}
