/*
 * Tests the five skills: how they unlock and cool down, their buttons, and their ranks. Player and
 * Skills fetch PlayerDataModel and the Canvas SkillController afresh on each use. CountSaved
 * raises saved humans with the debug key to unlock skills, and FillResource pays for them. Volley
 * counts the shots of the first volley fired after earlier shots have gone. RankUp holds LeftShift
 * for a frame, adds the number key, then releases both.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests
{
    static PlayerDataModel Player => Play.Player.GetComponent<PlayerDataModel>();
    static SkillController Skills => GameObject.Find("Canvas").GetComponent<SkillController>();

    // Holds Space until the next volley leaves.
    static int Volley(Host host)
    {
        while (Play.Shots().Length > 0) host.Frames(1);
        while (Play.Shots().Length == 0) host.Frames(1, KeyCode.Space);
        // The first loop waits out shots still in flight, so the count covers one volley only.
        return Play.Shots().Length;
    }

    [Fact]
    public void KeyOneStartsTheTriShotForItsCostThenCoolsDownAndTooLittleResourceDoesNothing()
    {
        var host = Play.Game();
        host.Frames(60);
        float fill = Play.Fill("ResourceBar");
        host.Frames(1, KeyCode.Alpha1);
        // Skill one costs 0.2 of the bar, and its button fill drops near zero as the cooldown
        // starts.
        Assert.InRange(fill - Play.Fill("ResourceBar"), 0.199f, 0.2f);
        Assert.InRange(Play.Fill("Skill1Button"), 0f, 0.01f);
        // Tri-shot fires three shots a volley.
        Assert.Equal(3, Volley(host));
        host.Frames(300);
        // The button fill is back at 1 within 300 frames.
        Assert.Equal(1f, Play.Fill("Skill1Button"));

        fill = Play.Fill("ResourceBar");
        // The bar has not regained 0.2, so a press must change neither the button nor the bar.
        Assert.True(fill < 0.2f);
        host.Frames(1, KeyCode.Alpha1);
        Assert.Equal(1f, Play.Fill("Skill1Button"));
        Assert.True(Play.Fill("ResourceBar") >= fill);
    }

    [Fact]
    public void ButtonsTwoToFiveAppearAtThreeSevenTwelveAndTwentySaved()
    {
        var host = Play.Game();
        int saved = 0;
        foreach (var (count, button) in new[] { (3, "Skill2Button"), (7, "Skill3Button"), (12, "Skill4Button"), (20, "Skill5Button") })
        {
            // Saves are counted to one below each threshold, where the button is still missing,
            // and then one more makes it appear.
            Play.CountSaved(host, count - 1 - saved);
            Assert.Null(GameObject.Find(button));
            Play.CountSaved(host, 1);
            Assert.NotNull(GameObject.Find(button));
            saved = count;
        }
    }

    [Fact]
    public void KeyTwoRamsThroughAnEnemyWithoutHarm()
    {
        var host = Play.Game();
        Play.CountSaved(host, 3);
        Play.FillResource();
        GameObject enemy = Play.Enemies()[0];
        // The enemy sits 16 units ahead; the ram must carry the player past it, killing the enemy
        // and leaving the player shown.
        enemy.transform.position = new Vector3(16, 0, 0);
        host.Frames(1, KeyCode.Alpha2);
        host.Frames(30);
        Assert.False(Play.Alive(enemy));
        Assert.True(Play.Player.transform.position.x > 16);
        Assert.True(Play.Player.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void KeyThreeShieldsThePlayerForSixSecondsAndTheShieldKillsEnemies()
    {
        var host = Play.Game();
        Play.CountSaved(host, 7);
        Play.FillResource();
        host.Frames(1, KeyCode.Alpha3);
        var field = GameObject.Find("ForceField").GetComponent<SpriteRenderer>();
        Assert.True(field.enabled && Player.IsImmortal);
        GameObject enemy = Play.Enemies()[0];
        enemy.transform.position = Play.Player.transform.position + new Vector3(4, 0, 0);
        host.Frames(1);
        Assert.False(Play.Alive(enemy));
        Assert.True(Play.Player.GetComponent<SpriteRenderer>().enabled);
        host.Frames(340);
        // The shield still holds after 341 frames; by 361 it and immortality are gone.
        Assert.True(field.enabled && Player.IsImmortal);
        host.Frames(20);
        Assert.False(field.enabled || Player.IsImmortal);
    }

    [Fact]
    public void KeyFourDropsAHomingMissileAboveThePlayerThatFliesToAnEnemy()
    {
        var host = Play.Game();
        Play.CountSaved(host, 12);
        Play.FillResource();
        Play.Player.transform.position = new Vector3(30, -10, 0);
        host.Frames(1, KeyCode.Alpha4);
        GameObject[] missiles = Engine.SceneObjects().Where(o => o.name == "HomingMissile(Clone)").ToArray();
        Assert.Single(missiles);
        // The missile appears 5 units above the player.
        Assert.Equal(new Vector3(30, -5, 0), missiles[0].transform.position);
        GameObject enemy = Play.Enemies()[0];
        enemy.transform.position = new Vector3(50, 5, 0);
        host.Frames(60);
        // An enemy 20 right and 15 up is reached within 60 frames.
        Assert.False(Play.Alive(enemy));
    }

    [Fact]
    public void KeyFiveBringsBothPartnersFiringWithThePlayerForSixSeconds()
    {
        var host = Play.Game();
        Play.CountSaved(host, 20);
        Play.FillResource();
        host.Frames(1, KeyCode.Alpha5);
        host.Frames(1);
        GameObject[] partners = Play.Player.GetComponent<Partners>().partner;
        // Both partners, read from Partners.partner, show once the skill starts.
        Assert.All(partners, p => Assert.True(p.GetComponent<SpriteRenderer>().enabled));
        // The player and both partners fire together, three shots; after 360 frames the partners
        // are hidden and a volley is one shot again.
        Assert.Equal(3, Volley(host));
        host.Frames(360);
        Assert.All(partners, p => Assert.False(p.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(1, Volley(host));
    }

    [Fact]
    public void AButtonCannotBeClickedWhileShiftIsHeldOrWhileItCoolsDown()
    {
        var host = Play.Game();
        Play.FillResource();
        host.Frames(1, KeyCode.LeftShift);
        // Holding LeftShift makes Skill1Button not interactable.
        Assert.False(Skills.Skill1Button.interactable);
        host.Frames(1);
        Assert.True(host.Click("Skill1Button"));
        // Once Shift is released the first click works, and the second fails because the cooldown
        // has started.
        Assert.False(host.Click("Skill1Button"));
    }

    static void RankUp(Host host, KeyCode key)
    {
        host.Frames(1, KeyCode.LeftShift);
        host.Frames(1, KeyCode.LeftShift, key);
        host.Frames(1);
    }

    [Fact]
    public void ShiftAndANumberSpendASkillPointOnARankOfThatSkillUpToFour()
    {
        var host = Play.Game();
        host.Frames(1);
        RankUp(host, KeyCode.Alpha1);
        // With no skill points the rank stays at 0.
        Assert.Equal(0, Skills.Skill1CurrentRank);

        Player.Skillpoints = 6;
        RankUp(host, KeyCode.Alpha1);
        Assert.Equal(1, Skills.Skill1CurrentRank);
        Assert.NotNull(GameObject.Find("Skill1Rank1"));
        Assert.Equal("SkillPoints: 5", Play.Text("SkillPoints"));
        // Rank one of skill one sets cooldown 3 and cost 17.5 and leaves tri-shot off.
        Assert.Equal(3f, Skills.GetSkill1CoolDown());
        Assert.Equal(17.5f, Skills.skill1ResourceCost);
        Assert.False(Player.GetTriShot());
        for (int i = 0; i < 4; i++) RankUp(host, KeyCode.Alpha1);
        // Four more tries stop at rank 4, so only three more points are spent, leaving 2 of 5.
        Assert.Equal(4, Skills.Skill1CurrentRank);
        Assert.Equal("SkillPoints: 2", Play.Text("SkillPoints"));
        Play.FillResource();
        host.Frames(1, KeyCode.Alpha1);
        host.Frames(62);
        // At rank 4 the cooldown ends within 63 frames.
        Assert.Equal(1f, Play.Fill("Skill1Button"));

        Play.CountSaved(host, 12);
        // Twelve saves unlock skill four, and one rank makes it drop two missiles.
        RankUp(host, KeyCode.Alpha4);
        Play.FillResource();
        host.Frames(1, KeyCode.Alpha4);
        Assert.Equal(2, Engine.SceneObjects().Count(o => o.name == "HomingMissile(Clone)"));
    }
}
