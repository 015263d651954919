/*
 * Checks enemy waves, kills and return fire. Wanderers counts Enemy-tagged objects that carry
 * EnemyControl, which leaves the boss out, so wave sizes are read without it. The tests check that
 * enemies wander within bounds, that five waves of ten bring the boss and that Equals clears the
 * field. They also check the score, counters and resource a kill gives, and the life of enemy
 * shots and their removal by the force field.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static int Wanderers() => Play.Enemies().Count(e => e.GetComponent<EnemyControl>() != null);

    [Fact]
    public void TenEnemiesWanderInsideTheBoundsAndEveryTenKillsBringTheNextWaveThenTheBoss()
    {
        var host = Play.Game();
        host.Frames(1);
        Assert.Equal(10, Wanderers());
        host.Frames(600);
        // After 600 frames every enemy lies within 85 units of the origin horizontally and 42
        // vertically.
        Assert.All(Play.Enemies(), e => Assert.True(Mathf.Abs(e.transform.position.x) <= 85 && Mathf.Abs(e.transform.position.y) <= 42));
        for (int wave = 1; wave <= 5; wave++)
        {
            Assert.Null(GameObject.Find("Boss(Clone)"));
            Play.ShootDown(host, 10);
            // Forty frames after a wave's last kill, the next ten must be in place.
            host.Frames(40);
            Assert.Equal(10, Wanderers());
        }
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
    }

    [Fact]
    public void EqualsKillsEveryEnemyAndBringsTheBoss()
    {
        var host = Play.Game();
        host.Frames(10);
        host.Frames(1, KeyCode.Equals);
        host.Frames(40);
        Assert.Equal(new[] { "Boss(Clone)" }, Play.Enemies().Select(e => e.name));
    }

    [Fact]
    public void AShotKillsAnEnemyForFivePointsAKillAndResourceThenItTurnsMagentaAndGoes()
    {
        var host = Play.Game();
        host.Frames(60);
        float fill = Play.Fill("ResourceBar");
        GameObject enemy = Play.Enemies()[0];
        // Placed 20 units right of the player, which faces right at the start, so held Space shots
        // reach it.
        enemy.transform.position = new Vector3(20, 0, 0);
        while (Play.Alive(enemy)) host.Frames(1, KeyCode.Space);
        host.Frames(1);
        Assert.Equal("Score: 5", Play.Text("ScoreBoard"));
        Assert.Equal("Enemies Killed: 1", Play.Text("EnemyKillCounter"));
        // A kill adds 5 score and between 0.02 and 0.021 of bar fill.
        Assert.InRange(Play.Fill("ResourceBar") - fill, 0.02f, 0.021f);
        Assert.Equal(Color.magenta, enemy.GetComponent<SpriteRenderer>().color);
        host.Frames(25);
        // The dead enemy stays for more than 26 frames and is gone by 31.
        Assert.False(enemy == null);
        host.Frames(5);
        Assert.True(enemy == null);
    }

    [Fact]
    public void AnEnemyInRangeFiresAtThePlayerAndItsShotGoesAfterThreeSeconds()
    {
        var host = Play.Game();
        host.Frames(120);
        GameObject shot = Play.EnemyShot(host, Play.Enemies()[0]);
        Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
        // Fired from 12 above, the shot flies mainly downward, faster than 45 units per second.
        Assert.True(velocity.y < -45 && Mathf.Abs(velocity.x) < 10);
        Play.Player.transform.position = new Vector3(40, 0, 0);
        // The player is moved away so the shot cannot hit it; the shot survives 170 frames and is
        // gone after 185.
        host.Frames(170);
        Assert.False(shot == null);
        host.Frames(15);
        Assert.True(shot == null);
    }

    [Fact]
    public void TheForceFieldRemovesEnemyShotsAtOnce()
    {
        var host = Play.Game();
        // Seven saves unlock skill three, and the full bar pays for it.
        Play.CountSaved(host, 7);
        Play.FillResource();
        host.Frames(1, KeyCode.Alpha3);
        GameObject shot = Play.EnemyShot(host, Play.Enemies()[0]);
        host.Frames(10);
        Assert.True(shot == null);
        Assert.True(Play.Player.GetComponent<SpriteRenderer>().enabled);
    }
}
