/*
 * This worker walks to a random spot on the right side and works there for 8 to 14 seconds. It
 * then carries the load left until x reaches -1.1, and then starts a normal move to a random
 * point. workStep 0 covers the walking and working, and workStep 1 covers the carrying.
 */
using UnityEngine;


public class MinerWorker : Miner
{
    int workStep;
    float timeWork;
    public override void OnMoveUpdate()
    {
        base.OnMoveUpdate();
    }

    public override void Work()
    {
        state = STATE.WORK;
        PlayAnimation("move");
        ChangeMovePos(new Vector3(Random.Range(0.3f, 0.7f), Random.Range(-0.3f, zBase), 0));
        workStep = 0;
        timeWork = Random.Range(8, 15);
    }

    public override void OnWorkdUpdate()
    {
        if(workStep == 0)
        {
            if (Vector3.Distance(transform.localPosition, destination) < 0.1f)
            {
                if(timeWork > 0)
                {
                    PlayAnimation("work");
                    timeWork -= Time.deltaTime;
                }
                else
                {
                    // When the work timer runs out, the worker switches to carrying: it plays
                    // "bring" and turns left.
                    workStep = 1;
                    PlayAnimation("bring");
                    rotation = -1;
                    if (model != null)
                    {
                        model.localScale = new Vector3(rotation, 1, 1);
                    }
                }
                
            }
            else
            {
                if (destination.x > transform.localPosition.x)
                {
                    rotation = 1;
                }
                else
                {
                    rotation = -1;
                }

                if (model != null)
                {
                    model.localScale = new Vector3(rotation, 1, 1);
                }
                MoveToDes();
            }
        }
        else
        {
            // Carries at one third of a unit per second, times animationSpeed, and only along x.
            if (transform.localPosition.x > -1.1f)
                transform.localPosition -= Vector3.right * Time.deltaTime/3 * animationSpeed;
            else
                BackToMove();
        }
    }
}
