/*
 * Shows and hides partner helpers that fight beside the player. Update watches the skill
 * controller's partnersActivated flag, and when it is raised while they are inactive, it enables
 * each partner's renderer, collider and shooting and its weapon render. It then starts the timer
 * and clears the flag, and activeTime seconds later everything is switched off again.
 * ShootingProjectilesFromPartner fires one projectile per partner with the matching vector from
 * shootingProjectiles. Horizontal input flips the first two partner sprites.
 */
using UnityEngine;

[RequireComponent (typeof(PlayerStateMachine))]
public class Partners : MonoBehaviour {

    // Partners Attributes
    public GameObject[] partner;

    public GameObject[] weaponRenders;

    /// <summary>
    /// Indexed in step with partner; ShootingProjectilesFromPartner does nothing unless both arrays
    /// have the same length.
    /// </summary>
    public Vector2[] shootingProjectiles;

    private PlayerDataModel thePlayer;
    private bool isActive;

    // Skill attributes
    private SkillController theSkillController;
    /// <summary>
    /// Counts up every frame, even while inactive, so the switch-off block also runs every
    /// activeTime seconds when nothing is shown.
    /// </summary>
    public float activeTimerCounter;
    public float activeTime = 6f;

    void Awake(){
        DefineElements();
        ResetElements();
    }

    void Update()
    {
        this.activeTimerCounter += Time.deltaTime;

        // partner and weaponRenders are walked with the same index, so weaponRenders must be at
        // least as long as partner.
        if (theSkillController.partnersActivated == true && this.partner != null && this.weaponRenders != null){

            if (!this.isActive){

                for (int i = 0; i < this.partner.Length; i++){
                            SetPartnerActivation(this.partner[i], true);
                            SetActivation(this.weaponRenders[i], true);
                        }

                this.isActive = true;
                this.activeTimerCounter = 0;
                theSkillController.partnersActivated = false;

            }else if (this.isActive){

            // Raising the flag while partners are shown turns them off at once and restarts the
            // timer.
            ResetElements();
            this.activeTimerCounter = 0;

            }
        }

        if (this.activeTimerCounter >= this.activeTime){
            for (int i = 0; i < this.partner.Length; i++){
                        SetPartnerActivation(this.partner[i], false);
                        SetActivation(this.weaponRenders[i], false);
                    }
            this.isActive = false;
            this.activeTimerCounter = 0;    
        }

        // A positive axis clears flipX and a negative one sets it on partners 0 and 1, so at least
        // two partners are needed; zero input leaves them unchanged.
        if (Input.GetAxisRaw("Horizontal") > 0){

            this.partner[0].GetComponent<SpriteRenderer>().flipX = false;
            this.partner[1].GetComponent<SpriteRenderer>().flipX = false;
            return;

        }else if (Input.GetAxisRaw("Horizontal") < 0){

            this.partner[0].GetComponent<SpriteRenderer>().flipX = true;
            this.partner[1].GetComponent<SpriteRenderer>().flipX = true;
            return;

        }
   
    }

    public void ShootingProjectilesFromPartner(){

        if (this.isActive && this.partner != null && this.shootingProjectiles != null){

            if (this.partner.Length == this.shootingProjectiles.Length){

                for (int i = 0; i < this.partner.Length; i++) {

                    Shooting partnerShooting = this.partner[i].GetComponent<Shooting>();
                    partnerShooting.CreateProjectile(partnerShooting.CalculateFirePosition(), new Vector2(this.shootingProjectiles[i].x, this.shootingProjectiles[i].y));
                }
            }
        }
    }

    private void DefineElements() {

        this.thePlayer = GameObject.Find("Player").GetComponent<PlayerDataModel>();
        this.theSkillController = GameObject.Find("Canvas").GetComponent<SkillController>();

        // Used only when the field is null: both slots then hold the same object, found by name.
        if (this.partner == null){

            this.partner = new GameObject[2];

            for (int i = 0; i < this.partner.Length; i++){

                this.partner[i] = GameObject.Find("Partner");

            }
        }

        if (weaponRenders == null){
            
            this.weaponRenders = new GameObject[2];

            for (int i = 0; i < this.weaponRenders.Length; i++){

                this.weaponRenders[i] = GameObject.Find("WeaponRender");

            }
        }
    }

    private void ResetElements() {

        if (this.partner != null && this.weaponRenders != null){

            for (int i = 0; i < this.partner.Length; i++){

                    SetPartnerActivation(this.partner[i], false);
                    SetActivation(this.weaponRenders[i], false);
                }
        }

        this.isActive = false;
    }

    private void SetActivation(GameObject _obj, bool _active) {
        _obj.SetActive(_active);
    }

    private void SetPartnerActivation(GameObject _obj, bool _active) {

        SpriteRenderer objRenderer = _obj.GetComponent<SpriteRenderer>();
        objRenderer.enabled = _active;

        Shooting partnerShooting = _obj.GetComponent<Shooting>();
        partnerShooting.isActive = _active;

        // Every call writes the player's partner flag, so after a loop the last partner processed
        // decides its value.
        thePlayer.IsPartners = _active;

        BoxCollider2D partnerCollider = _obj.GetComponent<BoxCollider2D>();
        partnerCollider.enabled = _active;

    }
}
