/*
 * Tests player movement, firing, death and respawn through held keys. Each test starts a fresh
 * game, holds keys for a counted number of frames and reads transforms, velocities, renderer state
 * and the PlayerDataModel immortality flag. Shots are told apart by name and tracked across frames
 * in a list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void ArrowKeysMoveThePlayerAtMostAtItsSpeedAndTheCamerasFollow()
    {
        var host = Play.Game();
        Transform player = Play.Player.transform;
        var body = Play.Player.GetComponent<Rigidbody2D>();
        host.Frames(30, KeyCode.RightArrow);
        Assert.True(player.position.x > 10);
        // After 30 frames of RightArrow the speed is positive and at most 30.
        Assert.InRange(body.velocity.x, 0.1f, 30f);
        // Both cameras follow the player's x to three decimals.
        Assert.Equal(player.position.x, GameObject.Find("Main Camera").transform.position.x, 3);
        Assert.Equal(player.position.x, GameObject.Find("Minimap Camera").transform.position.x, 3);
        // After release, two frames let it stop; x must then hold for ten more.
        host.Frames(2);
        float x = player.position.x;
        host.Frames(10);
        Assert.Equal(x, player.position.x);
        host.Frames(1, KeyCode.LeftArrow);
        // Turning left flips the sprite through a negative x scale.
        Assert.True(player.localScale.x < 0);
    }

    [Fact]
    public void SpaceFiresAtTheFireRateInTheFacingDirectionAndShotsLeaveAtTheScreenEdge()
    {
        var host = Play.Game();
        host.Frames(60);
        var shots = new List<GameObject>();
        for (int i = 0; i < 60; i++)
        {
            host.Frames(1, KeyCode.Space);
            // Only shots not yet in the list are added, so each counts once however long it flies.
            shots.AddRange(Play.Shots().Where(o => !shots.Contains(o)));
        }
        Assert.Equal(2, shots.Count);
        // Sixty frames of held Space yield exactly two shots, each moving right at 700 with a
        // 0.6-second trail.
        Assert.Equal(new Vector2(700, 0), shots[0].GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0.6f, shots[0].GetComponent<TrailRenderer>().time);
        host.Frames(20);
        // Within 20 more frames both are gone, which the test takes as leaving at the screen edge.
        Assert.True(shots.All(s => s == null));

        // LeftArrow turns the player before firing and is held throughout, so the next shot goes
        // left.
        host.Frames(1, KeyCode.LeftArrow);
        GameObject left = null;
        while (left == null)
        {
            host.Frames(1, KeyCode.LeftArrow, KeyCode.Space);
            left = GameObject.Find("Projectile(Clone)");
        }
        host.Frames(1, KeyCode.LeftArrow);
        Assert.Equal(new Vector2(-700, 0), left.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void AnEnemyShotHidesThePlayerStopsTimeThenItRespawnsImmortalForThreeSeconds()
    {
        var host = Play.Game();
        host.Frames(120);
        GameObject player = Play.Player;
        player.transform.position = new Vector3(30, 0, 0);
        GameObject enemy = Play.Enemies()[0];
        Play.EnemyShot(host, enemy);
        while (player.GetComponent<SpriteRenderer>().enabled) host.Frames(1);
        // The enemy is moved away so it cannot touch the player after respawn.
        enemy.transform.position = new Vector3(-60, 40, 0);
        Assert.Equal(0f, Time.timeScale);
        // Time is stopped; after 119 frames the player is still hidden, and at the 120th it
        // reappears at PlayerSpawnPoint.
        host.Frames(119);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        host.Frames(1);
        Assert.Equal(GameObject.Find("PlayerSpawnPoint").transform.position, player.transform.position);
        // Half alpha marks immortality, which lasts past 170 frames and ends by 190, when alpha
        // returns to 1.
        Assert.Equal(0.5f, player.GetComponent<SpriteRenderer>().color.a);
        Assert.True(player.GetComponent<PlayerDataModel>().IsImmortal);
        host.Frames(170);
        Assert.True(player.GetComponent<PlayerDataModel>().IsImmortal);
        host.Frames(20);
        Assert.False(player.GetComponent<PlayerDataModel>().IsImmortal);
        Assert.Equal(1f, player.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void AnEnemyKillsThePlayerOnContactUnlessItIsImmortalAndARamBrushesOffEnemyShots()
    {
        var host = Play.Game();
        host.Frames(1);
        GameObject player = Play.Player;
        var sprite = player.GetComponent<SpriteRenderer>();
        GameObject[] enemies = Play.Enemies();
        enemies[0].transform.position = player.transform.position;
        host.Frames(1);
        // Contact kills the enemy as well as the player.
        Assert.False(Play.Alive(enemies[0]));
        Assert.False(sprite.enabled);
        // 121 frames cover the 120-frame respawn, after which the player is immortal.
        host.Frames(121);
        Assert.True(sprite.enabled && player.GetComponent<PlayerDataModel>().IsImmortal);
        enemies[1].transform.position = player.transform.position;
        host.Frames(1);
        // While immortal, contact kills the enemy and the player stays shown.
        Assert.False(Play.Alive(enemies[1]));
        Assert.True(sprite.enabled);

        // Two hundred frames let immortality end before the ram.
        host.Frames(200);
        Play.CountSaved(host, 3);
        Play.FillResource();
        GameObject shot = Play.EnemyShot(host, enemies[2]);
        enemies[2].transform.position = new Vector3(-80, 40, 0);
        host.Frames(1, KeyCode.Alpha2);
        // The shot is put on the player during the ram; it is removed and the player survives.
        shot.transform.position = player.transform.position;
        host.Frames(1);
        Assert.True(shot == null);
        Assert.True(sprite.enabled);
    }
}
