using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SceneComesUpAndEarnsCoins()
    {
        GameScene.Load();
        Assert.Same(GameManager.instance, Object.FindObjectOfType<GameManager>());
        Assert.Equal(0, GameManager.CurrentMineIndex);
        Assert.Equal(1, GameManager.instance.Day);
        Assert.Equal(RoomController.ROOM_STATE.WORK, GameManager.instance.listMine[0].listRoom[0].State);
        UnityHost.Run(3);
        Assert.True(VangManager.GetInstance().GetVang() > 0);
        Assert.Equal(Constant.ToDoubleString(VangManager.GetInstance().GetVang()), GameScene.Text("Game/textVang"));
        Assert.StartsWith("0:00:", GameScene.Text("Game/textCountDown"));
    }
}
