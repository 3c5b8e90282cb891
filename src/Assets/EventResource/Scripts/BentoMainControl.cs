/*
 * Moves a character along a route in three phases. In phase one it walks right from the route's
 * start point at 0.5 units per frame until it passes the trigger point. In phase two it waits
 * three seconds. In phase three it flips horizontally, walks left until it is back past the start
 * point, and then destroys itself. On every frame it also shows or hides the skillOnOffObj objects
 * to match another script's skill4Flag.
 */
using UnityEngine;

public class BentoMainControl : MonoBehaviour {
    public string type;
    public string value;
    public bool video;
    public Animator mainAnim;
    public AnimationClip[] animList;
    private BentoRouteScript RouteSC;
    private int phase = 0;
    private float phasecnt = 0f;
    public GameObject BentoShotPosObj;
    public GameObject[] skillOnOffObj;

    /// <summary>
    /// RouteSC must already be set, which Start does before calling this.
    /// </summary>
    public void StartFunc()
    {
        Vector3 pos = RouteSC.startpos.transform.localPosition;
        transform.localPosition = pos;
        mainAnim.Play(animList[2].name, 0, 0f);
        phase = 1;
    }

    void Start()
    {
        RouteSC = FieldMainControl.self.BentoRouteGroup.GetComponent<BentoRouteScript>();
        StartFunc();
    }
	
	void Update () {
        if (SkillMainControl.self.ErikaScript.skill4Flag)
        {
            // Only element 0 is checked, so the array is toggled only when that object's state
            // disagrees with the flag.
            if (!skillOnOffObj[0].activeSelf)
            {
                for (int i = 0; i < skillOnOffObj.Length; i++)
                {
                    skillOnOffObj[i].SetActive(true);
                }
            }
        }
        else if (!SkillMainControl.self.ErikaScript.skill4Flag && skillOnOffObj[0].activeSelf)
        {
            for (int i = 0; i < skillOnOffObj.Length; i++)
            {
                skillOnOffObj[i].SetActive(false);
            }
        }

        if (phase == 1)
        {
            Vector3 tmppos = transform.localPosition;
            // The step is fixed per frame rather than scaled by Time.deltaTime, so walking speed
            // follows the frame rate.
            tmppos.x += 0.5f;
            transform.localPosition = tmppos;
            if (tmppos.x > RouteSC.triggerpos.transform.localPosition.x)
            {
                phase = 2;
                mainAnim.Play(animList[3].name, 0, 0f);
                phasecnt = 3.0f;
            }
        }
        else if (phase == 2)
        {
            // Counts down the 3 seconds set when entering phase 2, using real elapsed time.
            phasecnt -= Time.deltaTime;
            if (phasecnt <= 0f)
            {
                phase = 3;
                mainAnim.Play(animList[4].name, 0, 0f);
                Vector3 scale = transform.localScale;
                // Negating scale.x mirrors the sprite so it faces left for the return walk.
                scale.x *= -1;
                transform.localScale = scale;
            }
        }
        else if (phase == 3)
        {
            Vector3 tmppos = transform.localPosition;
            tmppos.x -= 0.5f;
            transform.localPosition = tmppos;
            if (tmppos.x < RouteSC.startpos.transform.localPosition.x)
            {
                Destroy(this.gameObject);
            }
        }
	}
}
