/*
 * Holds only data: links one placed ally slot to its attack script.
 */
using UnityEngine;

//仲間の配置1つ分
public class HeroPrefabScript : MonoBehaviour {

	public int heroId;
	public HeroMainScript mainScript;
}
