/*
 * Handles a dropped relic or gem, chosen by type. While it falls its x is kept within ±70, and it
 * freezes on its second collision. GetDropItem flies it to a UI position, and so does
 * AllRelicPickUp or AllGemPickUp after five seconds with the collider on. TestProc then refreshes
 * the matching UI and hides the item via FieldMainControl.CoinDestroyToHide.
 */
using UnityEngine;

public class DropItemOtherScript : MonoBehaviour {

    public string type = string.Empty;

    public long getnum;
    float autogettime;
    int boundCnt;

	void Start () {
	
	}

    public void GetDropItem(Vector3 uipos)
    {
        autogettime = 0f;
        //SE
        SEControl.self.FrontSEPlay(3);

        if (type == "relic")
        {
            MainUI.self.RelicViewCheck();
        }
        else if (type == "gem")
        {
            MainUI.self.GemViewCheck();
        }

        // iTween calls TestProc by name on this object when the 0.6 second tween ends.
        iTween.MoveTo(this.gameObject, iTween.Hash("easetype", "easeInQuad", "position", uipos, "time", 0.6f,
        "oncompletetarget", this.gameObject, "oncomplete", "TestProc"));

        // Turning off the collider stops the Update pickup timer and further collisions during the
        // flight.
        this.GetComponent<BoxCollider2D>().enabled = false;
    }

    void TestProc()
    {
        if (type == "relic")
        {
            MainGameControl.self.ConvertAndSetUIArtifact(MainGameControl.self.artifact);
        }
        else if (type == "gem")
        {
            MainGameControl.self.ConvertAndSetUIGem(MainGameControl.self.gem);
        }

        // Resetting kinematic, collider and counters readies the hidden object to fall and bounce
        // afresh if it is shown again.
        this.GetComponent<Rigidbody2D>().isKinematic = false;
        this.GetComponent<BoxCollider2D>().enabled = true;
        this.gameObject.SetActive(false);
        autogettime = 0f;
        boundCnt = 0;
        FieldMainControl.self.CoinDestroyToHide(this.gameObject);
    }
	
	void FixedUpdate () {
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
                if (type == "relic")
                {
                    FieldMainControl.self.AllRelicPickUp();
                }
                else if (type == "gem")
                {
                    FieldMainControl.self.AllGemPickUp();
                }
                autogettime = 0f;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        boundCnt++;
        // The first contact is only counted, letting the item bounce once.
        if (boundCnt >= 2)
        {
            this.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            this.GetComponent<Rigidbody2D>().isKinematic = true;
            this.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

}
