using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the five skills: unlocking them by humans saved, firing them by button or number key,
/// timing their cooldowns and spending skill points on ranks.
/// </summary>
public class SkillController : MonoBehaviour
{
    public bool partnersActivated = false;

    public PlayerDataModel PlayerDM;

    public GameObject HomingMissile;

    public GameObject SkillPointsInstruction; //Instructions for Shift + number key to level up skill

    public GameObject SkillPointsText; //Instructions for Shift + number key to level up skill

    public Button Skill1Button; //Star Pyramid Skill

    public Button Skill2Button; //Cosmic Rings Skill

    public Button Skill3Button; //Planets Skill

    public Button Skill4Button; //Meteor Shower Skill

    public Button Skill5Button; //Puppy Skill
    

    

    [SerializeField]
    private float Skill1CoolDown = 5.0f; //Star Pyramid Countdown

    [SerializeField]
    private float Skill2CoolDown = 5.0f; //Cosmic Rings Countdown

    [SerializeField]
    private float Skill3CoolDown = 5.0f; //Planets Countdown

    [SerializeField]
    private float Skill4CoolDown = 5.0f; //Meteor Shower Countdown

    [SerializeField]
    private float Skill5CoolDown = 5.0f; //Puppy Countdown

    

    private GameManager theGameManager;
    private ForceField theForceField;
    private Partners thePartners;

    public float skill1ResourceCost = 20; //Resource Cost for: Star Pyramid
    public float skill2ResourceCost = 30; //Resource Cost for: Cosmic Rings
    public float skill3ResourceCost = 40; //Resource Cost for: Planets
    public float skill4ResourceCost = 50; //Resource Cost for: Meteor Shower
    public float skill5ResourceCost = 60; //Resource Cost for: Puppy

    

    public bool skill1Used = false;
    public bool skill2Used = false;
    public bool skill3Used = false;
    public bool skill4Used = false;
    public bool skill5Used = false;

    /// <summary>
    /// Each array needs at least five entries, since a rank-up activates index CurrentRank + 1 and
    /// ranks stop at 4.
    /// </summary>
    public GameObject[] skill1Ranks;
    public GameObject[] skill2Ranks;
    public GameObject[] skill3Ranks;
    public GameObject[] skill4Ranks;
    public GameObject[] skill5Ranks;

    public int Skill1CurrentRank;
    public int Skill2CurrentRank;
    public int Skill3CurrentRank;
    public int Skill4CurrentRank;
    public int Skill5CurrentRank;

    private bool skill2Unlocked = false;
    private bool skill3Unlocked = false;
    private bool skill4Unlocked = false;
    private bool skill5Unlocked = false;

    public int humansRemaining = 10;
    public Text humansRemainingText;

    // Start is called before the first frame update
    void Start()
    {
        theGameManager = GameManager.instance;
        theForceField = GameObject.Find("ForceField").GetComponent<ForceField>();
        thePartners = GameObject.Find("Player").GetComponent<Partners>();
    }

