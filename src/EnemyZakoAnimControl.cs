/*
 * Shows only the face object at index on the linked EnemyZakoMain, hiding all its other face
 * objects first.
 */
using UnityEngine;

public class EnemyZakoAnimControl : MonoBehaviour {

    public GameObject EnemyZakoMainObject;

    public void ChangeFace(int index){

        foreach(GameObject tobj in EnemyZakoMainObject.GetComponent<EnemyZakoMain>().FaceSpriteObj){
            tobj.SetActive(false);
        }

        EnemyZakoMainObject.GetComponent<EnemyZakoMain>().FaceSpriteObj[index].SetActive(true);
    }
}
