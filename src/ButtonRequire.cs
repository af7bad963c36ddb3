/*
 * Keeps this object on a miner's top point each frame; Init must set the follower before the first
 * Update, and the room argument is not stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ButtonRequire : MonoBehaviour
{
    Miner follower;
    public void Init(RoomController pClr, Miner pFollower)
    {
        follower = pFollower;
    }
    // Update is called once per frame
    void Update()
    {
        transform.position = follower.top.position;
    }

    public void OnClick()
    {
    }
}
