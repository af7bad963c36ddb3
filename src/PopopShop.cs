/*
 * Hides the object it is attached to when Deactive is called.
 */
using UnityEngine;

public class PopopShop : MonoBehaviour
{

    public void Deactive()
    {
        gameObject.SetActive(false);
    }
}
