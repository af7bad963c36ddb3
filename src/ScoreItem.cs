/*
 * One leaderboard row, showing a player's position, name, score and country and keeping their user
 * ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreItem : MonoBehaviour
{
    public Text textPosition;
    public Text textName;
    public Text textScore;
    public Text textCountry;

    public string userID;

    public void Init(string pUserID, string name, string score, int position, string country)
    {
        userID = pUserID;
        // A position of zero or below shows "-" instead of a number.
        textPosition.text = position > 0 ? position.ToString() : "-";
        textName.text = name;
        textScore.text = score;
        textCountry.text = country;
        gameObject.SetActive(true);
    }
}
