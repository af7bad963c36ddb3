/*
 * A bubble over a prisoner that asks for food or holds a gift for its cell. It follows the
 * prisoner's top point each frame and goes back to the "UI" pool once it is answered, or once the
 * prisoner is gone or in another cell. While open it sits in GameManager.listRequest, which
 * RoomController reads to count a cell's open requests.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrisonerRequest : MonoBehaviour
{
    public Text textRequest;
    public GameObject foodView;
    public GameObject giftView;

    // One name for each of RoomController.REQUEST_KINDS kinds of food.
    static readonly string[] FOOD_NAMES = { "Bread", "Soup", "Meat" };

    Miner miner;
    RoomController room;
    int requestIndex;
    bool isGift;

    public RoomController Room
    {
        get
        {
            return room;
        }
    }

    public bool IsGift
    {
        get
        {
            return isGift;
        }
    }

    public void Init(Miner pMiner, RoomController pRoom, int pRequestIndex, bool pIsGift)
    {
        miner = pMiner;
        room = pRoom;
        requestIndex = pRequestIndex;
        isGift = pIsGift;

        foodView.SetActive(!isGift);
        giftView.SetActive(isGift);
        if (isGift)
        {
            textRequest.text = "Gift " + Constant.ToDoubleString(room.GetGiftValue());
        }
        else
        {
            // The request kind wraps around the three names; for example, index 4 shows "Soup".
            textRequest.text = FOOD_NAMES[requestIndex % FOOD_NAMES.Length];
        }
        FollowMiner();
    }

    void Update()
    {
        // An inactive prisoner also covers one that has already been despawned to its pool.
        if (miner == null || !miner.gameObject.activeInHierarchy || miner.Controller != room)
        {
            Remove();
            return;
        }
        FollowMiner();
    }

    void FollowMiner()
    {
        if (miner != null && miner.top != null)
        {
            transform.position = miner.top.position;
        }
    }

    public void OnClick()
    {
        if (miner == null)
        {
            return;
        }
        if (isGift)
        {
            // Read again at tap time, so the payout follows the cell's current income rather than
            // the label set in Init.
            double value = room.GetGiftValue();
            Transform effect = MyPool.SpawnObj("UI", "CoinEffectCollect", GameManager.instance.textView);
            effect.position = transform.position;
            effect.GetComponent<CoinEffectCollect>().Init(GameManager.instance.coinIcon.transform.position, value);
            GameManager.instance.ShowMessage("Gift +" + Constant.ToDoubleString(value) + " coins");
        }
        else
        {
            room.Feed();
            GameManager.instance.ShowMessage("Prisoners fed: " + FOOD_NAMES[requestIndex % FOOD_NAMES.Length]);
        }
        SoundManager.PlaySound("click1");
        // The prisoner is told its request is over before the bubble leaves the list; once it is
        // removed, a cell with no other food request can ask again.
        miner.EndRequest();
        Remove();
    }

    void Remove()
    {
        miner = null;
        GameManager.instance.listRequest.Remove(this);
        MyPool.DespawnObj("UI", transform);
    }
}
