/*
 * Plays levels 6, 9 and 19 through the GameTest helpers and the host's taps, holds, buttons and
 * waits, then checks unit states, counters, screen text and saved PlayerPrefs. Time is advanced
 * with host.Wait, so each assertion is tied to simulated seconds after the step before it, and the
 * State alias shortens GringoUpdate.GringoState.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using State = GringoUpdate.GringoState;

// A level played through its missing pieces: the factory, the wall's fall, the invasion, the taco
// van, the luchador and the end.
public class LevelTests : GameTest
{
    [Fact]
    public void TappingAndHoldingAFactorySendsUnitsUntilNoneAreLeft()
    {
        Level(9);
        var counter = Get<GringoIndicatorManager>("GringoIndicator");
        host.Tap(-10, -15);
        // One tap takes one unit: the counter reads 4, and a single unit appears within 1.5 of the
        // tap.
        Assert.Equal(4, counter.currentGringos);
        var unit = Units().Single();
        Assert.True(Vector3.Distance(unit.transform.position, new Vector3(-10, 0, -15)) < 1.5f);
        host.Wait(1);
        Assert.Equal(State.movingToWall, unit.state);
        Assert.True(unit.transform.position.z > -13);

        // Holding for 0.6 seconds adds one unit, and a further second adds three more, which
        // brings the total to 5 and empties the counter; a tap after that adds none.
        host.Hold(-10, -15, 0.6f);
        Assert.Equal(2, Units().Length);
        host.Hold(-10, -15, 1);
        Assert.Equal(5, Units().Length);
        Assert.Equal(0, counter.currentGringos);
        host.Tap(-10, -15);
        Assert.Equal(5, Units().Length);
        Assert.True(counter.noAvailableGringos);
    }

    [Fact]
    public void TheLastPieceDownLeavesTheUnitsUnemployed()
    {
        Level(9);
        var units = new[] { Send(-10, -10), Send(10, -10) };
        host.Wait(1);
        BreakTheWall();
        host.Wait(0.1f);
        Assert.True(Get<WallManager>("Manager").fullyDestroyed);
        Assert.Contains("MessageText: The wall is down!", host.Screen());
        Assert.Equal(2, Get<LevelMngr>("Manager").currentLevelScore);
        host.Wait(1);
        Assert.All(units, u => Assert.Equal(State.unemployed, u.state));
    }

    [Fact]
    public void AnInvasionCanBeCalledCancelledAndCarriedToTheFlag()
    {
        Level(9);
        var units = new[] { Send(-14, -10), Send(-16, -10), Send(-18, -10) };
        Get<WallPieceManager>("WallPiece1").Damage(100);
        host.Wait(3);
        // With WallPiece1 down, the first press sets every sent unit invading. The second press,
        // 1.6 seconds later, calls them back, and the third sends them again; 12 seconds on, all 3
        // have reached the flag, shown as 3/6.
        host.Button("InvasionCommand", "OnTouch");
        Assert.All(units, u => Assert.Equal(State.invading, u.state));
        Assert.Contains("InvasionText: Cancel", host.Screen());
        host.Wait(1.6f);
        host.Button("InvasionCommand", "OnTouch");
        host.Wait(0.5f);
        Assert.All(units, u => Assert.Contains(u.state, new[] { State.idle, State.movingToWall, State.attackingWall }));
        host.Button("InvasionCommand", "OnTouch");
        host.Wait(12);
        Assert.Contains("UsaText: 3/6", host.Screen());
        Assert.Equal(3, Get<AmericanFlagManager>("Flag").gringosReachedFlag);
    }

    [Fact]
    public void ATacoVanLuresTheUnitsOnClearGroundOnly()
    {
        Level(9);
        var units = new[] { Send(-4, -10), Send(4, -10) };
        host.Wait(2);
        host.Button("TacoVanIndicator", "PrepareForTacoVanSpan", "false");
        // The tap at z -1.4 is refused with a dialog, and the tap at z -13 puts no taco van text
        // on the screen.
        host.Tap(0, -1.4f);
        Assert.Contains("SpecialUnitDialog: That spot is taken! Pick another.", host.Screen());
        host.Tap(0, -13);
        Assert.DoesNotContain("Taco van", host.Screen());
        var walker = Send(0, -9);
        host.Wait(1.1f);
        var at = walker.transform.position;
        host.Tap(at.x, at.z);
        var manager = Get<MainManager>("Manager");
        Assert.True(manager.magnetActivated);
        host.Wait(3);
        Assert.All(units, u => Assert.Contains(u.state, new[] { State.movingToMagnet, State.magnetized }));
        // A second tap at the same spot turns the magnet off, and within a second both units are
        // back to moving to or attacking the wall.
        host.Tap(at.x, at.z);
        Assert.False(manager.magnetActivated);
        host.Wait(1);
        Assert.All(units, u => Assert.Contains(u.state, new[] { State.movingToWall, State.attackingWall }));
    }

    [Fact]
    public void GuardsShootATacoVanUntilItIsGone()
    {
        Level(9);
        host.Button("TacoVanIndicator", "PrepareForTacoVanSpan", "false");
        host.Tap(0, -2.5f);
        var van = Engine.SceneObjects.Single(g => g.GetComponent<MagnetMngr>() != null).GetComponent<MagnetMngr>();
        host.Wait(3);
        Assert.True(van.life < van.maxLife);
        host.Wait(12);
        // The local still refers to the van, so this passes only because Object's == treats a
        // destroyed object as null, as in Unity.
        Assert.True(van == null);
        Assert.False(Get<MainManager>("Manager").magnetActivated);
    }

    [Fact]
    public void TheTrumpetsSoundForTheInvasionAndStopWithIt()
    {
        Level(6);
        SendThroughTheFirstPiece();
        host.Wait(0.6f);
        Assert.Contains("Trumpet1: [Trumpet blowing]", host.Screen());
        host.Wait(1);
        host.Button("InvasionCommand", "OnTouch");
        Assert.Equal("EndedInvasionAnim", Get<Animator>("Trumpets").state);
    }

    [Fact]
    public void ALuchadorFightsTheNearestGuardItCanReach()
    {
        Level(9);
        var stock = Get<LuchadorMngr>("LuchadorIndicator");
        host.Button("LuchadorIndicator", "PrepareForLuchadorSpan", "false");
        host.Button("LuchadorIndicator", "PrepareForLuchadorSpan", "false");
        // Two presses leave nextSpanIsLuchador false. The third shows the luchador face, and after
        // the next tap the stock reads 2.
        Assert.False(stock.nextSpanIsLuchador);
        host.Button("LuchadorIndicator", "PrepareForLuchadorSpan", "false");
        Assert.Contains("LuchadorFace: [LuchadorFace]", host.Screen());
        host.Tap(10, -15);
        Assert.Equal(2, stock.availableLuchadors);
        var luchador = Units().Single().GetComponent<LuchadorUpdate>();
        Assert.NotNull(luchador);
        host.Wait(2);
        // While the wall is whole, the luchador picks no guard; once WallPiece4 falls, Enemy1 must
        // be hurt within 6 seconds and dead 4 seconds later.
        Assert.Null(luchador._enemyObjective);
        Get<WallPieceManager>("WallPiece4").Damage(100);
        var guard = Get<EnemyManager>("Enemy1");
        host.Wait(6);
        Assert.True(guard.life < guard.maxLife);
        host.Wait(4);
        Assert.True(guard.dead);
    }

    [Fact]
    public void TheLevelEndsWonOrLostWhenNoUnitIsLeft()
    {
        Level(19);
        Send(-10, -10).Kill();
        host.Wait(1.5f);
        string lost = host.Screen();
        Assert.Contains("TopText: Defeat", lost);
        Assert.DoesNotContain("NextText", lost);
        // A loss leaves lvl20_unlock at 0, while the win below sets it to 1 and stores a
        // lvl19_score of 3.
        Assert.Equal(0, PlayerPrefs.GetInt("lvl20_unlock"));

        Level(19);
        SendThroughTheFirstPiece(wholeWall: true);
        host.Wait(10);
        string won = host.Screen();
        Assert.Contains("TopText: Victory!", won);
        Assert.Contains("Star: [Gold star]", won);
        Assert.Equal(3, PlayerPrefs.GetInt("lvl19_score"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl20_unlock"));
    }
}
