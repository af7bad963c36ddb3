/*
 * Shows an update prompt when the remote config's version code is above the built-in VERSION_CODE.
 * The update button opens the game's store page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupUpdate : MonoBehaviour
{
	void Start () {
		
	}

	public void Check()
    {
		// Any equal or lower remote version hides the prompt.
		if(RemoteConfigController.GetInstance()._VersionCode > Constant.VERSION_CODE)
        {
			this.gameObject.SetActive(true);
        }
        else
        {
			this.gameObject.SetActive(false);
		}
    }

    public void OnBack()
	{
		this.gameObject.SetActive(false);
	}

	public void OnUpdate()
	{
		Application.OpenURL("market://details?id=com.idle.miner.inc.tycoon.prison.clicker.lantenia");
	}
}