    // Update is called once per frame
    void Update()
    {
        // With no humans left, the player is switched off and the game is frozen by stopping time.
        if (humansRemaining <= 0)
        {
            Debug.Log("Game Over!");
            PlayerDM.gameObject.SetActive(false);
            Time.timeScale = 0;
        }

        // Each band only ever sets its flag to true and nothing resets it, so a skill stays
        // unlocked after the total moves past the band.
        if(theGameManager.HumanSavedCounterTotal >= 3 && theGameManager.HumanSavedCounterTotal < 7)
        {
            skill2Unlocked = true;
            Skill2Button.gameObject.SetActive(true);
        }

        if (theGameManager.HumanSavedCounterTotal >= 7 && theGameManager.HumanSavedCounterTotal < 12)
        {
            skill3Unlocked = true;
            Skill3Button.gameObject.SetActive(true);
        }

        if (theGameManager.HumanSavedCounterTotal >= 12 && theGameManager.HumanSavedCounterTotal < 20)
        {
            skill4Unlocked = true;
            Skill4Button.gameObject.SetActive(true);
        }

        if (theGameManager.HumanSavedCounterTotal >= 20)
        {
            skill5Unlocked = true;
            Skill5Button.gameObject.SetActive(true);
        }


        //KeyBinding input dependant on activity
        if (Input.GetKey(KeyCode.LeftShift)) //Hold Left Shift to deactivate buttons for skill points
        {
            Skill1Button.interactable = false;
            skill1Used = true;
            Skill2Button.interactable = false;
            skill2Used = true;
            Skill3Button.interactable = false;
            skill3Used = true;
            Skill4Button.interactable = false;
            skill4Used = true;
            Skill5Button.interactable = false;
            skill5Used = true;
            
        }
        // Only the buttons are reactivated on release; the used flags are cleared by the cooldown
        // timers once each fill reaches 1.
        if (Input.GetKeyUp(KeyCode.LeftShift)) //Release Left Shift to reactivate buttons for skill points
        {
            Skill1Button.interactable = true;
            Skill2Button.interactable = true;
            Skill3Button.interactable = true;
            Skill4Button.interactable = true;
            Skill5Button.interactable = true;
        }

        Skill1KeyboardInput(); //KeyCode corresponding to Button 1
        Skill2KeyboardInput(); //KeyCode corresponding to Button 2
        Skill3KeyboardInput(); //KeyCode corresponding to Button 3
        Skill4KeyboardInput(); //KeyCode corresponding to Button 4
        Skill5KeyboardInput(); //KeyCode corresponding to Button 5

        //Button CoolDown
        Skill1CoolDownTimer();
        Skill2CoolDownTimer();
        Skill3CoolDownTimer();
        Skill4CoolDownTimer();
        Skill5CoolDownTimer();


        //Skill Points
        if (PlayerDM.Skillpoints > 0)
        {
            SkillPointsInstruction.SetActive(true);
            SkillPointsText.SetActive(true);
            IncreaseSkill1Rank();
            IncreaseSkill2Rank();
            IncreaseSkill3Rank();
            IncreaseSkill4Rank();
            IncreaseSkill5Rank();
        }
        else //Skillpoints = 0
        {
            SkillPointsInstruction.SetActive(false);
            SkillPointsText.SetActive(false);
        }



        //Resource Cost <--------
        if (theGameManager.m_currentResource < (skill1ResourceCost/100)) //If Resource Cost for Skill1 is higher than the current resource count
        {
            Skill1Button.interactable = false; //Button not purchasable
        }
        else
        {
            Skill1Button.interactable = !skill1Used && !Input.GetKey(KeyCode.LeftShift);
        }

        if (theGameManager.m_currentResource < (skill2ResourceCost / 100))
        {
            Skill2Button.interactable = false;
        }
        else
        {
            Skill2Button.interactable = !skill2Used && !Input.GetKey(KeyCode.LeftShift);
        }

        if (theGameManager.m_currentResource < (skill3ResourceCost / 100))
        {
            Skill3Button.interactable = false;
        }
        else
        {
            Skill3Button.interactable = !skill3Used && !Input.GetKey(KeyCode.LeftShift);
        }

        if (theGameManager.m_currentResource < (skill4ResourceCost / 100))
        {
            Skill4Button.interactable = false;
        }
        else
        {
            Skill4Button.interactable = !skill4Used && !Input.GetKey(KeyCode.LeftShift);
        }

        if (theGameManager.m_currentResource < (skill5ResourceCost / 100))
        {
            Skill5Button.interactable = false;
        }
        else
        {
            Skill5Button.interactable = !skill5Used && !Input.GetKey(KeyCode.LeftShift);
        }
    }//<--------

    
    //Star Pyramid KeyBinding
    private void Skill1KeyboardInput() 
    {
        if(!PlayerDM.GetPlayerDead() && Input.GetKeyDown(KeyCode.Alpha1) && theGameManager.m_currentResource >= skill1ResourceCost / 100 && skill1Used == false) //If: 1 key is pressed, and Starpyramidskill is off CoolDown
        {
            // Invoking onClick runs the same handler as a mouse click, and the cost is then
            // deducted here.
            Skill1Button.onClick.Invoke(); //Triggers the skill, ignoring the cost of using skill from player resources
            theGameManager.DecreaseProgressBar(skill1ResourceCost, 1);
        }
    }

