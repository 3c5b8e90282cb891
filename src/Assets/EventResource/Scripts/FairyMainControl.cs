/*
 * Moves an object along a route built from routepath's iTweenPath nodes, then sends it off and
 * destroys it. routedecide starts the route and a timer of 30 to 45 seconds. RouteProc loops the
 * route after the first pass. When the timer runs out, EndTweenProc moves the object to x = 0 and
 * EndProc destroys it. touchFlag becomes true after two seconds.
 */
using UnityEngine;

public class FairyMainControl : MonoBehaviour {
    public GameObject chestpos;
    public string type;
    public string value;
    public bool video;
    public GameObject routepath;
    private Vector3[] path;
    private float byebyetime;
    public bool touchFlag = false;
    private Vector3 byebyepos = Vector3.zero;
    private float touchWait = 2f;
	
	void Start () {
	
	}

    /// <summary>
    /// The route is the node list rotated to start at a random index: with 4 nodes and decidenum 1
    /// the order is 1,2,3,0; type "r" maps each index s to |s - 3|, giving 2,1,0,3, the rotation
    /// reversed.
    /// </summary>
    public void routedecide(string type = "d")
    {
        byebyetime = Random.Range(30, 46);
        byebyepos = this.transform.localPosition;
        byebyepos.x = 0;

        int Num = routepath.GetComponent<iTweenPath>().nodes.Count;
        int decidenum = Random.Range(0, Num);

        path = new Vector3[Num];
        for (int i = 0; i < Num; i++)
        {
            int setnum = i + decidenum;

            if (Num <= setnum)
            {
                setnum -= Num;
            }

            if (type == "r")
            {
                setnum -= Num - 1;
                setnum = Mathf.Abs(setnum);
            }

            path[i] = routepath.GetComponent<iTweenPath>().nodes[setnum];
        }

        iTween.MoveTo(this.gameObject, iTween.Hash("easetype", "easeInQuad", "path", path, "time", 10.5f,
            "oncompletetarget", this.gameObject, "oncomplete", "RouteProc", "islocal", true));
    }

    public void RouteProc()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("easetype", "linear", "path", path, "time", 9f,
            "looptype", "loop", "islocal", true));
    }
    
    public void EndProc()
    {
        Destroy(this.gameObject);
    }

    public void EndTweenProc()
    {
        // A large value keeps Update from restarting the exit tween every frame while it runs.
        byebyetime = 100;
        iTween.MoveTo(this.gameObject, iTween.Hash("easetype", "linear", "position", byebyepos, "time", 1f,
            "oncompletetarget", this.gameObject, "oncomplete", "EndProc", "islocal", true));
    }
	
	void Update () {

        if (byebyepos != Vector3.zero)
        {
            byebyetime -= Time.deltaTime;
            if (byebyetime <= 0f)
            {
                EndTweenProc();
            }
        }

        if (touchWait >= 0f)
        {
            touchWait -= Time.deltaTime;
        }
        else if (!touchFlag)
        {
            touchFlag = true;
        }
	}

}
