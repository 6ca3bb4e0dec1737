/*
 * Two handlers that set a text label to a pressed or a not-pressed message.
 */
using UnityEngine;

using UnityEngine.UI;

public class MyButton : MonoBehaviour {

	public Text text;

	public void Pressed() {
		text.text = "Нажата";
	}

	public void isNotPressed() {
		text.text = "Не Нажата";
	}
}
