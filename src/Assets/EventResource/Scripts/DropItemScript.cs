/*
 * Handles a dropped coin that carries getcoinnum. Collecting it shows the amount as text, spawns
 * effect 0 and flies the coin to a UI position. EndProc then adds the amount through
 * MainGameControl.GetCoin and hides the coin via FieldMainControl.CoinDestroyToHide. Its physics
 * match DropItemOtherScript: x is kept within ±70, and it freezes on its second collision.
 */
using UnityEngine;

public class DropItemScript : MonoBehaviour {
    public BigCalNum getcoinnum = new BigCalNum(0, 0);
    float autogettime;
    int boundCnt;

	void Start () {
	
	}

    public void GetDropItem(Vector3 uipos)
    {
        //SE
        SEControl.self.FrontSEPlay(3);
        MainUI.self.SetDropText(BigCalNum.ConvertString(getcoinnum), this.transform.position);
        Vector3 putpos = this.transform.position;
        // Z is zeroed so the effect is placed on the z = 0 plane whatever the coin's depth.
        putpos.z = 0f;
        FieldMainControl.self.PutEffectInst(0, putpos);

        iTween.MoveTo(this.gameObject, iTween.Hash("easetype", "linear", "position", uipos, "time", 0.6f,
        "oncompletetarget", this.gameObject, "oncomplete", "EndProc"));

        this.GetComponent<BoxCollider2D>().enabled = false;
    }

    //iTween用お約束
    public void EndProc()
    {
        MainGameControl.self.GetCoin(getcoinnum);

        this.GetComponent<Rigidbody2D>().isKinematic = false;
        this.GetComponent<BoxCollider2D>().enabled = true;
        this.gameObject.SetActive(false);
        autogettime = 0f;
        boundCnt = 0;
        FieldMainControl.self.CoinDestroyToHide(this.gameObject);
    }

    void FixedUpdate()
    {
        if (!GetComponent<Rigidbody2D>().isKinematic)
        {
            Vector3 clampPos = transform.localPosition;
            clampPos.x = Mathf.Clamp(clampPos.x, -70, 70);
            transform.localPosition = clampPos;
        }
    }

    void Update()
    {
        if (GetComponent<BoxCollider2D>().enabled)
        {
            autogettime += Time.deltaTime;
            if (autogettime > 5f)
            {
                // After five seconds with the collider on, the coin collects itself toward the
                // coin icon position; GetDropItem then disables the collider, which ends this
                // timer.
                GetDropItem(FieldMainControl.self.DropIconPosCal("coin"));
                autogettime = 0f;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        boundCnt++;
        if (boundCnt >= 2)
        {
            this.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            this.GetComponent<Rigidbody2D>().isKinematic = true;
            this.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

}
