/*
 * Moves a sprite right at 0.3 units per second. Once local x passes 0, it fades out at 1.2 per
 * second. When it is nearly invisible, it jumps back to a random x from -1500 to -1001 at full
 * alpha and waits 10 to 19 seconds.
 */
using UnityEngine;

public class NewBehaviourScript1 : MonoBehaviour {

    float startTime;
    UISprite sprite;
	// Use this for initialization
	void Start () {
        sprite = GetComponent<UISprite>();
        // The integer overload of Random.Range excludes its maximum, so this first delay is always
        // 1 second.
        startTime = Random.Range(1, 2) + Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        if (Time.time >= startTime)
        {
            this.transform.Translate(Vector3.right * Time.deltaTime * 0.3f);
            if (this.transform.localPosition.x > 0)
            {
                sprite.alpha -= Time.deltaTime * 1.2f;
                if (sprite.alpha <= 0.01f)
                {
                    startTime = Time.time + Random.Range(10, 20);
                    this.transform.localPosition = Vector3.right * Random.Range(-1500, -1000);
                    sprite.alpha = 1;
                }
            }
        }
	}
}
