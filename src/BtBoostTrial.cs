/*
 * Trial button for a boost that hides itself when the matching pack is owned or the boost is
 * active, checked in Start and on every enable; while shown, its noty marker appears until the
 * free_<type> flag is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtBoostTrial : MonoBehaviour {

    public enum BOOST_TYPE
    {
        STARTER, DOG, TAP_DAMAGE
    }
    public BOOST_TYPE bType;
    public Text noty;
    void Start()
    {
        switch (bType)
        {
            case BOOST_TYPE.STARTER:
                if (GameManager.instance.isStartPack)
                {
                    gameObject.SetActive(false);
                }
                break;
            case BOOST_TYPE.DOG:
                if (GameManager.instance.isDogPack || BoostManager.IsBoost(BoostManager.BoostType.DOG))
                {
                    gameObject.SetActive(false);
                }
                break;
            case BOOST_TYPE.TAP_DAMAGE:
                if (GameManager.instance.isAutoPack || BoostManager.IsBoost(BoostManager.BoostType.AUTO_TAP))
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }
    /// <summary>
    /// Reads a saved duration per type; STARTER gives 0.
    /// </summary>
    int GetBoostTime(BOOST_TYPE pType)
    {
        if(pType == BOOST_TYPE.DOG)
        {
            return Constant.GetIntPref("BoostTimeDog", 0);
        }
        if(pType == BOOST_TYPE.TAP_DAMAGE)
        {
            return Constant.GetIntPref("BoostTimeGun", 0);
        }
        return 0;
    }
    void OnEnable()
    {
        // OnEnable can run before GameManager exists, so the checks are skipped then and Start
        // repeats them.
        if (GameManager.instance != null)
        {
            switch (bType)
            {
                case BOOST_TYPE.STARTER:
                    if (GameManager.instance.isStartPack)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                case BOOST_TYPE.DOG:
                    // Uses BoostManager's in-memory flag here, where Start reads the saved one.
                    if (GameManager.instance.isDogPack || BoostManager._instance._isBoosts[ (int)BoostManager.BoostType.DOG ])
                    {
                        gameObject.SetActive(false);
                    }
                    else {
                        // The key uses the enum name, for example free_DOG.
                        bool isUsing = Constant.GetBoolPref("free_" + bType, false);
                        noty.gameObject.SetActive(!isUsing);
                    }
                    break;
                case BOOST_TYPE.TAP_DAMAGE:
                    if (GameManager.instance.isAutoPack || BoostManager.IsBoost(BoostManager.BoostType.AUTO_TAP))
                    {
                        gameObject.SetActive(false);
                    }else {
                        bool isUsing = Constant.GetBoolPref("free_" + bType, false);
                        noty.gameObject.SetActive(!isUsing);
                    }
                    break;
            }
        }
    }
}
