/*
 * Draws a closed loop through the points array in the editor by joining each point to the next and
 * the last point back to the first.
 */
using UnityEngine;

public class pathGizmos : MonoBehaviour {

    public GameObject[] points;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        for (int i = 0; i < points.Length; i++)
        {
            if (i < points.Length - 1)
                Gizmos.DrawLine(points[i].transform.position, points[i + 1].transform.position);
            // With a single point, this draws a zero-length line from that point to itself.
            if (i == points.Length - 1)
                Gizmos.DrawLine(points[i].transform.position, points[0].transform.position);
        }

    }

    
}
