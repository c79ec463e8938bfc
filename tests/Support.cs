using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host afresh on its own save file, as a player launching the game would.
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
    protected Play.Host host;

    protected GameTest() { Restart(); }

    protected void Restart()
    {
        PlayerPrefs.Save();
        UnityEngine.Random.InitState(7);
        host = new Play.Host(prefs);
    }

    protected void Level(int n)
    {
        Lvl.LevelInfos.SetCurrentLevel(n);
        Engine.LoadScene("LvlScene_" + n);
        host.Wait(0.1f);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static GringoUpdate[] Units() => Engine.SceneObjects.Select(g => g.GetComponent<GringoUpdate>()).Where(g => g != null).ToArray();

    protected static void BreakTheWall()
    {
        foreach (var piece in GameObject.FindGameObjectsWithTag("WallPiece")) piece.GetComponent<WallPieceManager>().Damage(100);
    }

    // One unit, the first wall piece (or the whole wall) down, and the invasion called once the way opens.
    protected void SendThroughTheFirstPiece(bool wholeWall = false)
    {
        Send(-16, -3);
        if (wholeWall) BreakTheWall();
        else Get<WallPieceManager>("WallPiece1").Damage(100);
        host.Wait(3);
        host.Button("InvasionCommand", "OnTouch");
    }

    protected static string Logged(Action a)
    {
        var log = new StringWriter();
        var was = Console.Out;
        Console.SetOut(log);
        try { a(); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    // A unit sent the way a factory tap sends it.
    protected static GringoUpdate Send(float x, float z)
    {
        Assert.True(Get<MainManager>("Manager").SpanNewGringo(new Vector3(x, 0, z), false));
        return Units().Last();
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Equal(0, Engine.errors);
    }
}
