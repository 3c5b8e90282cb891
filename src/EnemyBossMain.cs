/*
 * Holds the boss's animator and sprites; on Start, every sprite moves to the Boss sorting layer.
 */
using UnityEngine;

public class EnemyBossMain : MonoBehaviour {

	public Animator mainAnim;
	public SpriteRenderer[] allSprite;

    public GameObject[] FaceSpriteObj;

	public void PlayAnim(string animname){
		// Plays on layer 0 from normalized time 0, so the clip restarts even if it is already
		// playing.
		mainAnim.Play(animname, 0 ,0);
	}

	void Start () {
        Starting();
	}

    public void Starting(){
		SetSortingLayer("Boss");

    }

	public void SetSortingLayer(string lname){
		for(int i=0; i<allSprite.Length; ++i){
			allSprite[i].sortingLayerName = lname;
            // Opaque white clears any tint.
            allSprite[i].color = new Color(1,1,1,1);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
