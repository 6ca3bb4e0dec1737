/*
 * An empty component with no fields or behavior of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSceneController : MonoBehaviour {

	
}
