/*
 * Makes the object bounce vertically in a repeating cycle. OnEnable sets local Y to 0 and
 * schedules Play to run every 0.01 s after delayTime. Play steps Y through 0, 6, 10, 4 and 0 in
 * 0.08 s slots, timed from the cycle's first tick. It then restarts itself after 0.65 s. timeCount
 * holds the cycle's start time, and 0 means the cycle has not started.
 */
using UnityEngine;

public class FontAnimation : MonoBehaviour
{
    public float delayTime;
    private float timeCount;

    void OnEnable()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
        timeCount = 0;
        InvokeRepeating("Play", delayTime, 0.01f);
    }

    void Play()
    {
        // A zero timeCount marks a fresh cycle, so the first tick records the start time.
        if (timeCount <= 0)
        {
            timeCount = Time.time;
        }

        if (Time.time - timeCount < 0.08f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
        }
        else if (Time.time - timeCount < 0.16f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 6f, transform.localPosition.z);
        }
        else if (Time.time - timeCount < 0.24f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 10f, transform.localPosition.z);
        }
        else if (Time.time - timeCount < 0.32f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 4f, transform.localPosition.z);
        }
        else if (Time.time - timeCount < 0.4f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
        }
        else
        {
            // Clearing timeCount makes the rescheduled cycle take its own start time. For example,
            // the cycle ends at 0.4 s and the next starts 0.65 s later.
            timeCount = 0;
            CancelInvoke("Play");
            InvokeRepeating("Play", 0.65f, 0.01f);
        }
    }

    void OnDisable()
    {
        CancelInvoke("Play");
    }
}
