using UnityEngine;

public class mainrouterrotation : MonoBehaviour {

    public GameObject mainRouter;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // Scaled by deltaTime, so it turns 500 degrees per second about Z at any frame rate.
        mainRouter.transform.Rotate(0,0,Time.deltaTime * 500f);
	}
}
