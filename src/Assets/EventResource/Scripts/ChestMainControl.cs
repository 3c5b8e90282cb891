/*
 * Reacts to a 2D collision: a "coin" chest spawns ten coins through FieldMainControl. The chest
 * then freezes, turns off its collider and is destroyed one second later by the Update timer.
 */
using UnityEngine;

public class ChestMainControl : MonoBehaviour {
    public string type;
    public string value;
    public bool video;
    private float deletetime;
    /// <summary>
    /// Zero means no countdown; the collision handler sets it to 1 to start removal.
    /// </summary>
    private float deletetimeMax = 0f;

	void Start () {
	
	}
	
	void Update () {
        if (deletetimeMax > 0f)
        {
            deletetime += Time.deltaTime;
            if (deletetime > deletetimeMax)
            {
                Destroy(this.gameObject);
            }
        }
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (type == "coin")
        {
            BigCalNum num = new BigCalNum(value);
            // The result is passed unchanged to each of the ten CreateCoin calls below.
            num *= (MainGameControl.self.gameCalParaData.ChestGoldUp + 1) ;
            num = num.division(new BigCalNum(10d, 0));

            for (int i = 0; i < 10; i++) { 
                FieldMainControl.self.CreateCoin(num, this.transform.localPosition);
            }
        }
        else if (type == "skill1")
        {

        }

        this.GetComponent<Rigidbody2D>().isKinematic = true;
        this.GetComponent<BoxCollider2D>().enabled = false;
        deletetimeMax = 1f;
    }
}
