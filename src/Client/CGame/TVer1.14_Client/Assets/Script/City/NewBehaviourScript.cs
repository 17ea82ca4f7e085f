/*
 * Makes a sprite twinkle. Each cycle waits a random 0 to 2 seconds, then raises alpha by 1 per
 * second until it reaches 0.99. Alpha then falls until it is at most 0.01, is set to exactly 0,
 * and the cycle restarts.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

    UISprite star;

    bool isShining = false;
    bool bedark = false;

    float startTime = 0;

	// Use this for initialization
	void Start () {
        star = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
        if (!isShining)
        {
            startTime = Time.time + Random.Range(0, 2.0f);
            isShining = true;
        }
        else if (Time.time > startTime)
        {
            if (!bedark)
            {
                star.alpha += 1.0f * Time.deltaTime;
                if (star.alpha >= 0.99f)
                    bedark = true;
            }
            else
            {
                star.alpha -= 1.0f * Time.deltaTime;
                // A fade-in takes about one second, and so does a fade-out.
                if (star.alpha <= 0.01f)
                {
                    star.alpha = 0.0f;
                    bedark = false;
                    startTime = Time.time + Random.Range(0, 2.0f);
                    isShining = false;
                }
            }
        }
	}
}
