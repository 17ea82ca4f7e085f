// Stand-in for NGUI 2.x (NGUITools): helpers the scripts call.
using UnityEngine;

public static class NGUITools
{
    static AudioListener mListener;

    // The first component of type T on the object or on one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        // one the object or a parent holds, before a blank object is given one on demand
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is T) return (T)c;
            }
        }
        return go.GetComponent<T>();
    }

    // Plays the clip on the scene's audio listener (added to the main camera when there is none); null when nothing can play it.
    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null) return null;
        if (mListener == null)
        {
            mListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (mListener == null && Camera.main != null)
            {
                mListener = Camera.main.gameObject.AddComponent<AudioListener>();
            }
        }
        if (mListener == null || !mListener.gameObject.activeInHierarchy) return null;
        AudioSource source = mListener.GetComponent<AudioSource>();
        if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = 1f;
        source.Play();
        return source;
    }
}
