/*
 * Plays levels 8 and 15 through the GameTest helpers and the host, then checks wall pieces, attack
 * points, the factory's path to the flag and guard fire by reading component fields and
 * host.Screen() text. Each test calls Level first and moves time only through host.Wait, so every
 * assertion is tied to simulated seconds after the step before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The wall, the guards and the way to the flag: what physics and navigation carry.
public class FieldTests : GameTest
{
    /// <summary>
    /// Gathers every AttackPoint on a scene object and skips objects without one, so the tests can
    /// read and set the flags of these components directly.
    /// </summary>
    static AttackPoint[] Points() => Engine.SceneObjects.Select(g => g.GetComponent<AttackPoint>()).Where(p => p != null).ToArray();

    [Fact]
    public void AUnitAttacksTheNearestReachablePointUntilThePieceCollapses()
    {
        Level(8);
        var unit = Send(-12, -10);
        host.Wait(4);
        Assert.Equal(GringoUpdate.GringoState.attackingWall, unit.state);
        Assert.True(Vector3.Distance(unit.transform.position, new Vector3(-12, 0, -0.5f)) < 1.2f);
        var piece = unit._attackedWallManager;
        host.Wait(3.5f);
        // After 3.5 more seconds, any life at or below 70 passes if it is a multiple of 10, so the
        // exact number of hits in that time is not fixed.
        Assert.True(piece.currentLife <= 70 && piece.currentLife % 10 == 0);
        Assert.NotEqual(Color.green, piece._sliderFillImage.color);
        host.Wait(10);
        Assert.False(piece.alive);
        Assert.DoesNotContain(piece.gameObject, Get<WallManager>("Manager").GetNearestWallPiece(Vector3.zero));
        // Life may drop past zero after the fall, but it must stay above -10.
        Assert.True(piece.currentLife > -10);
    }

    [Fact]
    public void AUnitKeepsItsTargetWhileItWalks()
    {
        Level(15);
        host.Tap(-10, -15);
        var unit = Units().Single();
        host.Wait(1);
        var target = unit._attackedWallManager;
        host.Wait(5);
        Assert.Equal(GringoUpdate.GringoState.attackingWall, unit.state);
        Assert.Same(target, unit._attackedWallManager);
        Assert.Equal("WallPiece2", target.name);
    }

    [Fact]
    public void APointBehindTheWallIsNeverTaken()
    {
        Level(8);
        // Every point with z below 0 is marked as taken before the unit is sent from z -10, so the
        // unit must stay idle and short of z -5.
        foreach (var p in Points().Where(p => p.transform.position.z < 0)) p.targeted = true;
        var unit = Send(-12, -10);
        host.Wait(3);
        Assert.Equal(GringoUpdate.GringoState.idle, unit.state);
        Assert.True(unit.transform.position.z < -5);
    }

    [Fact]
    public void TheWayToTheFlagOpensWhenAPieceFalls()
    {
        Level(8);
        var factory = Get<FactoryMngr>("GringoFactory");
        host.Wait(4);
        Assert.False(factory.hasPathToFlag);
        Assert.DoesNotContain("Invade", host.Screen());
        Get<WallPieceManager>("WallPiece3").Damage(100);
        host.Wait(3);
        Assert.True(factory.hasPathToFlag);
        Assert.True(Get<AmericanFlagManager>("Flag").GetComponent<Collider>().enabled);
        Assert.Contains("InvasionText: Invade", host.Screen());
    }

    [Fact]
    public void GuardsShootUnitsInRangeOnly()
    {
        Level(8);
        var near = Send(-1, -3);
        var far = Send(-16, -3);
        host.Wait(6);
        Assert.True(near.life < near.maxLife);
        Assert.Equal(far.maxLife, far.life);
        var bar = near.GetComponent<UnitHealthMngr>();
        // The near unit's health slider must show exactly its life.
        Assert.Equal(near.life, bar._healthSlider.value);
        Assert.NotEqual(Color.green, bar._fillImage.color);
    }

    [Fact]
    public void MagnetizingLeavesOnlyNearbyPointsAttackable()
    {
        Level(8);
        var wall = Get<WallManager>("Manager");
        var center = new Vector3(-8, 0, -1.5f);
        wall.MagnetizeAttackPoints(center, 2);
        var points = Points();
        Assert.Contains(points, p => p.attackable);
        // Radius 2 is given but 2.5 is checked, which leaves a margin: points between 2 and 2.5
        // may be either, and points past 2.5 must be unattackable.
        Assert.All(points.Where(p => p.attackable), p => Assert.True(Vector3.Distance(p.transform.position, center) < 2.5f));
        Assert.All(points.Where(p => Vector3.Distance(p.transform.position, center) > 2.5f), p => Assert.False(p.attackable));
        wall.DemagnetizeAttackPoints();
        Assert.All(points, p => Assert.True(p.attackable));
    }
}
