/*
 * Keeps a vertically scrolling backdrop made of prefab tiles stacked BackgroundHeight apart, with
 * no more than two tiles alive at once. Start and Reset each place two tiles, CheckBackground adds
 * the next tile above once the oldest is off-screen, and adding a tile removes the oldest when
 * more than two remain. _backgroundCount sets the height of the next tile and only goes back to
 * zero in Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour {

    static BackgroundManager _instance;
    public int BackgroundHeight;
    public GameObject BackgroundPrefab;
    private int _backgroundCount;
    private List<GameObject> _backgroundGameObjectList;
	// Use this for initialization
    private void Awake()
    {
        _instance = this;
    }
	void Start () {
        _backgroundGameObjectList = new List<GameObject>();
        _backgroundCount = 0;

        InstantiateBackground();
        InstantiateBackground();
	}
	    
    public static BackgroundManager Instance {get {return _instance;} }

    private void InstantiateBackground()
    {
        GameObject newBackground;

        // Tile n is placed at y = n * BackgroundHeight, so with a height of 10 the third tile
        // (count 2) goes to y = 20.
        newBackground = Instantiate(BackgroundPrefab, new Vector3(0, _backgroundCount*BackgroundHeight, 0),Quaternion.identity) as GameObject;
        newBackground.transform.parent = gameObject.transform;
        _backgroundGameObjectList.Add(newBackground);
        _backgroundCount++;

        Optimize();
    }

    private void Optimize()
    {
        // Because this runs after every add, the list holds at most two tiles: the oldest and the
        // one above it.
        if(_backgroundGameObjectList.Count >2)
        {
            Destroy(_backgroundGameObjectList[0]);
            _backgroundGameObjectList.RemoveAt(0);
        }
    }

    /// <summary>
    /// This needs Start to have filled the list, because index 0 on an empty list throws. For
    /// example, with tiles at 0 and 10, once tile 0 has no visible renderer, a tile is added at 20
    /// and the tile at 0 is destroyed.
    /// </summary>
    public void CheckBackground()
    {
        Renderer[] rendererList = _backgroundGameObjectList[0].GetComponentsInChildren<Renderer>();
        bool oneVisible = false;
        foreach(Renderer r in rendererList)
        {
            if(r.isVisible)
                oneVisible = true;
        }

        if(!oneVisible)
        {
            InstantiateBackground();
        }
    }

    public void Reset()
    {
        // Setting the count back to zero makes the rebuilt tiles start again at y = 0.
        _backgroundCount = 0;
        foreach(GameObject background in _backgroundGameObjectList)
        {
            Destroy(background);
        }
        _backgroundGameObjectList.Clear();

        InstantiateBackground();
        InstantiateBackground();
    }
}
