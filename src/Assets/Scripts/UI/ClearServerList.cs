/*
 * Clears two server-list containers by destroying every child each time the component is enabled
 * or disabled. Reset links each container to its "Servers" child under "MyServers" and
 * "AllServers".
 */
using UnityEngine;

public class ClearServerList : MonoBehaviour
{

    public Transform MyServers;
    public Transform AllServers;

    void OnEnable()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and the index walk reaches every child.
        for (int i = 0; i < MyServers.childCount; i++)
        {
            Destroy(MyServers.GetChild(i).gameObject);
        }

        for (int i = 0; i < AllServers.childCount; i++)
        {
            Destroy(AllServers.GetChild(i).gameObject);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < MyServers.childCount; i++)
        {
            Destroy(MyServers.GetChild(i).gameObject);
        }

        for (int i = 0; i < AllServers.childCount; i++)
        {
            Destroy(AllServers.GetChild(i).gameObject);
        }
    }

    void Reset()
    {
        MyServers = this.transform.FindChild("MyServers").FindChild("Servers");
        AllServers = this.transform.FindChild("AllServers").FindChild("Servers");
    }
}
