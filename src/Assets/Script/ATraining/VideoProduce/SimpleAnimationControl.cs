/*
 * Plays a keyframe animation in which frames holds key times in frame units. Each key's position,
 * rotation, scale and alpha come from parallel arrays and apply only when the key index is within
 * that array's length. Keys may also fire a message to eventReceiver, and loop restarts the whole
 * sequence.
 */
using UnityEngine;
using System.Collections;

public class SimpleAnimationControl : MonoBehaviour 
{
	public bool autoPlay = true;

	public int framesPerSecond;

	public int[] frames;

	public Vector3[] localPosition;

	public Vector3[] localEulerAngles;

	public Vector3[] localScale;

	public bool bySize;

	public float[] alpha;

	public GameObject eventReceiver;

	public string[] eventName;

	public bool loop;

	/// <summary>
	/// Holds the base scale for bySize and is captured on the first Play. A zero value means it is
	/// not yet captured, so later Play calls keep the first value.
	/// </summary>
	private Vector3 size;

	public void Start()
	{
		if(autoPlay)
		{
			Play();
		}
	}

	public void Play()
	{
		StopAllCoroutines();
		// Nothing plays when framesPerSecond is 0 or frames is empty, which also keeps
		// PlayAnimation from dividing by zero.
		if(framesPerSecond > 0 && frames.Length > 0)
		{
			if(size == Vector3.zero)
			{
				size = transform.localScale;
			}
			StartCoroutine(PlayAnimation());
		}
	}

	private IEnumerator PlayAnimation()
	{
		// The first key waits frames[0] frames: frames[0] = 6 at 12 fps waits 0.5 s.
		yield return new WaitForSeconds(1.0f / framesPerSecond * frames[0]);
		UIWidget mWidget = GetComponent<UIWidget>();
		for(int i = 0; i < frames.Length; i ++)
		{
			// The first key, and any key whose frame number does not exceed the previous one, is
			// applied at once with no wait.
			if(i == 0 || frames[i - 1] >= frames[i])
			{
				if(i < localPosition.Length)
				{
					transform.localPosition = localPosition[i];
				}
				if(i < localEulerAngles.Length)
				{
					transform.localEulerAngles = localEulerAngles[i];
				}
				if(i < localScale.Length)
				{
					if(bySize)
					{
						transform.localScale = new Vector3(size.x * localScale[i].x, size.y * localScale[i].y, size.z * localScale[i].z);
					}
					else
					{
						transform.localScale = localScale[i];
					}
				}
				if(i < alpha.Length)
				{
					if(mWidget != null)
					{
						mWidget.alpha = alpha[i];
					}
					foreach(UIWidget widget in GetComponentsInChildren<UIWidget>())
					{
						widget.alpha = alpha[i];
					}
				}
			}
			else
			{
				// Otherwise the animation steps one frame at a time from the previous key to this
				// one. For keys at frames 0 and 4, factor takes 0.25, 0.5, 0.75 and 1, with a
				// 1/fps wait after each step.
				for(int curFrame = frames[i - 1]; curFrame < frames[i];)
				{
					curFrame ++;
					float factor = (float)(curFrame - frames[i - 1]) / (frames[i] - frames[i - 1]);
					if(i < localPosition.Length)
					{
						transform.localPosition = Vector3.Lerp(localPosition[i - 1], localPosition[i], factor);
					}
					if(i < localEulerAngles.Length)
					{
						transform.localEulerAngles = Vector3.Lerp(localEulerAngles[i - 1], localEulerAngles[i], factor);
					}
					if(i < localScale.Length)
					{
						if(bySize)
						{
							transform.localScale = Vector3.Lerp(new Vector3(size.x * localScale[i - 1].x, size.y * localScale[i - 1].y, size.z * localScale[i - 1].z),
							  new Vector3(size.x * localScale[i].x, size.y * localScale[i].y, size.z * localScale[i].z), factor);
						}
						else
						{
							transform.localScale = Vector3.Lerp(localScale[i - 1], localScale[i], factor);
						}
					}
					if(i < alpha.Length)
					{
						if(mWidget != null)
						{
							mWidget.alpha = Mathf.Lerp(alpha[i - 1], alpha[i], factor);
						}
						foreach(UIWidget widget in GetComponentsInChildren<UIWidget>())
						{
							widget.alpha = Mathf.Lerp(alpha[i - 1], alpha[i], factor);
						}
					}
					yield return new WaitForSeconds(1.0f / framesPerSecond);
				}
			}
			if(i < eventName.Length && !string.IsNullOrEmpty(eventName[i]))
			{
				// Fires after each key finishes, passing this object as the argument;
				// DontRequireReceiver ignores a receiver that lacks the method.
				eventReceiver.SendMessage(eventName[i], gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		if(loop)
		{
			// A looped pass is a new coroutine, so it waits the frames[0] delay again.
			StartCoroutine(PlayAnimation());
		}
	}
}
