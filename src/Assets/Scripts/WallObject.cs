/*
 * While another collider stays inside this trigger, tweens it 0.7 units back from the wall named
 * by wallName over 0.2 s; any other name does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class WallObject : MonoBehaviour {
    public string wallName;

    void OnTriggerStay2D(Collider2D other) {

        // Each stay callback starts a new relative tween, so the pushes add up while contact
        // lasts.
        if (wallName == "top")
            other.gameObject.transform.DOLocalMove(new Vector3(0, -0.7f, 0), 0.2f).SetRelative().SetEase(Ease.InOutCubic);

        else if (wallName == "bottom")
            other.gameObject.transform.DOLocalMove(new Vector3(0, 0.7f, 0), 0.2f).SetRelative().SetEase(Ease.InOutCubic);

        else if (wallName == "right")
            other.gameObject.transform.DOLocalMove(new Vector3(-0.7f, 0f, 0f), 0.2f).SetRelative().SetEase(Ease.InOutCubic);

        else if (wallName == "left")
            other.gameObject.transform.DOLocalMove(new Vector3(0.7f, 0f, 0f), 0.2f).SetRelative().SetEase(Ease.InOutCubic);
    }
}
