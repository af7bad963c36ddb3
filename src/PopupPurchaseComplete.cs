/*
 * Shows a purchase-complete popup that grows in and displays a 3D model and a message for the
 * bought pack. Init picks a pooled model from "GamePool" by pack type, parents it under modelView
 * and moves its renderer onto the UI sorting layer. OnClose undoes that sorting change and returns
 * the model to the pool. Each Init must be matched by one OnClose, because only the most recent
 * model is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPurchaseComplete : MonoBehaviour
{
    public Transform modelView;
    public Text textDes;

    /// <summary>
    /// The pooled model spawned by the latest Init. OnClose needs it to restore its sorting and
    /// despawn it.
    /// </summary>
    Transform model;

    public void Init(ShopItem.ItemType pType)
    {
        gameObject.SetActive(true);
        // Starting at zero and tweening to 200 on each axis over 0.5 seconds makes the view grow
        // into place each time the popup opens.
        modelView.localScale = Vector3.zero;
        LeanTween.scale(modelView.gameObject, new Vector3(200, 200, 200), 0.5f);

        switch (pType)
        {
            case ShopItem.ItemType.DOG_PACK:
                // Each pack case spawns its model as a child of modelView and resets its local
                // position and rotation. It then sets a scale for that model (1, 0.8 or 0.4) and
                // the matching message.
                model = MyPool.SpawnObj("GamePool", "DogModel", modelView);
                model.localPosition = Vector3.zero;
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the cute dogs.";
                break;

            case ShopItem.ItemType.START_PACK:
                model = MyPool.SpawnObj("GamePool", "ModelCaptain", modelView);
                model.localPosition = Vector3.zero;
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one * 0.8f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Captain Z guardian.";
                break;

            case ShopItem.ItemType.ADVANCE_PACK:
                model = MyPool.SpawnObj("GamePool", "ModelThunder", modelView);
                model.localPosition = Vector3.zero;
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one * 0.8f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Black Thunder guardian.";
                break;

            case ShopItem.ItemType.GIRL_PACK1:
                model = MyPool.SpawnObj("GamePool", "ModelGirl1", modelView);
                model.localPosition = Vector3.zero;
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one * 0.4f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Jennifer guardian.";
                break;

            case ShopItem.ItemType.GIRL_PACK2:
                model = MyPool.SpawnObj("GamePool", "ModelGirl2", modelView);
                model.localPosition = Vector3.zero;
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one * 0.4f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Scarlett guardian.";
                break;

            case ShopItem.ItemType.GIRL_PACK3:
                model = MyPool.SpawnObj("GamePool", "ModelGirl3", modelView);
                model.localPosition = Vector3.zero;
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one * 0.4f;
                textDes.text = "<size=35>Congratulation!</size>\nYou got the Valentine guardian.";
                break;

            case ShopItem.ItemType.AUTO_PACK:
                // The gun model and its text follow GameManager's gunPackLevel, checked for 1, 2
                // and 3. All three levels share the offset (-0.5, 0.7, 0) and scale 0.7 set below.
                if (GameManager.instance.gunPackLevel == 1)
                {
                    model = MyPool.SpawnObj("GamePool", "GunModel1", modelView);
                    textDes.text = "<size=35>Congratulation!</size>\nYou got the Mini Gun Lv.1";
                }
                else if (GameManager.instance.gunPackLevel == 2)
                {
                    model = MyPool.SpawnObj("GamePool", "GunModel2", modelView);
                    textDes.text = "<size=35>Congratulation!</size>\nYou got the Mini Gun Lv.2";
                }
                else if (GameManager.instance.gunPackLevel == 3)
                {
                    model = MyPool.SpawnObj("GamePool", "GunModel3", modelView);
                    textDes.text = "<size=35>Congratulation!</size>\nYou got the Mini Gun Lv.3";
                }
                model.localPosition = new Vector3(-0.5f, 0.7f, 0);
                model.localEulerAngles = Vector3.zero;
                model.localScale = Vector3.one * 0.7f;
                break;
        }
        // The "UI" layer with order 3 draws the 3D model over the popup canvas. The pool may hand
        // this object out again, so OnClose resets these values before returning it.
        model.GetComponent<MeshRenderer>().sortingLayerName = "UI";
        model.GetComponent<MeshRenderer>().sortingOrder = 3;
    }

    /// <summary>
    /// The sorting goes back to "Default" with order 1 before the model is despawned, so a reused
    /// pooled model renders as a normal scene object.
    /// </summary>
    public void OnClose()
    {
        model.GetComponent<MeshRenderer>().sortingLayerName = "Default";
        model.GetComponent<MeshRenderer>().sortingOrder = 1;
        MyPool.DespawnObj("GamePool", model);
        gameObject.SetActive(false);
    }
}
