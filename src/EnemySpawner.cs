/*
 * Spawns waves of enemies along the top edge of the minimap camera's view and tracks kills. Each
 * enemy death increments EnemiesKilled, which forwards one kill to GameManager. When kills reach
 * EnemiesInWave, the next wave spawns and the count returns to zero. Starting from WaveCount 0,
 * six waves spawn before WaveCount reaches 6; then a boss appears and the count restarts at 1.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject Enemy;
    public GameObject Boss;

    public int m_enemiesKilled;

    public Camera miniMapCamera;

    public int WaveCount;

    public GameObject[] Enemies;

    public int EnemiesInWave = 10;

    public int EnemiesKilled
    {
        get
        {
            return m_enemiesKilled;
        }
        set
        {
            // Only positive values report a kill, so resetting the count to 0 doesn't record one.
            if (value > 0)
            {
                if (GameManager.instance != null)
                {
                    GameManager.instance.CountEnemies(1);
                }
            }
            m_enemiesKilled = value;
        }
    }

    void Start()
    {
        SpawnWave();
        WaveCount++;
    }

    // Update is called once per frame
    void Update()
    {
        #region DEBUG_CONTROLS
        if (Input.GetKeyDown(KeyCode.Equals))
        {
            // Debug key: WaveCount 7 falls outside both checks below, so regular waves stop after
            // this boss.
            WaveCount = 7;
            Enemies = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < Enemies.Length; i++)
            {
                Enemies[i].SendMessage("KillEnemy");
            }
            SpawnBoss();
        }
        #endregion        

        // The test is equality, so kills must land on exactly EnemiesInWave.
        if (EnemiesKilled == EnemiesInWave && WaveCount <= 5)
        {
            SpawnWave();
            WaveCount++;
            EnemiesKilled = 0;
        }


        if (WaveCount == 6)
        {
            SpawnBoss();
            WaveCount = 1;
        }


    }

    void SpawnEnemy()
    {
        // These are the world corners of the minimap view; each enemy gets a random x across that
        // width, at its top y.
        Vector2 min = miniMapCamera.ViewportToWorldPoint(new Vector2(0, 0));
        Vector2 max = miniMapCamera.ViewportToWorldPoint(new Vector2(1, 1));
        GameObject enemy = Instantiate(Enemy);
        enemy.transform.position = new Vector2(Random.Range(min.x, max.x), max.y);
    }

    public void SpawnWave()
    {
        for (int i = 0; i < EnemiesInWave; i++)
        {
            SpawnEnemy();
        }
    }

    void SpawnBoss()
    {
        Instantiate(Boss, transform.position, Quaternion.identity);
    }
}
