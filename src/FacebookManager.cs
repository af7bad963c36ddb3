using System;
using SignIn;
using UnityEngine;

/// <summary>
/// Signs the player in for the leaderboard (PopupScore) and tells it when the player is known.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public const string PREF_LOGGED_IN = "fb_logged_in";

    public static FacebookManager instance;
    public static PlayerInfo player;
    public static event Action onLoggedIn;
    public static event Action onGetPlayerData;

    /// <summary>
    /// True once the player has signed in before (saved), so the leaderboard signs in
    /// by itself; else it shows the login button.
    /// </summary>
    public bool canLogin
    {
        get
        {
            return Constant.GetBoolPref(PREF_LOGGED_IN, false);
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void OnLoginClick()
    {
        SignInService.LogIn(OnSignedIn, OnSignInError);
    }

    void OnSignedIn(string userId, string userName)
    {
        player = new PlayerInfo(userId, userName);
        Constant.SetBoolPref(PREF_LOGGED_IN, true);
        Debug.Log("Signed in as " + userName);
        if (onLoggedIn != null)
        {
            onLoggedIn();
        }
        if (onGetPlayerData != null)
        {
            onGetPlayerData();
        }
    }

    void OnSignInError(string error)
    {
        Debug.Log("Sign-in failed: " + error);
        if (GameManager.instance != null)
        {
            GameManager.instance.ShowMessage("Cannot sign in: " + error);
        }
    }
}
