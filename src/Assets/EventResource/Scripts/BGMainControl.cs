/*
 * Keeps a reusable pool of copies of the bg3 prefab, parented under bg3trans. Start fills the pool
 * with five inactive copies. SearchUseBg3 activates and hands out the first inactive copy, so a
 * caller returns a copy just by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGMainControl : MonoBehaviour {
    public SpriteRenderer bg1;
    public SpriteRenderer bg2;
    public GameObject bg3;
    public Transform bg3trans;
    public SpriteRenderer[] bg4;
    public SpriteRenderer[] bg4a;
    public SpriteRenderer[] bg4b;
    public SpriteRenderer[] bg4c;
    public SpriteRenderer bg5;
    public List<GameObject> bg3List = new List<GameObject>();

    void Start () {
        CreateAllBg3Instantiate();
	}

    public void CreateAllBg3Instantiate()
    {
        for (int i = 0; 5 > i;i++)
        {
            GameObject obj = (GameObject)Instantiate(bg3, new Vector3(0f, 0f, 0f), Quaternion.Euler(Vector3.zero));
            obj.transform.SetParent(bg3trans);
            obj.SetActive(false);
            bg3List.Add(obj);
        }
    }

    /// <summary>
    /// When every pooled copy is active, a new one is made and added to bg3List, so the pool grows
    /// and later calls can reuse it.
    /// </summary>
    public GameObject SearchUseBg3()
    {
        foreach (GameObject item in bg3List)
        {
            if (!item.activeSelf)
            {
                item.SetActive(true);
                return item;
            }
        }

        GameObject objC = (GameObject)Instantiate(bg3, new Vector3(0f, 0f, 0f), Quaternion.Euler(Vector3.zero));
        objC.transform.SetParent(bg3trans);
        bg3List.Add(objC);
        return objC;
    }
	
	void Update () {
	
	}
}
