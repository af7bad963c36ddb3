/*
 * Shows a leaderboard tied to a Facebook login. When login is possible it shows the loading view,
 * posts the player's score, and only after a successful post fetches the list and current rank.
 * Otherwise it shows the login view. While the object is enabled it listens to FacebookManager,
 * and player data arriving starts the post again. ReadData fills pooled ScoreItem rows in list
 * order and despawns rows left over from a longer list. Any network or HTTP error hides the
 * loading view and shows the login view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class PopupScore : MonoBehaviour
{
    public GameObject scoreView;
    public GameObject loadingView;
    public GameObject loginView;

    public GameObject listScore;

    public ScoreItem playerScore;

    /// <summary>
    /// Pooled rows kept between openings. Row i shows the i-th entry of the server's "list_player".
    /// </summary>
    List<ScoreItem> listScoreItem;

    public void Active()
    {
        if (listScoreItem == null)
        {
            listScoreItem = new List<ScoreItem>();
        }
        gameObject.SetActive(true);
        if (FacebookManager.instance.canLogin)
        {
            loadingView.SetActive(true);
            loginView.SetActive(false);
            // PostScore exits at once while FacebookManager.player is null. In that case the post
            // is sent again from OnGetPlayerData once player data arrives.
            StartCoroutine(PostScore());
            OnClickLogin();
        }
        else
        {
            loginView.SetActive(true);
            loadingView.SetActive(false);
            scoreView.SetActive(false);
        }
        GameManager.instance.SetPopup(gameObject);
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        GameManager.instance.RemovePopup(gameObject);
    }

    public void OnClickLogin()
    {
        loginView.SetActive(false);
        loadingView.SetActive(true);
        FacebookManager.instance.OnLoginClick();
    }

    public void OnGetPlayerData()
    {
        print("On Get Player Data");
        StartCoroutine(PostScore());
    }

    void OnLoggedIn()
    {
        print("On Logged In");
    }

    IEnumerator PostScore()
    {
        // Without player data nothing is sent, and the loading view stays up.
        if(FacebookManager.player == null)
        {
            yield break;
        }

        string url = "https://scores.example/service/prison_post.php";
        WWWForm form = new WWWForm();
        form.AddField("userID", FacebookManager.player.userID);
        form.AddField("name", FacebookManager.player.userName);
        form.AddField("authen_type", "fb");
        // The score sent is VangManager's AllHuyChuong total, converted to a string.
        form.AddField("score", VangManager.GetInstance().AllHuyChuong.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                // The login view comes back, so the player can try again.
                loadingView.SetActive(false);
                loginView.SetActive(true);
            }
            else
            {
                Debug.Log("Form upload complete!");
                Debug.Log(www.downloadHandler.text);
                // The list is fetched only after the score post succeeds, so it can include the
                // new score.
                StartCoroutine(GetScore());
            }
        }
    }

    IEnumerator GetScore()
    {
        string url = "https://scores.example/service/prison_get.php";
        WWWForm form = new WWWForm();
        form.AddField("userID", FacebookManager.player.userID);

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                // The login view comes back, so the player can try again.
                loadingView.SetActive(false);
                loginView.SetActive(true);
            }
            else
            {
                ReadData(www.downloadHandler.text);
                loadingView.SetActive(false);
                scoreView.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Expects a "list_player" array whose entries have userID, name, score, position and country,
    /// plus a "current_player" object. Existing rows are re-initialized in place, and rows are
    /// spawned under listScore only when the list has grown.
    /// </summary>
    void ReadData(string data)
    {
        SimpleJSON.JSONNode root = SimpleJSON.JSON.Parse(data);

        var players = root["list_player"];

        for (int i = 0; i < players.Count; i++)
        {
            if (listScoreItem.Count > i)
            {
                listScoreItem[i].Init(players[i]["userID"].Value, players[i]["name"].Value, Constant.ToDoubleString(players[i]["score"].AsDouble)
                    , players[i]["position"].AsInt, players[i]["country"].Value);
            }
            else
            {
                ScoreItem item = MyPool.SpawnObj("UI", "ScoreItem", listScore.transform).GetComponent<ScoreItem>();
                item.transform.localPosition = Vector3.zero;
                listScoreItem.Add(item);
                item.Init(players[i]["userID"].Value, players[i]["name"].Value, Constant.ToDoubleString(players[i]["score"].AsDouble)
                    , players[i]["position"].AsInt, players[i]["country"].Value);
            }
        }

        // Rows left over from a longer list are put back.
        while (listScoreItem.Count > players.Count)
        {
            // For example, with 8 rows and 5 players, index 5 is despawned and removed three
            // times, leaving 5.
            MyPool.DespawnObj("UI", listScoreItem[players.Count].transform);
            listScoreItem.RemoveAt(players.Count);
        }

        var cur = root["current_player"];

        // The player's own row uses the local Facebook id and name, with score, position and
        // country taken from the server.
        playerScore.Init(FacebookManager.player.userID, FacebookManager.player.userName, Constant.ToDoubleString(cur["score"].AsDouble)
            , cur["position"].AsInt, cur["country"].Value);
    }

    private void OnEnable()
    {
        // The subscriptions last only while the object is enabled. OnDisable and OnDestroy remove
        // them.
        FacebookManager.onLoggedIn += OnLoggedIn;
        FacebookManager.onGetPlayerData += OnGetPlayerData;
    }

    private void OnDisable()
    {
        FacebookManager.onLoggedIn -= OnLoggedIn;
        FacebookManager.onGetPlayerData -= OnGetPlayerData;
    }

    private void OnDestroy()
    {
        FacebookManager.onLoggedIn -= OnLoggedIn;
        FacebookManager.onGetPlayerData -= OnGetPlayerData;
    }
}
