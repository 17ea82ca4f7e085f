using Client;

using UnityEngine;

/// <summary>
/// Every Unity callback here is empty, so the component does nothing.
/// </summary>
public class ExchangeScript : MonoBehaviour
{
	void Start () 
    {

    }

    void OnApplicationQuit()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
