/*
 * These tests run the medal leaderboard popup against a local score server. The constructor gives
 * each test its own temporary JSON file through SCORE_SERVER_FILE. Open loads the game as the
 * player id and name held in environment variables, sets the medal total, and logs in through the
 * popup. Calling Open twice therefore posts two players into the same file. Lines flattens each
 * ScoreItem into "position name score" so whole lists can be compared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class LeaderboardTests
{
    public LeaderboardTests()
    {
        Environment.SetEnvironmentVariable("SCORE_SERVER_FILE", Path.Combine(Path.GetTempPath(), "scores_" + Guid.NewGuid().ToString("N") + ".json"));
        // Available is static and shared across tests. The error test switches it off and restores
        // it in its finally block.
        ScoreServer.Available = true;
    }

    static PopupScore Open(string id, string name, double medals)
    {
        Environment.SetEnvironmentVariable("PLAYER_ID", id);
        Environment.SetEnvironmentVariable("PLAYER_NAME", name);
        GameScene.Load();
        FacebookManager.player = null;
        VangManager.GetInstance().TotalHuyChuong = medals;
        PopupScore popup = UnityHost.Find("PopupScore").GetComponent<PopupScore>();
        GameScene.Click("btScore");
        GameScene.Click("PopupScore/loginView");
        UnityHost.Run(1);
        return popup;
    }

    static string[] Lines(PopupScore popup)
    {
        return popup.listScore.GetComponentsInChildren<ScoreItem>().Select(i => i.textPosition.text + " " + i.textName.text + " " + i.textScore.text).ToArray();
    }

    [Fact]
    public void TwoPlayersPostTheirMedalsAndTheSecondSeesBoth()
    {
        Open("a", "Ann", 30);
        PopupScore popup = Open("b", "Bob", 12);
        Assert.True(popup.scoreView.activeSelf);
        Assert.False(popup.loadingView.activeSelf);
        // Ann's 30 medals rank above Bob's 12. The player row shows Bob in position 2, because he
        // is the last one logged in.
        Assert.Equal(new[] { "1 Ann 30", "2 Bob 12" }, Lines(popup));
        Assert.Equal("2", popup.playerScore.textPosition.text);
        Assert.Equal("Bob", popup.playerScore.textName.text);
    }

    [Fact]
    public void ASecondReadReusesTheListItems()
    {
        PopupScore popup = Open("a", "Ann", 5);
        GameScene.Click("PopupScore/btClose");
        // The popup is closed, medals go from 5 to 9, and it is reopened. The row must show the
        // new score while the list still has one child, so the existing item is reused rather than
        // a second one added.
        VangManager.GetInstance().TotalHuyChuong += 4;
        GameScene.Click("btScore");
        UnityHost.Run(1);
        Assert.Equal(new[] { "1 Ann 9" }, Lines(popup));
        Assert.Equal(1, popup.listScore.transform.childCount);
    }

    [Fact]
    public void AServerErrorShowsTheLoginViewAgainAndLogsIt()
    {
        ScoreServer.Available = false;
        StringWriter log = new StringWriter();
        TextWriter output = Console.Out;
        // Console output is captured so the logged 503 can be checked after the real writer is
        // restored.
        Console.SetOut(log);
        try
        {
            PopupScore popup = Open("a", "Ann", 5);
            // When the server fails, the popup drops the loading view and shows the login view
            // again instead of the score view.
            Assert.False(popup.loadingView.activeSelf);
            Assert.True(popup.loginView.activeSelf);
            Assert.False(popup.scoreView.activeSelf);
        }
        finally
        {
            Console.SetOut(output);
            ScoreServer.Available = true;
        }
        Assert.Contains("503 Service Unavailable", log.ToString());
    }
}
