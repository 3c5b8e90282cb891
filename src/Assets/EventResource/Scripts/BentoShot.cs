/*
 * Throws a box along a parabola toward a randomised target on the right. StartAttack records the
 * spawn point on its first call, computes launch velocity in setParabola and marks the box
 * collectible. While shoot is set, FixedUpdate advances the motion, except while a video window is
 * open. It adds the box to a side's stock list as it crosses an x threshold. The first time it
 * reaches deletey it bounces and becomes uncollectible, and once it leaves the ±85 band ResetData
 * removes it from every list, restores its look and parks it inactive under DropItemStockParent.
 */
using UnityEngine;

public class BentoShot : MonoBehaviour {
    public bool GetOKFlag;
    public string shotMode = "right";
    public string type;
    public string value;
    public bool video;
    bool shoot = false;
    public Animator mainAnim;
    public AnimationClip[] AnimList;
    public GameObject BoxImage;
    public GameObject hitEffectObj;
    bool oncebounce = false;
    public GameObject[] particleObj;
    public Sprite firstImg;
    float rot = 0f;
    float t = 0f;
    float endX = 0, endY = 0, subx, suby, dy, rad;
    public float dx;
    float gadj = 0.2f;
    public float defg = -2.8f;
    float g = -2.8f;
    float dt = 0.005f;
    public float xlong = 1.8f;
    public float defrot = 25f;
    public float defadj = 15f;
    public float Minrandadj = -1f;
    public float Maxrandadj = 1f;
    public float angleplus = 45f;

    public float deletey = -0.8f;

    Vector2 startpos = Vector2.zero;

	void Start () {
	
	}

    public void StartAttack()
    {
        // A zero startpos means it has not been captured yet, so later launches reuse the first
        // spawn point.
        if (startpos == Vector2.zero)
        {
            startpos = this.transform.localPosition;
        }
        
        this.setParabola();

        shotMode = "right";
        mainAnim.Play(AnimList[0].name, 0, 0f);
        GetOKFlag = true;
    }

    public void ResetData()
    {
        // Skips the reset when neither flag is set, for example for a box that was never launched
        // or was already reset after bouncing.
        if (!oncebounce && !GetOKFlag)
        {
            return;
        }

        // The box is removed from all three lists because it may have been added to either side's
        // list during flight.
        FieldMainControl.self.BentoBoxObjStock.Remove(this.gameObject);
        FieldMainControl.self.MainAzusaScript.BentoXminusObjStock.Remove(this.gameObject);
        FieldMainControl.self.MainSakiScript.BentoXplusObjStock.Remove(this.gameObject);
        shoot = false;
        numReset();
        oncebounce = false;
        transform.localPosition = startpos;
        this.gameObject.SetActive(false);
        this.gameObject.transform.SetParent(FieldMainControl.self.DropItemStockParent);
        for (int i = 0; i < particleObj.Length; i++)
        {
            particleObj[i].SetActive(true);
        }

        BoxImage.GetComponent<SpriteRenderer>().sprite = firstImg;
        BoxImage.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    public void numReset()
    {
        g = defg;
        // dt must go back to 0.005 because setParabola multiplies it in place. Without this, each
        // launch would compound the factor.
        dt = 0.005f;
        rot = 0f;
        t = 0f;
        endX = 0f;
        endY = 0f;
        subx = 0f;
        suby = 0f;
        dx = 0f;
        dy = 0f;
        rad = 0f;
    }

	void FixedUpdate () {

        if (shoot)
        {
            if (AdfurikunControl.self.VideoWindowView)
            {
                return;
            }

            //本体の進行方向に速力を足す
            this.dy += g * dt;
            // dx stays fixed per step and is scaled by xlong, while dy gains g·dt each step, which
            // traces the parabola.
            float x = transform.position.x + (dx * xlong);
            float y = transform.position.y + dy;
            transform.position = new Vector2(x, y);

            // Changing shotMode on crossing means the box is added to the list only once.
            if (transform.localPosition.x > -20 && shotMode == "right")
            {
                shotMode = "rightdown";
                FieldMainControl.self.MainSakiScript.BentoXplusObjStock.Add(this.gameObject);
            }
            else if (transform.localPosition.x < 20 && shotMode == "saki")
            {
                shotMode = "leftdown";
                FieldMainControl.self.MainAzusaScript.BentoXminusObjStock.Add(this.gameObject);
            }

            if (transform.localPosition.y < deletey)
            {
                if (hitEffectObj != null)
                {
                    hitEffectObj.transform.position = transform.position;
                    hitEffectObj.SetActive(true);
                }
                // On the floor, dy is zeroed and dx shrinks by 5% per step, so the box slides to a
                // stop. Only the first contact plays the bounce clip, hides the particles and
                // triggers the miss motion.
                dx *= 0.95f;
                dy = 0f;

                transform.localPosition = new Vector2(transform.localPosition.x, deletey);
                transform.localRotation = Quaternion.identity;

                if (!oncebounce)
                {
                    GetOKFlag = false;
                    oncebounce = true;
                    mainAnim.Play(AnimList[2].name, 0, 0f);
                    for (int i = 0; i < particleObj.Length; i++)
                    {
                        particleObj[i].SetActive(false);
                    }
                    if (video)
                    {
                        AdfurikunControl.self.RewardBentoFlying = false;
                    }
                    FieldMainControl.self.MainSakiScript.BentoMissMotion();
                }
            }

            if (transform.localPosition.x < -85 || transform.localPosition.x > 85)
            {
                // Leaving the band between -85 and 85 returns the box to the stock.
                ResetData();
            }
        }
	}

    public void setParabola()
    {
        shoot = true;
        rot = defrot;

        g = defg;
        // With defaults, 0.005 × 40 × 0.2 gives 0.04.
        dt *= 40 * gadj;

        float p = 0.5f;
        //行き先の位置決め
        float randadj = defadj;
        randadj += Random.Range(Minrandadj, Maxrandadj);

        // p starts at 0.5, so the else branch always runs. With defaults, p ranges from 15.5 to
        // 16.5 and endX from 62 to 66, so the angle becomes -(90 - 25) - 45 = -110.
        if (p < 0)
        {
            p -= randadj;
        }
        else
        {
            p += randadj;
        }

        endX = p * 4;
        endY = 0;

        float angle = 0f;
        if (endX < 0)
        {
            rot *= -1;
            angle = 90f + rot;
            angle += angleplus;
        }
        else
        {
            angle = (90f - rot) * -1;
            angle -= angleplus;
        }
        //移動時間・移動量・位置の変更量の算出
        rad = rot * Mathf.PI / 180;
        subx = endX - transform.position.x;
        suby = endY - transform.position.y;

        // t is the step count at which a launch slope of tan(rad) reaches the target, from suby =
        // subx·tan(rad) + g·dt·t²/2. Abs keeps Sqrt defined. Because FixedUpdate scales dx by
        // xlong, the real horizontal reach is xlong × subx.
        t = -(2f * subx * Mathf.Sin(rad)) / (Mathf.Cos(rad) * g * dt) + 2 * suby / (g * dt);
        t = Mathf.Sqrt(Mathf.Abs(t));

        dx = subx / t;
        dy = (dx / Mathf.Cos(rad)) * Mathf.Sin(rad);
        // The rotation only tilts the box visually and does not affect the motion values.
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }
}
