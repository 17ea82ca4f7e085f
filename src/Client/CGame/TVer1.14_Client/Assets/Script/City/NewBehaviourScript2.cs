/*
 * Moves a sprite right at 0.35 units per second and fades it in at 0.5 per second once local x
 * passes 0. At x 1000 it returns to a random x from -1500 to -1001, at y 80, with alpha 0, and
 * waits 10 to 19 seconds.
 */
using UnityEngine;

public class NewBehaviourScript2 : MonoBehaviour {

    float startTime;
    UISprite sprite;
    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<UISprite>(); 
        startTime = Random.Range(1, 2) + Time.time;
    } 

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= startTime)
        {
            this.transform.Translate(Vector3.right * Time.deltaTime * 0.35f);
            // The reset runs before the fade-in check, so after a jump alpha stays 0 until x is
            // positive again.
            if (this.transform.localPosition.x >= 1000)
            {
                this.transform.localPosition = new Vector3(Random.Range(-1500, -1000), 80, 0);
                sprite.alpha = 0;
                startTime = Time.time + Random.Range(10, 20);
            }
            if (this.transform.localPosition.x > 0)
            {
                sprite.alpha += Time.deltaTime * 0.5f;
            }
        }
    }
}
