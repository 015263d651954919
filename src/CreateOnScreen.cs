using UnityEngine;

/// <summary>
/// Spawns one copy of m_prefab at a random point inside the minimap camera's view, first after 30
/// seconds, then every timeFrameSeconds.x to timeFrameSeconds.y seconds.
/// </summary>
public class CreateOnScreen : MonoBehaviour {
	public GameObject m_prefab;
	public Vector2 timeFrameSeconds = new Vector2(180f, 300f);
	/// <summary>
	/// Offsets in world units added to the view corners: [0] and [1] pull in the top and right
	/// edges, [2] and [3] push in the bottom and left edges.
	/// </summary>
	public float[] margins = { -50f, -100f, 40f, 100f };

	private bool isActive;
	private Camera theCamera;
	private float timeFrame_counter;
	private float current_timeFrame;

	public bool IsActive
	{
		get{ 
			return this.isActive; 
		}
		set{
			if (value != this.isActive) {
				this.isActive = value;
			}
		}
	}

	////////////////////////////
	// Awaking Components
	///////////////////////////
	void Awake()
	{
		if (GameManager.instance.MiniMapCamera != null) {
			theCamera = GameManager.instance.MiniMapCamera;
		}
		// The first spawn waits a fixed 30 seconds; only later intervals are drawn from
		// timeFrameSeconds.
		current_timeFrame = 30f;
	}

	////////////////////////////
	// Update is called once per frame
	///////////////////////////
	void LateUpdate () {
		timeFrame_counter += Time.deltaTime;
		if (timeFrame_counter >= current_timeFrame) {
			CreateFromPrefab (m_prefab);
			// Random.Range with floats can return either bound, so with the defaults the next
			// spawn comes 180 to 300 seconds later.
			current_timeFrame = UnityEngine.Random.Range(timeFrameSeconds.x, timeFrameSeconds.y);
			timeFrame_counter = 0f;
		}
	}

	////////////////////////////
	// FUNCTIONS //
	///////////////////////////
	//This function will create a prefab
	public void CreateFromPrefab(GameObject _newPrefab)
	{
		// Without a minimap camera nothing is instantiated, yet the timer in LateUpdate still
		// resets.
		if (theCamera != null) {
			//Get points corresponding to screen' bottom left and top right corners
			Vector2 botLeft = theCamera.ViewportToWorldPoint (new Vector2 (0, 0));
			Vector2 topRight = theCamera.ViewportToWorldPoint (new Vector2 (1, 1));

			//Instantiate a new prefab object 
			GameObject newGO = Instantiate (_newPrefab);

			//Create points with margin offset from the edges of camera
			Vector2 botLeftMargin = new Vector2(botLeft.x + margins[3], botLeft.y + margins[2]);
			// With a view from (0,0) to (400,300), x is drawn from 100 to 300 and y from 40 to
			// 250.
			Vector2 topRightMargin = new Vector2 (topRight.x + margins[1], topRight.y + margins[0]);

			//Get random x-y values for the prefab
			newGO.transform.position = new Vector2 (UnityEngine.Random.Range (botLeftMargin.x, topRightMargin.x), UnityEngine.Random.Range (botLeftMargin.y, topRightMargin.y));
		}
	}
}
