/*
 * Checks level 7 at its start: the location text is set right after Level(7) and is gone from the
 * screen 3 seconds later, when the unit counters show.
 */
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
        string screen = host.Screen();
        Assert.DoesNotContain("Terlingua", screen);
        Assert.Contains("GringoText: 5", screen);
        Assert.Contains("LuchadorText: 1", screen);
        Assert.Contains("TacoVanText: 2", screen);
    }
}
