/*
 * A miner variant whose work plays "khoan" for 4 to 10 seconds.
 */
using UnityEngine;


public class MinerExploder : Miner
{
    public override void Work()
    {
        state = STATE.WORK;
        PlayAnimation("khoan");
        timeMove = Random.Range(4f, 10f);
    }
}
