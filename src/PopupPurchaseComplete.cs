using UnityEngine;
using UnityEngine.UI;

public class PopupPurchaseComplete : MonoBehaviour
{
    public Transform modelView;
    public Text textDes;

    Transform obj;

    public void Init(ShopItem.ItemType pType)
    {
        gameObject.SetActive(true);
        modelView.localScale = Vector3.zero;
        LeanTween.scale(modelView.gameObject, new Vector3(200, 200, 200), 0.5f);

        switch (pType)
        {
            case ShopItem.ItemType.DOG_PACK:
                obj = MyPool.SpawnObj("GamePool", "DogModel", modelView);
                obj.localPosition = Vector3.zero;
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the cute dogs.";
                break;

            case ShopItem.ItemType.START_PACK:
                obj = MyPool.SpawnObj("GamePool", "ModelCaptain", modelView);
                obj.localPosition = Vector3.zero;
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one * 0.8f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Captain Z guardian.";
                break;

            case ShopItem.ItemType.ADVANCE_PACK:
                obj = MyPool.SpawnObj("GamePool", "ModelThunder", modelView);
                obj.localPosition = Vector3.zero;
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one * 0.8f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Black Thunder guardian.";
                break;

            case ShopItem.ItemType.GIRL_PACK1:
                obj = MyPool.SpawnObj("GamePool", "ModelGirl1", modelView);
                obj.localPosition = Vector3.zero;
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one * 0.4f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Jennifer guardian.";
                break;

            case ShopItem.ItemType.GIRL_PACK2:
                obj = MyPool.SpawnObj("GamePool", "ModelGirl2", modelView);
                obj.localPosition = Vector3.zero;
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one * 0.4f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Scarlett guardian.";
                break;

            case ShopItem.ItemType.GIRL_PACK3:
                obj = MyPool.SpawnObj("GamePool", "ModelGirl3", modelView);
                obj.localPosition = Vector3.zero;
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one * 0.4f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Valentine guardian.";
                break;

            case ShopItem.ItemType.AUTO_PACK:
                if (GameManager.instance.gunPackLevel == 1)
                {
                    obj = MyPool.SpawnObj("GamePool", "GunModel1", modelView);
                    textDes.text = "<size=35>Congratulation!</size>\nYou got the Mini Gun Lv.1";
                }
                else if (GameManager.instance.gunPackLevel == 2)
                {
                    obj = MyPool.SpawnObj("GamePool", "GunModel2", modelView);
                    textDes.text = "<size=35>Congratulation!</size>\nYou got the Mini Gun Lv.2";
                }
                else if (GameManager.instance.gunPackLevel == 3)
                {
                    obj = MyPool.SpawnObj("GamePool", "GunModel3", modelView);
                    textDes.text = "<size=35>Congratulation!</size>\nYou got the Mini Gun Lv.3";
                }
                obj.localPosition = new Vector3(-0.5f, 0.7f, 0);
                obj.localEulerAngles = Vector3.zero;
                obj.localScale = Vector3.one * 0.7f;
                break;
        }
        obj.GetComponent<MeshRenderer>().sortingLayerName = "UI";
        obj.GetComponent<MeshRenderer>().sortingOrder = 3;
    }

    public void OnClose()
    {
        obj.GetComponent<MeshRenderer>().sortingLayerName = "Default";
        obj.GetComponent<MeshRenderer>().sortingOrder = 1;
        MyPool.DespawnObj("GamePool", obj);
        gameObject.SetActive(false);
    }
}
