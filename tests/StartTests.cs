/*
 * Tests starting and quitting through the host, and the first state of a new game: one
 * GameManager, zeroed counters, a quarter-full resource bar that fills over time and stops at
 * full, and a black background.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartButtonLoadsTheGameAndQuitButtonStopsTheHost()
    {
        var host = new Host(TextWriter.Null);
        Assert.Null(Play.Player);
        Assert.True(host.Click("StartButton"));
        Assert.NotNull(Play.Player);
        // The start button is gone once the game has loaded.
        Assert.Null(GameObject.Find("StartButton"));

        host = new Host(TextWriter.Null);
        // Run reads commands line by line; the quit click stops the host before the 60-frame line
        // runs, so no frame passes.
        host.Run(new StringReader("click QuitButton\n60\n"));
        Assert.True(host.Stopped);
        Assert.Equal(0, Engine.FrameCount);
    }

    [Fact]
    public void TheGameStartsWithOneManagerItsCountersAFillingBarAndABlackBackground()
    {
        var host = Play.Game();
        host.Frames(1);
        Assert.Single(Engine.SceneObjects(), o => o.GetComponent<GameManager>() != null);
        Assert.Equal("Enemies Killed: 0", Play.Text("EnemyKillCounter"));
        Assert.Equal("Humans Saved: 0", Play.Text("HumanSavedCounter"));
        float start = Play.Fill("ResourceBar");
        Assert.Equal(0.25f, start, 3);
        host.Frames(600);
        // The bar fills on its own over 600 frames.
        Assert.True(Play.Fill("ResourceBar") > start);
        Assert.Equal(Color.black, GameObject.Find("Background").GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void TheResourceBarStopsAtFullWhateverFillsIt()
    {
        var host = Play.Game();
        host.Frames(1);
        Play.FillResource();
        host.Frames(1);
        Assert.Equal(1f, Play.Fill("ResourceBar"));
        // The resource a kill gives must leave a full bar at exactly 1.
        Play.ShootDown(host, 1);
        host.Frames(60);
        Assert.Equal(1f, Play.Fill("ResourceBar"));
    }
}
