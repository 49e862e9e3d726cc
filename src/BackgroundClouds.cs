/*
 * Scatters cloud sprites along a background layer up to a given x position, choosing the prefab
 * set by time of day. BackgroundGroupScroller calls GenerateClouds once at Start with the layer's
 * end point, container and sorting layer, so the clouds are parented to and move with that layer.
 */
using UnityEngine;

public class BackgroundClouds : MonoBehaviour {
    public enum TimesOfDay { NIGHT, DAWN, DUSK };

    public GameObject[] CloudsDawn;
    public GameObject[] CloudsNight;
    public GameObject[] CloudsDusk;
    public SortingLayer Layer;
    public float MinHeight = 3.5f;
    public float MaxHeight = 10f;
    public float MinDistance = 10.0f;
    public float MaxDistance = 20.0f;

	public void GenerateClouds(BackgroundColour.Colours timeOfDay, float endPoint, Transform parentContainer, string sortingLayerName){
        GameObject[] cloudPrefabs = CloudsNight;
        // Night is the default; any value other than DUSK or DAWN keeps the night prefabs.
        switch(timeOfDay){
            
            case BackgroundColour.Colours.DUSK:
                cloudPrefabs = CloudsDusk;            
                break;

            case BackgroundColour.Colours.DAWN:
                cloudPrefabs = CloudsDawn;            
                break;
        }

        float xPosition = Random.Range(MinDistance, MaxDistance);
        // The gap is drawn anew between MinDistance and MaxDistance each time; with the defaults
        // and an end point of 100, from 4 to 9 clouds are placed. Each gets a random prefab, a
        // random height and a uniform scale of 0.5 to 0.8.
        while (xPosition < endPoint){

            var cloudObject = Instantiate(cloudPrefabs[Random.Range(0,cloudPrefabs.Length)]);
            cloudObject.transform.position = new Vector3(xPosition, Random.Range(MinHeight, MaxHeight), transform.position.z);
            cloudObject.transform.parent = parentContainer;

            float scaleMultiplier = Random.Range(0.5f,0.8f);
            cloudObject.transform.localScale = new Vector3(scaleMultiplier, scaleMultiplier, scaleMultiplier);

            var spriteRenderer = cloudObject.GetComponent<SpriteRenderer>();        
            spriteRenderer.sortingLayerName = sortingLayerName; 
            // Order -1 draws the clouds behind tiles of the same sorting layer that use order 0 or
            // above.
            spriteRenderer.sortingOrder = -1;
            
            xPosition += Random.Range(MinDistance, MaxDistance);
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
}
