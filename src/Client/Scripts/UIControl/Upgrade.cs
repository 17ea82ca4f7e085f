/*
 * Each time it is enabled, restarts both sprite animations and shows Back. It hides Back after 1.7
 * seconds and the whole object 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class Upgrade : MonoBehaviour
{
    void OnEnable()
    {
        transform.FindChild("Good").GetComponent<UISpriteAnimation>().Reset();
        transform.FindChild("Up/Up").GetComponent<UISpriteAnimation>().Reset();

        transform.FindChild("Back").gameObject.SetActive(true);

        StartCoroutine(UpgradeOpen());
    }

    IEnumerator UpgradeOpen()
    {
        yield return new WaitForSeconds(1.7f);
        transform.FindChild("Back").gameObject.SetActive(false);

        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }
}
