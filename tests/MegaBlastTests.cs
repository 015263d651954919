/*
 * Tests the timed pickup that starts the mega blast. FirstPickup advances frames until a Pickup
 * clone exists. Target inverts one frame of the blast's colour Lerp to find which Defaults entry
 * the blend is heading for, so the colour cycle can be read from frame-to-frame changes. The first
 * test collects those indices and checks their order, the immortality window, the blast's scale
 * and the kill. The second times the pickup's expiry and the wait for the next one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MegaBlastTests
{
    /// <summary>
    /// Indexed by Target; the cycle must visit them in the order 0, 1, 2, 3, then 0 again.
    /// </summary>
    static readonly Color[] Defaults =
    {
        new Color(0.996609f, 0.8303171f, 0.03878564f), new Color(0.9851867f, 0f, 0.2304339f),
        new Color(0.6002417f, 0.253915f, 0.9986439f), new Color(0.07962438f, 0.6403752f, 0.922878f),
    };

    // The colour a frame's blend heads for: Lerp moves m_colorTransition * deltaTime of the way.
    static int Target(Color before, Color after)
    {
        // If a frame sets after = Lerp(before, target, t) with t = 0.5 * frame time, then target =
        // before + (after - before) / t; for t = 0.01, a change of 0.001 means the target is 0.1
        // away.
        float t = 0.5f * Host.FrameTime;
        var target = new Color(before.r + (after.r - before.r) / t, before.g + (after.g - before.g) / t, before.b + (after.b - before.b) / t);
        // Returns -1 when no default lies within 0.01 of the target, summed over the three
        // channels.
        return System.Array.FindIndex(Defaults, c => Mathf.Abs(c.r - target.r) + Mathf.Abs(c.g - target.g) + Mathf.Abs(c.b - target.b) < 0.01f);
    }

    static GameObject FirstPickup(Host host)
    {
        while (GameObject.Find("Pickup(Clone)") == null) host.Frames(1);
        return GameObject.Find("Pickup(Clone)");
    }

    [Fact]
    public void APickupInTheMinimapViewAfterThirtySecondsStartsAFiveSecondBlastThatCyclesItsColoursAndKills()
    {
        var host = Play.Game();
        GameObject pickup = FirstPickup(host);
        // The first pickup appears between 30 and 30.05 seconds in.
        Assert.InRange(Time.time, 30f, 30.05f);
        Camera minimap = GameObject.Find("Minimap Camera").GetComponent<Camera>();
        Vector3 min = minimap.ViewportToWorldPoint(new Vector3(0, 0, 0)), max = minimap.ViewportToWorldPoint(new Vector3(1, 1, 0));
        Assert.InRange(pickup.transform.position.x, min.x, max.x);
        Assert.InRange(pickup.transform.position.y, min.y, max.y);

        GameObject player = Play.Player;
        var blast = GameObject.Find("MegaBlast").GetComponent<SpriteRenderer>();
        player.transform.position = pickup.transform.position;
        host.Frames(1);
        Assert.False(pickup.GetComponent<SpriteRenderer>().enabled);
        Assert.True(blast.enabled);

        var colours = new List<int>();
        GameObject enemy = Play.Enemies()[0];
        for (int frame = 1; frame < 300; frame++)
        {
            Color before = blast.color;
            // At frame 30 an enemy is brought near the player, 20 right and 10 up, where the blast
            // must kill it.
            if (frame == 30) enemy.transform.position = player.transform.position + new Vector3(20, 10, 0);
            host.Frames(1);
            int target = Target(before, blast.color);
            // Only changes of target are kept, so a colour held for many frames counts once; -1
            // results are skipped.
            if (target >= 0 && (colours.Count == 0 || colours.Last() != target)) colours.Add(target);
            Assert.True(player.GetComponent<PlayerDataModel>().IsImmortal);
            if (frame == 60) Assert.Equal(new Vector3(1.5f, 2.5f, 1), blast.transform.localScale);
        }
        Assert.False(Play.Alive(enemy));
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, colours.Take(5));
        host.Frames(60);
        Assert.False(blast.enabled);
        // By 360 frames after the touch the blast has ended, and immortality with it.
        Assert.False(player.GetComponent<PlayerDataModel>().IsImmortal);
    }

    [Fact]
    public void AnUntouchedPickupExpiresAfterTenSecondsAndTheNextComesThreeToFiveMinutesLater()
    {
        var host = Play.Game();
        GameObject pickup = FirstPickup(host);
        float first = Time.time;
        // The player is parked far from the pickup so it is never touched.
        Play.Player.transform.position = new Vector3(-80, 30, 0);
        while (pickup != null) host.Frames(1);
        // It expires about ten seconds after it appeared.
        Assert.InRange(Time.time - first, 9.9f, 10.1f);
        while (GameObject.Find("Pickup(Clone)") == null) host.Frames(1);
        Assert.InRange(Time.time - first, 180f, 300f);
    }
}
