/*
 * A tappable chicken that crosses from startPos to endPos over crossTime seconds. Tapping it opens
 * BoostManager's chicken reward popup; when it leaves, it asks BoostManager to start the next one
 * after nextTime seconds.
 */
using UnityEngine;

public class RewardMoving : MonoBehaviour
{
    public GameObject model;
    public Vector3 startPos = new Vector3(-6f, 0f, 0f);
    public Vector3 endPos = new Vector3(6f, 0f, 0f);
    public float crossTime = 20f;
    public float nextTime = 120f;

    bool isTapped;
    bool shownOnce;
    float movedTime;

    void Awake()
    {
        model.SetActive(false);
    }

    public void Init()
    {
        movedTime = 0f;
        isTapped = false;
        model.transform.localPosition = startPos;
        model.SetActive(true);
    }

    void Update()
    {
        if (!model.activeSelf)
        {
            return;
        }
        if (isTapped)
        {
            // It waits while its reward popup is open and leaves once the popup closes.
            if (!BoostManager._instance.chickenReward.gameObject.activeSelf)
            {
                OnDone();
            }
            return;
        }
        movedTime += Time.deltaTime;
        // Lerp clamps its factor: with the defaults and crossTime 20, the model is at x = -3 after
        // 5 s and stays at endPos after 20 s.
        model.transform.localPosition = Vector3.Lerp(startPos, endPos, movedTime / crossTime);
        if (movedTime >= crossTime)
        {
            OnDone();
        }
    }

    public void OnClick()
    {
        if (!model.activeSelf || isTapped)
        {
            return;
        }
        isTapped = true;
        SoundManager.PlaySound("popup");
        // The first chicken since start is the "first show": backing out still gives its coins.
        BoostManager._instance.chickenReward.Init(!shownOnce);
        shownOnce = true;
    }

    public void OnDone()
    {
        // Both the end of a crossing and the closing of the popup call this; the guard makes sure
        // the next chicken is scheduled only once.
        if (!model.activeSelf)
        {
            return;
        }
        isTapped = false;
        model.SetActive(false);
        BoostManager._instance.StartChicken(nextTime);
    }
}
