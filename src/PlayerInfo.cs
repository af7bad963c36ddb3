using System;
using UnityEngine;

/// <summary>
/// The signed-in player (FacebookManager.player) as the leaderboard names them.
/// </summary>
[Serializable]
public class PlayerInfo
{
    public string userID;
    public string userName;

    public PlayerInfo(string userID, string userName)
    {
        this.userID = userID;
        this.userName = userName;
    }
}