    //Cosmic Rings KeyBinding
    private void Skill2KeyboardInput()
    {
        if (!PlayerDM.GetPlayerDead() && skill2Unlocked && Input.GetKeyDown(KeyCode.Alpha2) && theGameManager.m_currentResource >= skill2ResourceCost / 100 && skill2Used == false)
        {
            Skill2Button.onClick.Invoke(); 
            theGameManager.DecreaseProgressBar(skill2ResourceCost, 1);
        }
    }

    //Planets KeyBinding
    private void Skill3KeyboardInput()
    {
        if (!PlayerDM.GetPlayerDead() && skill3Unlocked && Input.GetKeyDown(KeyCode.Alpha3) && theGameManager.m_currentResource >= skill3ResourceCost / 100 && skill3Used == false)
        {
            Skill3Button.onClick.Invoke();
            theGameManager.DecreaseProgressBar(skill3ResourceCost, 1);
        }
    }

    //Meteor Shower KeyBinding
    private void Skill4KeyboardInput()
    {
        if (!PlayerDM.GetPlayerDead() && skill4Unlocked && Input.GetKeyDown(KeyCode.Alpha4) && theGameManager.m_currentResource >= skill4ResourceCost / 100 && skill4Used == false)
        {
            Skill4Button.onClick.Invoke();
            theGameManager.DecreaseProgressBar(skill4ResourceCost, 1);
        }
    }

    //Puppy KeyBinding
    private void Skill5KeyboardInput()
    {
        if (!PlayerDM.GetPlayerDead() && skill5Unlocked && Input.GetKeyDown(KeyCode.Alpha5) && theGameManager.m_currentResource >= skill5ResourceCost / 100 && skill5Used == false)
        {
            Skill5Button.onClick.Invoke();
            theGameManager.DecreaseProgressBar(skill5ResourceCost, 1);
        }
    }

    //Star Pyramid Countdown
    private void Skill1CoolDownTimer()
    {
        if (skill1Used == true) //If skill pressed
        {
            Skill1Button.interactable = false; //Stop button being pressed
            // The fill rises 1 / cooldown per second, so a 5 s cooldown adds 0.2 each second.
            Skill1Button.GetComponent<Image>().fillAmount += (1 / Skill1CoolDown) * Time.deltaTime; //Mask goes from beneath to its full form (Skill1CoolDown seconds)

            // Image clamps fillAmount to 0-1, so the fill lands exactly on 1 and this comparison
            // is met.
            if (Skill1Button.GetComponent<Image>().fillAmount == 1) //When button mask returns back to a full colour, skill has cooled down
            {
                skill1Used = false;
                Skill1Button.interactable = true; //Allow button to be pressed
            }
        }

        // On death the fill is forced full, so the next frame ends the cooldown.
        if(PlayerDM.GetPlayerDead() == true) //<-------
        {
            Skill1Button.GetComponent<Image>().fillAmount = 1; //reset cooldown if dead
        }
    }

    //Cosmic Rings Countdown
    private void Skill2CoolDownTimer()
    {
        if (skill2Used == true)
        {
            Skill2Button.interactable = false;
            Skill2Button.GetComponent<Image>().fillAmount += (1 / Skill2CoolDown) * Time.deltaTime;

            if (Skill2Button.GetComponent<Image>().fillAmount == 1)
            {
                skill2Used = false;
                Skill2Button.interactable = true;
            }
        }
        if (PlayerDM.GetPlayerDead() == true) //<-------
        {
            Skill2Button.GetComponent<Image>().fillAmount = 1; //reset cooldown if dead
        }
    }

