using UnityEngine;
using DG.Tweening;

public class SelectedIcon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        MovingAction();
    }

    void MovingAction()
    {
        Debug.Log("Moving~!!!");

        // Bobs 100 yoyo loops of 0.7 s each, about 70 s in all. It ignores Time.timeScale.
        transform.DOLocalMove(new Vector3(0f, 0.02f, 0f), 0.7f).SetEase(Ease.Linear).SetLoops(100, LoopType.Yoyo).SetUpdate(true).SetRelative(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
