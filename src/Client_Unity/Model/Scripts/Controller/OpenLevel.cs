/*
 * Holds a level number in the inspector-visible field openLevel.
 */
using UnityEngine;

public class OpenLevel : MonoBehaviour {

    public int openLevel;
}
