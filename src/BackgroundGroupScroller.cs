/*
 * Builds and scrolls one looping parallax layer of tiled sprites for the stage. Start decides how
 * many tile slots reach the stage end sensor and fills a sprite history with random tiles and an
 * optional end tile. It then assigns the first ones to the child renderers and may generate
 * clouds. Each LateUpdate moves the layer against the camera's movement, scaled per axis. Any tile
 * that has left the view jumps to the opposite end of the row and takes the sprite recorded for
 * its new slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
public class BackgroundGroupScroller : MonoBehaviour {
    public enum LayerTypes { SKY, BACKGROUND, MIDGROUND, FRONTGROUND, };
    public Sprite[] Tiles;
    public LayerTypes layerType = LayerTypes.BACKGROUND;
    public float ScrollOffset = 1f;        // -> Defines the ratio at which moves on the X-axis relative to Camera movement
    public float VerticalOffset = 1f;      // -> Defines the ratio at which moves on the Y-axis relative to Camera movement

    public float TileSize = 11.7f;         // -> Defines the size of each individual tile    

    private Transform _target;
    private Vector3 _lastKnownPosition;
    private Vector3 _nextPosition;
    private Transform[] _tileObjects;
    private SpriteRenderer[] _tileSprites;
    private List<Sprite> _tileHistory;

    public Sprite EndTile = null;
    private Vector2 _endPosition;
    private float _startPosition;

    private bool _endTileDropped = false;    
    void Start () {
        _target = Camera.main.transform;
        _lastKnownPosition = _target.position;    // -> Defining _lastKnownPosition        
        _nextPosition = transform.position;
        
        _endPosition = GameObject.FindGameObjectWithTag("StageEndSensor").transform.position;

        _tileSprites = new SpriteRenderer[transform.childCount];
        _tileObjects = new Transform[transform.childCount];

        _tileHistory = new List<Sprite>();

        //Calculate number of tiles to generate until the endpoint
        float genRange = _endPosition.x * ScrollOffset - transform.position.x;
        // Example: an end sensor at x 200, ScrollOffset 0.5 and the layer at x 0 give a range of
        // 100. That is 8.55 tiles of 11.7, rounded up to gens 9, so the loop below records 10
        // sprites.
        int gens = Mathf.CeilToInt(genRange / TileSize);

        //Generate tile stack
        for (int i = 0; i <= gens; ++i)
        {

            // With an EndTile the last slot holds it; without one every slot is random. Only the
            // first childCount slots are applied now, and the rest wait in _tileHistory for
            // updateTileTexture.
            if (EndTile != null && i == gens)
            {
                _tileHistory.Add(EndTile);
            }
            else
            {                
                _tileHistory.Add(Tiles[UnityEngine.Random.Range(0, Tiles.Length)]);
            }
            //Assign Tile Sprites
            if (i < transform.childCount)
            {
                _tileObjects[i] = transform.GetChild(i);
                _tileSprites[i] = _tileObjects[i].GetComponent<SpriteRenderer>();
                _tileSprites[i].sprite = _tileHistory[i];
            }
        }

        Debug.Log(_tileHistory.Count);

        if (EndTile!=null)
        {
            // Places the layer origin gens tiles plus half a tile before the scaled end point.
            transform.position = new Vector3(_endPosition.x * ScrollOffset - (gens * TileSize)- TileSize/2f, transform.position.y, transform.position.z);
        }

        _startPosition = transform.position.x;

        

        //Generate Clouds for this layer
        var clouds = GetComponent<BackgroundClouds>();
        if (clouds != null)        
			clouds.GenerateClouds(GetComponentInParent<BackgroundColour>().Colour,_endPosition.x*ScrollOffset,transform, _tileSprites[0].sortingLayerName);             
    }
	
	// Update is called once per frame
	void LateUpdate () {
        // The layer shifts opposite to the camera's movement since the last frame, scaled by
        // ScrollOffset and VerticalOffset.
        float parallaxScale = (_target.position.x - _lastKnownPosition.x) * ScrollOffset;
        float verticalParallaxScale = (_target.position.y - _lastKnownPosition.y) * VerticalOffset; 
        var nextPosition = new Vector3(transform.position.x - parallaxScale, transform.position.y - verticalParallaxScale, transform.position.z);
        transform.position = nextPosition;

        //Update Tile Locations
        for (int i = 0; i < _tileObjects.Length; ++i)
        {
            var tile = _tileObjects[i];
            //Calculate potential shift position
            var tilePotentialShiftPosition = tile.position;
            float tileShiftX = parallaxScale > 0 ? tilePotentialShiftPosition.x + TileSize : tilePotentialShiftPosition.x - TileSize;
            var tileShiftPosition = new Vector3(tileShiftX, tilePotentialShiftPosition.y,tilePotentialShiftPosition.z);

            var tileViewportPosition = Camera.main.WorldToViewportPoint(tileShiftPosition);

            //Shift tile
            tilePotentialShiftPosition = tile.localPosition;
            // A tile is recycled only when the point one tile further in the scroll direction is
            // off the view. It then jumps by the whole row, childCount times TileSize, to the
            // other end.
            if (tileViewportPosition.x < 0 && parallaxScale>0)
            {                
                //Shift Tile Position
                tilePotentialShiftPosition.x += TileSize * (_tileObjects.Length);
                
				//Replace Sprite
				updateTileTexture(_tileSprites[i], tilePotentialShiftPosition.x); 
            }
            else if (tileViewportPosition.x>1 && parallaxScale<0)
            {                                
                //Shift Tile Position
                tilePotentialShiftPosition.x -= TileSize * (_tileObjects.Length);

				//Replace Sprite
				updateTileTexture(_tileSprites[i], tilePotentialShiftPosition.x);   
            }
            tile.localPosition = tilePotentialShiftPosition;
        }

        _lastKnownPosition = _target.position;        
    }

    void updateTileTexture(SpriteRenderer renderer, float tileposition)
    {        
        // The slot index comes from the tile's local x; for example, 35.1 over 11.7 gives slot 3.
        // Negative positions map to slot 0, and a slot beyond the history gets a new random sprite
        // that is appended to it.
        int id = Mathf.Max(0,Mathf.FloorToInt(tileposition / TileSize));
        Debug.Log("position : "+id);
        Sprite sprite;

        if (_tileHistory.Count > id)
        {
            sprite = _tileHistory[id];
        }else
        {            
            sprite = Tiles[UnityEngine.Random.Range(0, Tiles.Length)];
            _tileHistory.Add(sprite);
        }

        renderer.sprite = sprite;
    }
}
