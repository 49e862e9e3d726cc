/*
 * Sets the main camera's clear colour once at Start from the chosen time of day, with DAWN and
 * DUSK sharing one colour. BackgroundGroupScroller reads Colour from a parent to pick cloud
 * prefabs.
 */
using UnityEngine;

public class BackgroundColour : MonoBehaviour {

    public enum Colours { NIGHT, DAWN, DUSK };
    public Colours Colour;

	// Use this for initialization
	void Start () {
        switch (Colour) { 
             case Colours.DAWN:
                 Camera.main.backgroundColor = new Color32(164,176,252,1);
                 break;
            case Colours.DUSK:
                Camera.main.backgroundColor = new Color32(164,176,252,1);
                break;
             case Colours.NIGHT:
                Camera.main.backgroundColor = new Color32(135,125,247,1);
                break;

        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
