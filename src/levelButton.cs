/*
 * Level select button that holds its level number, unlock flag and star images; Start loads the
 * level's stored completion.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class levelButton : MonoBehaviour {
    public int percent_of_complete;
    public bool levelIsOpened;
    public int level;
    public List<Image> images = new List<Image>();
	// Use this for initialization
	void Start () {
        percent_of_complete = SaveLoad.LoadPercentOfLevel(level);
	}
	
}
