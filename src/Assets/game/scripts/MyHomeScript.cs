using UnityEngine;

public class MyHomeScript : MonoBehaviour {

    public Transform MainPanel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Tracks MainPanel at two-thirds of its x, so 300 gives 200. The y and z values stay
        // fixed.
        if (transform.localPosition.x != MainPanel.localPosition.x/1.5f)
        {
            transform.localPosition = new Vector3(MainPanel.localPosition.x / 1.5f, 0f, 100f);
        }
	}
}
