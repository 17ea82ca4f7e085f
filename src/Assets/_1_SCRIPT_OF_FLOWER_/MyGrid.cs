/*
 * Lays out the children in one row: each child's name is parsed as an integer, the names are
 * sorted ascending, and the i-th is placed at x = i * cellWidth, so every child name must be an
 * integer string.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGrid : MonoBehaviour {

    public float cellWidth;

    List<int> namelist = new List<int>();

	// Use this for initialization
	void Start () {
	
	}

    public void GoPosition()
    {
        namelist.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            namelist.Add(int.Parse(transform.GetChild(i).name));
        }
        namelist.Sort();
        for (int i = 0; i < namelist.Count; i++)
        {
            transform.FindChild(namelist[i].ToString()).localPosition = new Vector3(i * cellWidth, 0, 0);

        }
    }
}
