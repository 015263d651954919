/*
 * Keeps a persistent singleton that holds the kill and saved-human counters and a resource bar.
 * The bar's raw amount, currentValue, stays between 0 and m_maxValue. Each change is remapped into
 * m_currentResource on a 0 to 1 scale, which UpdateBar copies into the Image fill every
 * LateUpdate. Time, kills and saves raise the bar at different rates set by their multipliers. The
 * UI Text and Image objects are found in Awake by the names set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;

    // Strings para buscar os Game Objects pelo nome
    public string m_enemyKillCounterName;
    public string m_humanSavedCounterName;
    public string m_resourceCounterName;

    // Interna
    private Text enemyKillCounterTextUI;    // Componente Text(UI) dos inimigos mortos.
    private float enemyKillCounterTotal;    // Quantidade de inimigos mortos.

    private string enemyKillCountetInitialText; // Texto inicial do Contador de Inimigos em Text Display no Canvas.

    private Text humanSavedCounterTextUI;   // Componente Text(UI) dos humanos salvos.
    private int humanSavedCounterTotal;     // Quantidade de humanos salvos.

    private string humanSavedCountetInitialText;   // Texto inicial do Contador de Humanos em Text Display no Canvas.

    private GameObject thePlayer;
    private Camera miniMapCamera;

    private Image progressBar;
    [Range(0.0f, 1.0f)]
    public float m_currentResource;
    [Header("Resource Bar Settings")]
    public float m_killMultiplier = 2;
    public float m_saveMultiplier = 30;
    public float m_timeMultiplier = 0.05f;

    [Header("Resource Bar Handler")]
    [SerializeField]
    private float m_maxValue = 100;
    private float currentValue;

    public GameObject PlayerObject
    {
        get
        {
            return thePlayer;
        }
    }

    public Camera MiniMapCamera
    {
        get
        {
            return miniMapCamera;
        }
    }

    public float Value
    {
        get
        {
            return m_currentResource;
        }
        set
        {
            // Stores the 0 to 1 mapping, so Value reads back a fraction rather than the raw
            // amount; setting 50 with m_maxValue 100 gives 0.5.
            m_currentResource = MappingBar(value, 0, m_maxValue, 0, 1);
        }
    }

    public float EnemyCounterTotal
    {
        get
        {
            return enemyKillCounterTotal;
        }
        set
        {
            // Non-positive values are ignored, so these totals can't be set back to zero through
            // the property.
            if (value > 0)
            {
                enemyKillCounterTotal = value;
            }
        }
    }

    public int HumanSavedCounterTotal
    {
        get
        {
            return humanSavedCounterTotal;
        }
        set
        {
            if (value > 0)
            {
                humanSavedCounterTotal = value;
            }
        }
    }

    void Awake()
    {
        // Unique instance
        if (instance == null)
        {
            // The first instance becomes the shared one, and any later copy destroys its object.
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        InitializeVariables();
    }

    void LateUpdate()
    {
        IncreaseProgressBar(Time.deltaTime, m_timeMultiplier);
        UpdateBar();

        // Debug key; it writes the field directly, so neither the text nor the bar changes.
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            humanSavedCounterTotal++;
        }
    }

    void UpdateBar()
    {
        if (m_currentResource != progressBar.fillAmount)
        {
            progressBar.fillAmount = m_currentResource;
        }
    }

    public void IncreaseProgressBar(float _value, float _multiplier)
    {
        // Abs keeps the change an increase whatever the sign of the inputs, and the cap holds
        // currentValue at m_maxValue.
        currentValue += Mathf.Abs(_value * _multiplier);

        if (currentValue > m_maxValue)
        {
            currentValue = m_maxValue;
        }
        Value = currentValue;
    }

    public void DecreaseProgressBar(float _value, float _multiplier)
    {
        currentValue -= Mathf.Abs(_value * _multiplier);

        if (currentValue < 0)
        {
            currentValue = 0;
        }
        Value = currentValue;
    }

    private float MappingBar(float _value, float _inMin, float _inMax, float _outMin, float _outMax)
    {
        // This is a linear remap whose divisor is m_maxValue, so that value must not be zero.
        float result = (_value - _inMin) * (_outMax - _outMin) / (_inMax - _inMin) + _outMin;
        return result;
    }

    public void CountEnemies(float _number)
    {
        if (_number > 0)
        {
            EnemyCounterTotal += _number;
            // Each positive call adds a fixed bar gain, however large _number is.
            IncreaseProgressBar(1, m_killMultiplier);
        }
        // Called with 0 during setup to write the initial text followed by the starting total.
        enemyKillCounterTextUI.text = enemyKillCountetInitialText + " " + EnemyCounterTotal;
    }

    public void CountHumansSaved(int _number)
    {
        if (_number > 0)
        {
            HumanSavedCounterTotal += _number;
            IncreaseProgressBar(1, m_saveMultiplier);
        }
        humanSavedCounterTextUI.text = humanSavedCountetInitialText + " " + HumanSavedCounterTotal;
    }

    void InitializeVariables()
    {
        // Inicializadoras
        currentValue = 25;
        enemyKillCounterTotal = 0;
        humanSavedCounterTotal = 0;

        // Encontra o Player.
        thePlayer = GameObject.Find("Player");

        // Configuração da câmera do minimap.
        miniMapCamera = GameObject.Find("Minimap Camera").GetComponent<Camera>();

        // Setup do Contador de Inimigos.
        if (m_enemyKillCounterName != null)
        {
            enemyKillCounterTextUI = GameObject.Find(m_enemyKillCounterName).GetComponent<Text>();

            // Obtém o texto inicial do objeto.
            enemyKillCountetInitialText = enemyKillCounterTextUI.text;

            // Atualiza o texto inicial do objeto.
            CountEnemies(0);
        }

        if (m_humanSavedCounterName != null)
        {
            humanSavedCounterTextUI = GameObject.Find(m_humanSavedCounterName).GetComponent<Text>();
            humanSavedCountetInitialText = humanSavedCounterTextUI.text;
            CountHumansSaved(0);
        }

        // Setup da Resource Bar.
        if (m_resourceCounterName != null)
        {
            // UpdateBar reads progressBar every LateUpdate, so this lookup has to succeed.
            progressBar = GameObject.Find(m_resourceCounterName).GetComponent<Image>();
        }
    }
}
