using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

    // Use this for initialization
    void Start () {

        loadMainmenu();

	}

    void loadMainmenu()
    {
        // Synchronous load; "mainmenu" must be in the build's scene list.
        SceneManager.LoadScene("mainmenu");
    }
    
    // Update is called once per frame
    void Update () {
	
	}
}
