/*
 * Level select screen. On Awake it unlocks buttons up to one past the highest finished level,
 * hides their padlocks and colors their completion images. On Start it shows an interstitial ad,
 * and StartLevel loads the loading scene for an unlocked level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class levelController : MonoBehaviour {

    public Color enableColor, disableColor;
    public Color textColor_enable, textColor_disable;
    public List<levelButton> levelButtons = new List<levelButton>();
    private void Awake()
    {
        // GetMaxLevel runs before the check, which reads GameManager.Instance.max_level.
        SaveLoad.GetMaxLevel();
        CheckIfLevelIsOpened();  
       
    }
    private void Start()
    {
        advertController.ShowInterstitial();
    }
    public void StartLevel(int level)
    {
        SoundManager.Instance.efxSource.PlayOneShot(SoundManager.Instance.menuSound);
        // Levels are 1-based, so level 1 is levelButtons[0]. The menu sound plays even for a
        // locked level.
        if (!levelButtons[level-1].levelIsOpened)
            return;
        GameManager.Instance.level = level;
        SceneManager.LoadScene("loading");
    }
    public void CheckIfLevelIsOpened() {
        foreach (levelButton btn in levelButtons)
        {
            // With max_level 2, levels 1 to 3 open; nothing here closes a level again.
            if (btn.level <= GameManager.Instance.max_level+1)
            {
                btn.levelIsOpened = true;
            }
            if (btn.levelIsOpened)
            {
                btn.GetComponent<Button>().enabled = true;
                foreach(Transform child in btn.gameObject.transform)
                {
                    if (child.CompareTag("Padlock"))
                    {
                        child.GetComponent<Image>().enabled = false;
                    }
                }
                btn.percent_of_complete = SaveLoad.LoadPercentOfLevel(btn.level);
                // Completion is a count from 0 to 3 and colors that many images; any other value
                // leaves the images unchanged.
                switch (btn.percent_of_complete)
                {
                    case 0: break;
                    case 1:
                        btn.images[0].GetComponent<Image>().color = enableColor;
                        break;
                    case 2:
                        btn.images[0].GetComponent<Image>().color = enableColor;
                        btn.images[1].GetComponent<Image>().color = enableColor;
                        break;
                    case 3:
                        btn.images[0].GetComponent<Image>().color = enableColor;
                        btn.images[1].GetComponent<Image>().color = enableColor;
                        btn.images[2].GetComponent<Image>().color = enableColor;
                        break;
                }
            }
        }
    }
}