    //Planets Countdown
    private void Skill3CoolDownTimer()
    {
        if (skill3Used == true)
        {
            Skill3Button.interactable = false;
            Skill3Button.GetComponent<Image>().fillAmount += (1 / Skill3CoolDown) * Time.deltaTime;

            if (Skill3Button.GetComponent<Image>().fillAmount == 1)
            {
                skill3Used = false;
                Skill3Button.interactable = true;
            }
        }
        if (PlayerDM.GetPlayerDead() == true) //<-------
        {
            Skill3Button.GetComponent<Image>().fillAmount = 1; //reset cooldown if dead
        }
    }

    //Meteor Shower Countdown
    private void Skill4CoolDownTimer()
    {
        if (skill4Used == true)
        {
            Skill4Button.interactable = false;
            Skill4Button.GetComponent<Image>().fillAmount += (1 / Skill4CoolDown) * Time.deltaTime;

            if (Skill4Button.GetComponent<Image>().fillAmount == 1)
            {
                skill4Used = false;
                Skill4Button.interactable = true;
            }
        }
        if (PlayerDM.GetPlayerDead() == true) //<-------
        {
            Skill4Button.GetComponent<Image>().fillAmount = 1; //reset cooldown if dead
        }
    }

    //Puppy Countdown
    private void Skill5CoolDownTimer()
    {
        if (skill5Used == true)
        {
            Skill5Button.interactable = false;
            Skill5Button.GetComponent<Image>().fillAmount += (1 / Skill5CoolDown) * Time.deltaTime;

            if (Skill5Button.GetComponent<Image>().fillAmount == 1)
            {
                skill5Used = false;
                Skill5Button.interactable = true;
            }
        }
        if (PlayerDM.GetPlayerDead() == true) //<-------
        {
            Skill5Button.GetComponent<Image>().fillAmount = 1; //reset cooldown if dead
        }
    }




    //Star Pyramid Skill
    public void OnButton1Select()
    {
        PlayerDM.SetTriShot(true); //Enable Star Pyramid skill
        Skill1Button.GetComponent<Image>().fillAmount = 0; //Empty particle around button mask
        skill1Used = true; //Deactivate button for cooldown
    }

    //Cosmic Rings Skill
    public void OnButton2Select()
    {
        PlayerDM.SetRam(true); //Enable Cosmic Rings skill
        Skill2Button.GetComponent<Image>().fillAmount = 0; //Empty particle around button mask
        skill2Used = true; //Deactivate button for cooldown
    }

    public void OnButton3Select()
    {
        theForceField.ActivateShield(); //Enable Planets skill
        Skill3Button.GetComponent<Image>().fillAmount = 0; //Empty particle around button mask
        skill3Used = true; //Deactivate button for cooldown
    }

    public void OnButton4Select()
    {
        // The meteors start from the player's position.
        float xPos = PlayerDM.transform.position.x; //Intiate the Meteor Shower from player's position
        float yPos = PlayerDM.transform.position.y;
        float zPos = PlayerDM.transform.position.z;

        // Starting i at -1 spawns CurrentRank + 1 meteors, each placed 5 units above the last:
        // rank 0 gives one at y + 5, rank 2 gives three at y + 5, y + 10 and y + 15.
        for (int i = -1; i < Skill4CurrentRank; ++i) //<-- Power scale! Increment i (up to Meteor Shower current rank) for the amount of extra meteor rows!
        {
            yPos = yPos + 5; //Lower meteors appear above player
            Instantiate(HomingMissile, new Vector3(xPos, yPos, zPos), Quaternion.identity); //Instantiate meteor shower
        }

        Skill4Button.GetComponent<Image>().fillAmount = 0; //Empty particle around button mask
        skill4Used = true; //Deactivate button for cooldown
    }

