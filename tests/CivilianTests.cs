/*
 * Tests civilian abduction and rescue. Abduction puts an enemy one unit above the first Humanoid
 * and waits until the civilian is parented to it. ShootCarrier then holds the player level with
 * the carrier, firing until it dies. How long the carry lasts decides the outcome, and the tests
 * check each outcome: loss at the top, death on a high fall, a catch and carry down by the player,
 * a low landing saved at once. They also check game over on the last human and skill points earned
 * from score.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CivilianTests
{
    // Puts an enemy on the first civilian until it carries it off.
    static (GameObject enemy, GameObject civilian) Abduction(Host host)
    {
        host.Frames(1);
        GameObject civilian = GameObject.FindGameObjectsWithTag("Humanoid")[0];
        GameObject enemy = Play.Enemies()[0];
        enemy.transform.position = civilian.transform.position + new Vector3(0, 1, 0);
        host.Frames(2);
        // Being parented to the enemy's transform is how a carry shows; two frames from one unit
        // above must be enough.
        Assert.Equal(enemy.transform, civilian.transform.parent);
        return (enemy, civilian);
    }

    // Holds the player level with the carrier, 20 to its left, firing until it dies.
    static void ShootCarrier(Host host, GameObject enemy)
    {
        while (Play.Alive(enemy))
        {
            Play.Player.transform.position = enemy.transform.position - new Vector3(20, 0, 0);
            host.Frames(1, KeyCode.Space);
        }
    }

    [Fact]
    public void CiviliansRoamAndOneCarriedToTheTopIsLost()
    {
        var host = Play.Game();
        GameObject civilian = GameObject.FindGameObjectsWithTag("Humanoid")[0];
        float x = civilian.transform.position.x;
        host.Frames(300);
        // Any change of x after 300 frames shows the civilian roams on its own.
        Assert.NotEqual(x, civilian.transform.position.x);

        var (enemy, carried) = Abduction(host);
        float y = carried.transform.position.y;
        host.Frames(60);
        // Within 60 frames of the pickup the civilian rises more than 20 units.
        Assert.True(carried.transform.position.y > y + 20);
        Assert.Equal("Humans Remaining: 10", Play.Text("HumansRemaining"));
        host.Frames(120);
        // The remaining count drops only once the carrier reaches the top, between 60 and 180
        // frames after the pickup, and the civilian is destroyed 40 frames later.
        Assert.Equal("Humans Remaining: 9", Play.Text("HumansRemaining"));
        host.Frames(40);
        Assert.True(carried == null);
    }

    [Fact]
    public void ACivilianDroppedFromHighDiesOnLandingUnlessThePlayerCatchesItAndFliesItDown()
    {
        var host = Play.Game();
        var (enemy, civilian) = Abduction(host);
        // Ninety frames of carrying lift the civilian high enough that a fall kills it.
        host.Frames(90);
        ShootCarrier(host, enemy);
        host.Frames(120);
        Assert.Equal("Humans Remaining: 9", Play.Text("HumansRemaining"));
        // The count fell from 10 to 9 and the fallen civilian turned red.
        Assert.Equal(Color.red, civilian.GetComponent<SpriteRenderer>().color);

        // A fresh host restarts the game, so this scenario begins again from ten humans and zero
        // score.
        host = Play.Game();
        (enemy, civilian) = Abduction(host);
        host.Frames(90);
        ShootCarrier(host, enemy);
        host.Frames(35);
        // The fill is read 35 frames into the fall so that only the save's gain is measured below.
        float fill = Play.Fill("ResourceBar");
        Play.Player.transform.position = civilian.transform.position;
        host.Frames(1);
        Assert.Equal(Play.Player.transform, civilian.transform.parent);
        // DownArrow is held for up to 200 frames, stopping as soon as the saved counter changes,
        // so the player flies the civilian to the ground.
        for (int i = 0; i < 200 && Play.Text("HumanSavedCounter") == "Humans Saved: 0"; i++) host.Frames(1, KeyCode.DownArrow);
        Assert.Equal("Humans Saved: 1", Play.Text("HumanSavedCounter"));
        Assert.Equal("Score: 20", Play.Text("ScoreBoard"));
        // A save adds 20 score and 0.3 of the resource bar.
        Assert.InRange(Play.Fill("ResourceBar") - fill, 0.3f, 0.301f);
        host.Frames(120);
        Assert.Equal("Humans Remaining: 10", Play.Text("HumansRemaining"));
    }

    [Fact]
    public void ACivilianDroppedFromLowIsSavedAtOnceAndRoamsFromWhereItLanded()
    {
        var host = Play.Game();
        var (enemy, civilian) = Abduction(host);
        // The carrier is shot down right after the pickup, while the civilian is still low.
        enemy.transform.position += new Vector3(40, 0, 0);
        ShootCarrier(host, enemy);
        host.Frames(35);
        Assert.Equal("Humans Saved: 1", Play.Text("HumanSavedCounter"));
        Assert.Equal("Score: 20", Play.Text("ScoreBoard"));
        float x = civilian.transform.position.x;
        host.Frames(120);
        Assert.Equal("Humans Remaining: 10", Play.Text("HumansRemaining"));
        // After landing it roams, staying within 15 units of the landing point for 120 frames.
        Assert.InRange(civilian.transform.position.x, x - 15, x + 15);
    }

    [Fact]
    public void TheLastHumanLostEndsTheGame()
    {
        var output = new StringWriter();
        var host = Play.Game(output);
        // With humansRemaining at 1, the first human lost is the last.
        GameObject.Find("Canvas").GetComponent<SkillController>().humansRemaining = 1;
        GameObject player = Play.Player;
        Abduction(host);
        host.Frames(200);
        Assert.Contains("Game Over!", output.ToString());
        Assert.False(player.activeInHierarchy);
        // Game over writes the message, hides the player and sets timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        host.Frames(5);
        // Five more frames with time stopped must not throw.
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void AScoreOfFiftyGivesASkillPointAndTheNextComesAtTwoHundred()
    {
        var host = Play.Game();
        // Nine kills at 5 points make 45, below 50; the tenth makes 50 and the first point.
        Play.ShootDown(host, 9);
        Assert.Equal("SkillPoints: 0", Play.Text("SkillPoints"));
        Play.ShootDown(host, 1);
        Assert.Equal("Score: 50", Play.Text("ScoreBoard"));
        Assert.Equal("SkillPoints: 1", Play.Text("SkillPoints"));
        // Twenty-nine more kills make 195 and the next makes 200, giving the second point.
        Play.ShootDown(host, 29);
        Assert.Equal("SkillPoints: 1", Play.Text("SkillPoints"));
        Play.ShootDown(host, 1);
        Assert.Equal("SkillPoints: 2", Play.Text("SkillPoints"));
    }
}
