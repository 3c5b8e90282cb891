/*
 * Holds references to scene objects named as start, trigger and character positions, for other
 * code to read; Start and Update do nothing.
 */
using UnityEngine;

public class BentoRouteScript : MonoBehaviour {

    public GameObject startpos;
    public GameObject anotherstartpos;
    public GameObject anotherstartpos2;
    public GameObject triggerpos;
    public GameObject erikapos;
    public GameObject sakipos;
    public GameObject azusapos;
    public GameObject sakibentopos;
    public GameObject azusabentopos;

    void Start () {
	
	}

    void Update()
    {

    }
}
