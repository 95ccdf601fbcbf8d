/*
 * Runs an idle farming loop on a timer. Every two seconds Update starts a coroutine that fires a
 * burst of hits spaced 0.15 seconds apart. Each hit has a 70% chance to set the "Farming" animator
 * trigger and grant 1 to 3 coins; otherwise it sets the "DDAM" trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterFarming : MonoBehaviour
{
    [SerializeField] Animator anim;

    float totalTime = 0f;

    [SerializeField] Transform scarecrowTrans;

    private void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        totalTime += Time.deltaTime;

        if(totalTime >= coolTime)
        {
            // Subtracting rather than zeroing carries leftover time forward, so a long frame does
            // not push later bursts back.
            totalTime -= coolTime;

            int rand = 0;

            var val = UnityEngine.Random.value;

            if(val <= 0.4f)
            {
                rand = 1;
            }
            else if(val <= 0.7f)
            {
                rand = 2;
            }
            else if(val <= 0.9f)
            {
                rand = 3;
            }
            else
            {
                rand = 4;
            }

            rand = 1;

            Attack(rand);
        }
    }

    float coolTime = 2f;

    void AttackTrigger()
    {
        if(Random.value <= 0.7f)
        {
            anim.SetTrigger("Farming");
            // Random.Range with int arguments excludes the upper bound, so the reward is 1, 2 or 3
            // coins.
            AttackReward();
        }
        else
        {
            anim.SetTrigger("DDAM");
        }
    }

    void AttackReward()
    {
        PlayerInfo.Instance.AddCoin(Random.Range(1, 4), true, 0f, 0.2f);
    }

    void Attack(int num = 1)
    {
        // Clamps to at least one hit, so zero or negative counts still play once.
        num = Mathf.Max(num, 1);

        StartCoroutine(AttackCorou(num));
    }

    IEnumerator AttackCorou(int num)
    {
        int count = 0;

        // These locals shadow the fields, so each coroutine keeps its own 0.15 second hit timer
        // apart from the 2 second burst timer.
        float totalTime = 0f;   
        float coolTime = 0.15f;

        while(count < num)
        {
            totalTime += Time.deltaTime;

            if(totalTime >= coolTime)
            {
                totalTime -= coolTime;
                
                AttackTrigger();

                ++count;
            }

            yield return null;
        }
    }
}
