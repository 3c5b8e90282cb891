/*
 * Shows an artifact cut-in panel with the artifact's image and name, then hides it after 1.5
 * seconds, counted down in Update through the shared waittime field.
 */
using UnityEngine;

public class CutInEffectControl : MonoBehaviour {

    public static CutInEffectControl self;

	public GameObject ArtifactCutIn;
    public UnityEngine.UI.Image ArtifactImage;
	public UnityEngine.UI.Text ArtifactText;

	float waittime;

	public GameObject ErikaCutIn;
	public GameObject SakiCutIn;
	public GameObject AzusaCutIn;
	public GameObject RyouCutIn;

	public GameObject ErikaCutInUI;
	public GameObject SakiCutInUI;
	public GameObject AzusaCutInUI;
	public GameObject RyouCutInUI;

    void Awake(){
        self = this;

    }
	
    public void StartArtifactCutIn(MainGameControl.ArtifactMasterData dataM){
        // Turning the panel off before turning it on restarts it even while an earlier cut-in is
        // still showing.
        ArtifactCutIn.SetActive(false);
        ArtifactCutIn.SetActive(true);
                
        // artID is 1-based: artID 1 picks ArtifactImg[0].
        ArtifactImage.sprite = ImageDataBank.self.ArtifactImg[dataM.artID-1];
		ArtifactText.text = dataM.name;

        waittime = 1.5f;
    }

    void Start () {
		
    }
	
	void Update () {

		if(waittime > 0f){

			waittime -= 1f * Time.deltaTime;

			// Clamping to zero stops the countdown until the next StartArtifactCutIn.
			if(waittime <= 0f){
				ArtifactCutIn.SetActive(false);
				waittime = 0f;
			}
		}

	}
}
