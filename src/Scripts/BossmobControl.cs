using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BossmobControl : MonoBehaviour
{
    Animator animator;

    public int bossMobNum;

    float battleTime;

    string battleResult;

    GameObject[] target;

    BossmobDefenseManager bossDefenseManagerScript;

    void Awake()
    {
        bossDefenseManagerScript = GameObject.Find("BossmobDefenseManager").GetComponent<BossmobDefenseManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // The boss waits 2 seconds after spawning before it starts walking in.
        Invoke("BossWalk", 2.0f);
    }

    void BossWalk()
    {
        // This is a relative move of -5.5 on x over 5 seconds. SetUpdate(true) makes the tween
        // ignore Time.timeScale, matching the realtime waits used elsewhere in the fight. The
        // fight begins only when the walk completes.
        gameObject.transform.DOMove(new Vector3(-5.5f,0f,0f), 5f).SetEase(Ease.Linear).OnComplete(BossHitCall).SetRelative(true).SetUpdate(true);
        animator.SetTrigger("walk");
    }

    void BossHitCall()
    {
        bossDefenseManagerScript.bossDefenseCondition = "play";

        bossDefenseManagerScript.BgmPlay();

        // Ninja tags run from "ninja_v1" to "ninja_vN", where N is clearNinjaLevelNum. Each tagged
        // object gets a MonsterAttackStart message.
        for(int count = 0; count < NinjaInfoManager.Instance.clearNinjaLevelNum; count++)
        {
            target = GameObject.FindGameObjectsWithTag("ninja_v"+(count+1));

            foreach (GameObject gameObject in target)
            {
                gameObject.SendMessage("MonsterAttackStart");
            }
            target = null;
        }

        // The timer starts after the condition is set to "play", because BossDefenseTimeReduce
        // counts only in that state.
        bossDefenseManagerScript.BossDefenseTimeStart();
    }

    public void BossHit()
    {
        // Pending triggers are cleared so each damage call queues at most one reaction. Boss 4
        // never sets skill_2 (see below), so it also skips the reset.
        animator.ResetTrigger("hit_1");
        animator.ResetTrigger("hit_2");
        animator.ResetTrigger("skill_1");

        if (bossMobNum != 4)
        {
            animator.ResetTrigger("skill_2");
        }

        if (bossDefenseManagerScript.bossDefenseCondition == "play")
        {
            // The int overload excludes the upper bound, so the value is 1 to 4.
            int randomNum = Random.Range(1, 5);

            if (randomNum == 1)
            {
                animator.SetTrigger("hit_1");
            }
            else if (randomNum == 2)
            {
                animator.SetTrigger("hit_2");
            }
            else if (randomNum == 3)
            {
                animator.SetTrigger("skill_1");
            }
            else if (randomNum == 4)
            {
                if (bossMobNum == 4)
                {
                    animator.SetTrigger("skill_1");
                }
                else
                {
                    animator.SetTrigger("skill_2");
                }
            }
        }
    }

    public void BossDead()
    {
        StartCoroutine(BossDeadAction());
    }

    IEnumerator BossDeadAction()
    {
        animator.SetTrigger("death");

        // Realtime waits keep running even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);

        Vector3 damagePosition = new Vector3(0, -3.5f + 0.1f, 0);

        Instantiate(bossDefenseManagerScript.bossmobDeadEffect, damagePosition, Quaternion.identity);

        yield return new WaitForSecondsRealtime(0.5f);

        // This calls the local Destroy(), not Object.Destroy. It restarts the manager's call cycle
        // before removing the boss.
        Destroy();
    }

    public void BossOut()
    {
        StartCoroutine(BossOutAction());
    }

    IEnumerator BossOutAction()
    {
        animator.ResetTrigger("hit_1");
        animator.ResetTrigger("hit_2");
        animator.ResetTrigger("skill_1");

        if (bossMobNum != 4)
        {
            animator.ResetTrigger("skill_2");
        }

        yield return new WaitForSecondsRealtime(0.5f);

        animator.SetTrigger("walk");

        gameObject.transform.DOMove(new Vector3(-5.5f, 0f, 0f), 5f).SetEase(Ease.Linear).OnComplete(Destroy).SetRelative(true).SetUpdate(true);
    }

    void Destroy()
    {
        // Marks the field as empty before BossCallManager starts the next countdown.
        bossDefenseManagerScript.bossCallCondition = "no";

        bossDefenseManagerScript.BossCallManager();

        Destroy(gameObject);
    }
}
