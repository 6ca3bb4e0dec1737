/*
 * Holds one integer on a game object for other code to read.
 */
using UnityEngine.UI;
using UnityEngine;

public class Item : MonoBehaviour {

    public int item;
}
