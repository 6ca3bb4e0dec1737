using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
    public Image healthUI;
    

	// Use this for initialization
	void Start () {
		
	}
	
	public void UpdateUI () {
        // Health on a 0 to 100 scale maps to fill 0 to 1.
        healthUI.fillAmount = SceneController.Instance._playerController.health * 0.01f;
    }
}
