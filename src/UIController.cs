using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
    public Image healthUI;
    

	// Use this for initialization
	void Start () {
		
	}
	
	public void UpdateUI () {
        // Unity clamps fillAmount to the 0..1 range.
        healthUI.fillAmount = SceneController.Instance._playerController.health;
    }
}
