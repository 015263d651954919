/*
 * Runs a blast effect that, once switched on, grows its sprite from m_intialSize to m_finalSize,
 * cycles its colour, enables its polygon collider and keeps the player immortal, then after
 * m_activeTime switches off and shrinks back. Visibility, collider and the player's immortality
 * are changed only while the blast is not at full size. So switching off at full size leaves it
 * shown until DecreaseSize reaches the start size and clears maxSize. It is switched on from
 * outside through IsActive or by a keyboard toggle.
 */
using UnityEngine;

public class MegaBlast : MonoBehaviour {
	//Enum settings
	enum Reposition {right, left, down, up, all}

	//public variables
	[Header("Aesthetics Settings")]
	public Color[] m_colors;
	[Header("Size Settings")]
	public Vector2 m_intialSize = new Vector2 (0.0001f, 0.0001f);
	public Vector2 m_finalSize = new Vector2 (1.5f, 2.5f);
	[Header("Speed Settings")]
	public float m_speedUp = 40f;
	public float m_speedDown = 20f;

	[Header("Time related Settings")]
	public float m_colorTransition = 0.5f;
	public float m_activeTime = 5f;
	bool maxSize;
	bool isActive = true;

	//internal variables
	SpriteRenderer spriteRenderer;
	Vector3 originPos;
	int color_counter;
	float colorTransition_counter;
	float active_counter;

	//Player instance reference
	PlayerDataModel thePlayer;

	////////////////////////////
	//AWAKE COMPONENTS//
	//////////////////////////////
	void Awake()
	{
		// DefineVariables must run first, because ResetValuesAll turns IsActive off, and that
		// calls ModifyVisibility on the sprite renderer and player that DefineVariables looks up.
		DefineVariables ();
		ResetValuesAll ();
	}

	////////////////////////////
	// UPDATE COMPONENTS//
	//////////////////////////////
	void Update () {
		if (IsActive) {
			active_counter += Time.deltaTime;
			if (!maxSize) {
				IncreaseSize (m_finalSize);
			}
				
			// After m_activeTime seconds of scaled time, ResetValues switches the blast off, and
			// the shrinking branch below takes over from then on.
			if (active_counter >= m_activeTime) {
				ResetValues ();
			}

			// This is set again every frame while active, so when the player's own immortality
			// timer clears it, it is back on the next frame.
			if (!thePlayer.IsImmortal) {
				thePlayer.IsImmortal = true;
			}

			ColorTransitions ();
		}

		// When the blast is switched off at full size, this call does nothing until DecreaseSize
		// clears maxSize. On that frame it hides the sprite and collider and ends immortality.
		if (!IsActive && maxSize) {
			DecreaseSize (m_intialSize);
			ModifyVisibility ();
		}
			
		if (Input.GetKeyDown (KeyCode.O) && Input.GetKeyDown (KeyCode.P)) {
			IsActive = !IsActive;
			if (!IsActive) {
				ResetValues ();
			}
		}
	}

	////////////////////////////
	// IMPLEMENTED METHODS //
	///////////////////////////
	public bool IsActive
	{
		get{
			return this.isActive;
		}
		set{
			if (value != this.isActive) {
				isActive = value;
				ModifyVisibility ();
			}
		}
	}

	////////////////////////////
	// FUNCTIONS //
	///////////////////////////
	private void IncreaseSize(Vector2 _endScale)
	{
		Vector2 increasingSize = new Vector2 (this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y);
		// Growth is multiplicative: each frame the scale is multiplied by 1 + m_speedUp *
		// deltaTime. At 60 fps that is about 1.67 per frame, so 0.0001 reaches 1.5 in roughly 19
		// frames. Because x and y start equal, x hits its limit first and the scale snaps to the
		// full (1.5, 2.5).
		increasingSize += (increasingSize * m_speedUp * Time.deltaTime);
		if (increasingSize.x >= _endScale.x || increasingSize.y >= _endScale.y) {
			increasingSize = _endScale;
			maxSize = true;
		}
		this.gameObject.transform.localScale = new Vector3 (increasingSize.x, increasingSize.y, 1);
	}

	private void DecreaseSize(Vector2 _endScale)
	{
		Vector2 decreasingSize = new Vector2 (this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y);
		// Each frame the scale is multiplied by 1 - m_speedDown * deltaTime, which is about 0.67
		// at 60 fps. A frame long enough to push the factor to zero or below is also caught by the
		// test and clamped to the start size.
		decreasingSize -= (decreasingSize * m_speedDown * Time.deltaTime);
		if (decreasingSize.x <= _endScale.x || decreasingSize.y <= _endScale.y) {
			decreasingSize = _endScale;
			maxSize = false;
		}
		this.gameObject.transform.localScale = new Vector3 (decreasingSize.x, decreasingSize.y, 1);
	}

	private void ColorTransitions()
	{
		colorTransition_counter += Time.deltaTime;
		Color newColor = m_colors [color_counter];
		if (m_colors != null && colorTransition_counter >= m_colorTransition) {
			color_counter++;
			// The index wraps at Length, so every colour is picked in turn; with 4 colours the
			// cycle is 0, 1, 2, 3, 0.
			if (color_counter >= m_colors.Length) {
				color_counter = 0;
			}
			newColor = m_colors [color_counter];
			colorTransition_counter = 0;
		}
		ModifyColors (newColor);
	}

	private void ModifyColors(Color _newColor)
	{
		if (this.spriteRenderer != null) {
			// The lerp fraction is m_colorTransition * deltaTime, about 0.008 per frame at 60 fps.
			// The sprite eases toward the target colour rather than reaching it before the index
			// moves on.
			this.spriteRenderer.color = Color.Lerp (spriteRenderer.color, _newColor, m_colorTransition * Time.deltaTime);
		}
	}

	private void DefineVariables()
	{
		thePlayer = GameObject.Find ("Player").GetComponent<PlayerDataModel> ();
		this.spriteRenderer = this.gameObject.GetComponent<SpriteRenderer> ();
		this.gameObject.transform.localScale = new Vector3 (m_intialSize.x, m_intialSize.y, this.gameObject.transform.localScale.z);
		// An empty inspector array is replaced by four fixed colours, so ColorTransitions always
		// has entries to index.
		if (m_colors.Length <= 0) {
			m_colors = new Color[4];
			m_colors [0] = new Color (0.996609f, 0.8303171f, 0.03878564f);
			m_colors [1] = new Color (0.9851867f, 0f, 0.2304339f);
			m_colors [2] = new Color (0.6002417f, 0.253915f, 0.9986439f);
			m_colors [3] = new Color (0.07962438f, 0.6403752f, 0.922878f);
		}
		// The sprite starts on the first colour, including its alpha.
		this.spriteRenderer.color = new Color (m_colors[0].r	, m_colors[0].g	, m_colors[0].b	, m_colors[0].a);
	}

	private void ResetValues()
	{
		this.IsActive = false;
		active_counter = 0;
		color_counter = 0;
		colorTransition_counter = 0;
		ModifyVisibility ();
	}

	private void ResetValuesAll()
	{
		ResetValues ();
		maxSize = false;
	}

	private void ModifyVisibility()
	{
		// Below full size the renderer, collider and player immortality follow isActive directly.
		// At full size they are left alone so the blast stays visible while shrinking.
		if (!maxSize) {
			this.spriteRenderer.enabled = isActive;
			this.gameObject.GetComponent<PolygonCollider2D> ().enabled = isActive;
			if (thePlayer != null) {
				thePlayer.IsImmortal = isActive;
			}
		}
	}
}
