/*
 * Holds only data: a scene-set array of ally slot objects.
 */
using UnityEngine;

//仲間の配置（heroID-1 の順）
public class HeroPosScript : MonoBehaviour {

	public GameObject[] poslist;
}
