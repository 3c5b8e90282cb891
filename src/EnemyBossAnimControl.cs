/*
 * Switches the boss's visible face by hiding every face object on the linked EnemyBossMain, then
 * showing the one at index.
 */
using UnityEngine;

public class EnemyBossAnimControl : MonoBehaviour {

    public GameObject EnemyBossMainObject;

    public void ChangeFace(int index){
        // Does nothing when no main object is linked.
        if(EnemyBossMainObject != null){
            foreach(GameObject tobj in EnemyBossMainObject.GetComponent<EnemyBossMain>().FaceSpriteObj){
                tobj.SetActive(false);
            }
            EnemyBossMainObject.GetComponent<EnemyBossMain>().FaceSpriteObj[index].SetActive(true);
        }
    }
}
