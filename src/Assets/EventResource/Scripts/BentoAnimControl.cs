/*
 * Passes mainObj to PutBento on the shared FieldMainControl instance.
 */
using UnityEngine;

public class BentoAnimControl : MonoBehaviour {

    public GameObject mainObj;

	public void BentoShot()
    {
        FieldMainControl.self.PutBento(mainObj);
    }
}
