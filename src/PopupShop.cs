/*
 * Opens the shop and builds its random pack offers. Each opening destroys the offers it created
 * last time and scrolls the list to a section picked by the static shopIndex, which is then reset.
 * It then fills a number of slots with packs the player does not own yet, each drawn at random
 * without repeats. Every offer is instantiated from the prefab whose itemType matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupShop : MonoBehaviour
{
    public Transform listItem;
    public Transform coinPoint;
    public Transform gemPoint;
    public ShopItem[] itemPrefabs;
    /// <summary>
    /// Offer objects created by the last Active. They are destroyed on the next one so offers never
    /// pile up.
    /// </summary>
    public List<GameObject> currentItem;

    public NotiShop notiShop;

    /// <summary>
    /// Read once per Active and then reset to 0. A value of 0 shows the top, 1 the coin section and
    /// 2 the gem section.
    /// </summary>
    public static int shopIndex = 0;

    /// <summary>
    /// The list's starting local position, captured on the first Active. Vector3.zero means it has
    /// not been captured yet.
    /// </summary>
    Vector3 lastPos = Vector3.zero;

    int slot = 1;
    public void Active(int index = 0)
    {
        slot = 1;
        gameObject.SetActive(true);

        if (currentItem == null)
        {
            currentItem = new List<GameObject>();
        }
        else
        {
            while (currentItem.Count > 0)
            {
                Destroy(currentItem[0]);
                currentItem.RemoveAt(0);
            }
        }

        if (lastPos == Vector3.zero)
        {
            lastPos = listItem.localPosition;
        }

        if (shopIndex == 0)
        {
            listItem.localPosition = lastPos;
            // When the shop notification is showing, it is hidden and the list tweens to local Y
            // 1000 over 0.8 seconds.
            if(notiShop.noty.activeSelf)
            {
                notiShop.noty.SetActive(false);
                LeanTween.moveLocalY(listItem.gameObject, 1000, 0.8f);
            }
        }
        else if (shopIndex == 1)
            listItem.localPosition = new Vector3(listItem.localPosition.x, -coinPoint.localPosition.y, 0);
        else if (shopIndex == 2)
            listItem.localPosition = new Vector3(listItem.localPosition.x, -gemPoint.localPosition.y, 0);

        shopIndex = 0;

        // One slot, plus one for each of the dog and start packs owned. For example, owning both
        // gives 3 slots.
        if (GameManager.instance.isDogPack)
        {
            slot++;
        }
        if (GameManager.instance.isStartPack)
        {
            slot++;
        }

        List<ShopItem.ItemType> tempList = new List<ShopItem.ItemType>();
        if (!GameManager.instance.isAdvancePack)
        {
            tempList.Add(ShopItem.ItemType.ADVANCE_PACK);
        }
        if (!GameManager.instance.isGirlPack1)
        {
            tempList.Add(ShopItem.ItemType.GIRL_PACK1);
        }
        if (!GameManager.instance.isGirlPack2)
        {
            tempList.Add(ShopItem.ItemType.GIRL_PACK2);
        }
        if (!GameManager.instance.isGirlPack3)
        {
            tempList.Add(ShopItem.ItemType.GIRL_PACK3);
        }

        for (int i=0;i < slot; i++)
        {
            if (tempList.Count > 0)
            {
                // Each drawn pack is removed from tempList, so a pack appears at most once. When
                // tempList runs out, the remaining slots stay empty.
                int rand = Random.Range(0, tempList.Count);
                var item = tempList[rand];
                tempList.RemoveAt(rand);
                for (int j=0; j < itemPrefabs.Length; j++)
                {                    
                    if(itemPrefabs[j].itemType == item)
                    {
                        var temp = Instantiate(itemPrefabs[j], listItem);
                        // Sibling index 3 places each new offer at a fixed spot among the list's
                        // children.
                        temp.transform.SetSiblingIndex(3);
                        currentItem.Add(temp.gameObject);
                        break;
                    }
                }
            }            
        }
    }

    void Deactive()
    {
        gameObject.SetActive(false);
    }
}
