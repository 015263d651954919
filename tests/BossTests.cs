/*
 * Drives a full boss fight through the host: the Equals key clears the wave and brings the boss,
 * then shots are steered onto each of five armour plates and finally onto the boss itself.
 * NextShot and the test share one set of used shots, so every hit is made by a fresh projectile.
 * Each target is put 8 units right of that shot, in its path, before the frame that lands the hit.
 * The test checks hit counts, the core opening, the bar shrinking while it stays upright, and the
 * score.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    // Fires with Space until a shot leaves that was not seen before.
    static GameObject NextShot(Host host, HashSet<GameObject> seen)
    {
        while (true)
        {
            // HashSet.Add returns false for shots already in the set, so this picks the oldest
            // unused shot and records it in the same call.
            GameObject shot = Play.Shots().FirstOrDefault(seen.Add);
            if (shot != null) return shot;
            host.Frames(1, KeyCode.Space);
        }
    }

    [Fact]
    public void FivePlatesOfThreeHitsExposeTheCoreAndThreeCoreHitsScoreTwoHundredWhileTheBarStaysUpright()
    {
        var host = Play.Game();
        host.Frames(1);
        host.Frames(1, KeyCode.Equals);
        host.Frames(40);
        GameObject boss = GameObject.Find("Boss(Clone)");
        boss.GetComponent<BossController>().attackRange = 0;
        var seen = new HashSet<GameObject>();
        foreach (GameObject plate in Enumerable.Range(1, 5).Select(i => GameObject.Find("Armor" + i)).ToList())
        {
            int hits = 0;
            while (plate.activeInHierarchy)
            {
                GameObject shot = NextShot(host, seen);
                // The boss is moved aside before each plate hit so that only the plate sits in the
                // shot's path.
                boss.transform.position = new Vector3(0, 30, -2);
                plate.transform.position = shot.transform.position + new Vector3(8, 0, 0);
                host.Frames(1, KeyCode.Space);
                hits++;
            }
            // Each plate must take exactly three hits before it goes inactive, whether it drops
            // early or late.
            Assert.Equal(3, hits);
        }
        host.Frames(1);
        Assert.True(boss.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(Color.red, GameObject.Find("Orb").GetComponent<Renderer>().material.color);

        int score = Play.Number("ScoreBoard");
        Transform bar = GameObject.Find("HealthBar").transform;
        for (int hit = 1; hit <= 3; hit++)
        {
            GameObject shot = NextShot(host, seen);
            boss.transform.position = shot.transform.position + new Vector3(8, 0, 0);
            host.Frames(1, KeyCode.Space);
            // Unity's overloaded == reports a destroyed object as null, so this checks the shot
            // was used up by the hit.
            Assert.True(shot == null);
            if (hit == 1)
            {
                host.Frames(60);
                // After the first of three core hits the bar scale is 2/3, while the boss has
                // turned and the HealthBar has not.
                Assert.Equal(2f / 3f, GameObject.Find("Bar").transform.localScale.x, 3);
                Assert.True(boss.transform.rotation != Quaternion.identity);
                Assert.True(bar.rotation == Quaternion.identity);
            }
        }
        host.Frames(1);
        Assert.Equal(score + 200, Play.Number("ScoreBoard"));
        Assert.True(boss == null);
    }
}
