using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void QuitButton()
    {
        // Has no effect in the editor; only a built player quits.
        Application.Quit();
    }
    public void StartButton()
    {
        // Loads the scene at build index 1, so the order of scenes in the build settings decides
        // what starts.
        SceneManager.LoadScene(1);
    }
}