    public void OnButton5Select()
    {
        // Resetting the counter to 0 starts the Partners timer over, even if it was already
        // running.
        PlayerDM.IsPartners = true; //Partners are activated
        partnersActivated = true;
        thePartners.activeTimerCounter = 0; //Start timer

        Skill5Button.GetComponent<Image>().fillAmount = 0; //Empty particle around button mask
        skill5Used = true; //Deactivate button for cooldown
    }

    //SLs <-------------------------------------------------------------------------------------------
    private void IncreaseSkill1Rank()
    {
        // Rank is capped at 4; with the default cost of 20, each rank takes off 2.5, so four ranks
        // bring it down to 10.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha1) && Skill1CurrentRank < 4) //Holding Left Shift and pressing 1 key
        {
            skill1Ranks[Skill1CurrentRank + 1].SetActive(true); //Enable corresponding bubble pop (representing tech level)
            Skill1CurrentRank += 1; //Increment counter
            PlayerDM.Skillpoints -= 1; //Decrement player's skill points
            Skill1CoolDown = Mathf.Max(Skill1CoolDown - 2, 1); //Lower cooldown
            skill1ResourceCost = skill1ResourceCost - 2.5f; //Lower resource cost
            
        }



        
    }

    private void IncreaseSkill2Rank()
    {
        if (skill2Unlocked && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha2) && Skill2CurrentRank < 4)
        {
            skill2Ranks[Skill2CurrentRank + 1].SetActive(true);
            Skill2CurrentRank += 1;
            PlayerDM.Skillpoints -= 1;
            Skill2CoolDown = Mathf.Max(Skill2CoolDown - 2, 1);
            skill2ResourceCost = skill2ResourceCost - 2.5f;
            //Upgrade method
            PlayerDM.SetRamTime(PlayerDM.GetRamTime() + 0.15f); //Cosmic Rings: Ram skill duration increased slightly
            PlayerDM.SetRamSpeed(PlayerDM.GetRamSpeed() + 0.75f); //Cosmic Rings: Ram speed increased slightly

        }
    }

    private void IncreaseSkill3Rank()
    {
        if (skill3Unlocked && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha3) && Skill3CurrentRank < 4)
        {
            skill3Ranks[Skill3CurrentRank + 1].SetActive(true);
            Skill3CurrentRank += 1;
            PlayerDM.Skillpoints -= 1;
            Skill3CoolDown = Mathf.Max(Skill3CoolDown - 2, 1);
            skill3ResourceCost = skill3ResourceCost - 2.5f;
            //upgrade method
            theForceField.m_time += 3; //Planets: Shield increased duration

        }
    }

    private void IncreaseSkill4Rank()
    {
        if (skill4Unlocked && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha4) && Skill4CurrentRank < 4)
        {
            skill4Ranks[Skill4CurrentRank + 1].SetActive(true);
            Skill4CurrentRank += 1;
            PlayerDM.Skillpoints -= 1;
            Skill4CoolDown = Mathf.Max(Skill4CoolDown - 2, 1);
            skill4ResourceCost = skill4ResourceCost - 2.5f;

        }
    }

    private void IncreaseSkill5Rank()
    {
        if (skill5Unlocked && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Alpha5) && Skill5CurrentRank < 4)
        {
            skill5Ranks[Skill5CurrentRank + 1].SetActive(true);
            Skill5CurrentRank += 1;
            PlayerDM.Skillpoints -= 1;
            Skill5CoolDown = Mathf.Max(Skill5CoolDown - 2, 1);
            skill5ResourceCost = skill5ResourceCost - 2.5f;
            //method
            thePartners.activeTime += 3;

        }
    }
    


    public float GetSkill2CoolDown()
    {
        return Skill2CoolDown;
    }

    public float GetSkill1CoolDown()
    {
        return Skill1CoolDown;
    }
    public void SetSkill2CoolDown(float newCoolDown)
    {
        Skill2CoolDown = newCoolDown;
    }
    public void SetSkill1CoolDown(float newCoolDown)
    {
        Skill1CoolDown = newCoolDown;
    }
}
