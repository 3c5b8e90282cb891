/*
 * Holds an array of start objects and one route path object.
 */
using UnityEngine;

public class FairyRouteScript : MonoBehaviour {
    public GameObject[] startpos;
    public GameObject routepath;
}
