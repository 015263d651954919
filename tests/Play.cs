using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, and reads what the screen shows.</summary>
static class Play
{
    public static Host Game(TextWriter output = null)
    {
        var host = new Host(output ?? TextWriter.Null);
        host.Click("StartButton");
        return host;
    }

    public static GameObject Player => GameObject.Find("Player");

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static float Fill(string name) => GameObject.Find(name).GetComponent<Image>().fillAmount;

    public static int Number(string name) => int.Parse(Text(name).Split(' ').Last());

    /// <summary>The player's shots in flight, oldest first.</summary>
    public static GameObject[] Shots() => Engine.SceneObjects().Where(o => o.name == "Projectile(Clone)").ToArray();

    public static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

    public static bool Alive(GameObject enemy) => enemy != null && enemy.GetComponent<Collider2D>().enabled;

    /// <summary>Fires with Space and puts that many live enemies into the path of the newest shot.</summary>
    public static void ShootDown(Host host, int count)
    {
        var killed = new HashSet<GameObject>();
        var placed = new List<GameObject>();
        for (int frame = 0; killed.Count < count && frame < 2000; frame++)
        {
            GameObject shot = Shots().LastOrDefault();
            if (shot != null)
            {
                foreach (GameObject enemy in Enemies().Where(e => Alive(e) && e.GetComponent<EnemyControl>() != null).Take(count - killed.Count))
                {
                    enemy.transform.position = shot.transform.position + new Vector3(8, 0, 0);
                    placed.Add(enemy);
                }
            }
            host.Frames(1, KeyCode.Space);
            killed.UnionWith(placed.Where(e => !Alive(e)));
        }
        Assert.Equal(count, killed.Count);
        host.Frames(2);
    }

    /// <summary>Holds the enemy 12 above the player, within its range, until it fires; returns the flying shot.</summary>
    public static GameObject EnemyShot(Host host, GameObject enemy)
    {
        GameObject shot = null;
        while (shot == null)
        {
            enemy.transform.position = Player.transform.position + new Vector3(0, 12, 0);
            host.Frames(1);
            shot = GameObject.Find("EnemyProjectile(Clone)");
        }
        host.Frames(1);
        return shot;
    }

    /// <summary>Fills the resource bar, as kills and saves would.</summary>
    public static void FillResource() { GameManager.instance.IncreaseProgressBar(100, 1); }

    /// <summary>Counts humans saved with the debug key, one press at a time.</summary>
    public static void CountSaved(Host host, int presses)
    {
        for (int i = 0; i < presses; i++)
        {
            host.Frames(1, KeyCode.KeypadPlus);
            host.Frames(1);
        }
    }
}
