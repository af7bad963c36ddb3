/*
 * This miner is paired with a pooled cart, "Xe", which it stands beside and pushes rightward
 * across the room. Work walks it back to the cart, and OnWorkdUpdate then pushes the cart in a
 * loop. This override never calls BackToMove, so the miner stays in WORK until another state is
 * set.
 */
using UnityEngine;


public class MinerMoving : Miner
{
    public MovingObj xe;

    /// <summary>
    /// Spawns the cart in the miner's parent at a random x between -1.1 and 1.1. The miner starts
    /// 0.15 left of the cart and 0.01 above it.
    /// </summary>
    public override void Init(RoomController pController)
    {
        base.Init(pController);
        xe = MyPool.SpawnObj("GamePool", "Xe", transform.parent).GetComponent<MovingObj>();
        xe.transform.localScale = Vector3.one * 0.4f;
        xe.transform.localPosition = new Vector3(Random.Range(-1.1f, 1.1f), -0.11f, 0.281f);
        xe.transform.localEulerAngles = Vector3.right * -90;
        ChangeMovePos(xe.transform.localPosition - Vector3.right * 0.15f + Vector3.up * 0.01f );
        
        transform.localPosition = destination;
    }

    public override void OnMoveUpdate()
    {
        base.OnMoveUpdate();
    }

    public override void Work()
    {
        state = STATE.WORK;
        PlayAnimation("move");
        ChangeMovePos(xe.transform.localPosition - Vector3.right * 0.15f + Vector3.up * 0.01f);
    }

    public override void OnWorkdUpdate()
    {
        // Once beside the cart, both move right at one third of a unit per second. Past x 1.1 the
        // miner wraps 2.5 left, for example from 1.11 to -1.39, and the cart follows. Destination
        // is re-derived each frame, so the 0.05 check keeps holding.
        if (Vector3.Distance(transform.localPosition, destination) < 0.05f)
        {
            PlayAnimation("transfer");
            rotation = 1;
            if (model != null)
            {
                model.localScale = new Vector3(rotation, 1, 1);
            }
            Vector3 direct = Time.deltaTime * Vector3.right / 3 * animationSpeed;
            transform.localPosition += direct;
            
            if(transform.localPosition.x > 1.1f)
            {
                transform.localPosition -= Vector3.right * 2.5f;
            }

            xe.transform.localPosition = new Vector3(transform.localPosition.x + 0.15f, xe.transform.localPosition.y, xe.transform.localPosition.z);

            destination = xe.transform.localPosition - Vector3.right * 0.15f + Vector3.up * 0.01f;
            destination.z = CaculateY(destination);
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

    public override void Reset()
    {
        base.Reset();
        MyPool.DespawnObj("GamePool", xe.transform);
    }
}
