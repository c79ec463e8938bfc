using System.Linq;
using UnityEngine;
using Xunit;

public class HostTests : GameTest
{
    [Fact]
    public void LevelSevenBuildsAndStartsWithoutErrors()
    {
        Level(7);
        Assert.Equal("Terlingua, TX", Get<UnityEngine.UI.Text>("LevelLocation").text);
        host.Wait(3);
        Assert.Equal(0, Debug.errorCount);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("WallPiece").Length);
        Assert.Contains("GringoText: 5", host.Screen());
    }
}
