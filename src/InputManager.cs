/*
 * Reads input every frame, unless BlockInputs is set. On Escape it calls moveTaskToBack(true) on
 * the current Android activity through Unity's Java bridge, which sends the app to the background.
 * Other scripts reach the component through Instance, which is set in Awake.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    static InputManager _instance;
    private bool _blockInputs;
    public InputManager()
    {
       
    }


	void Start () {
	
	}

    private void Awake()
    {
        _instance = this;
    }

    public static InputManager Instance { get { return _instance; } }

    public bool BlockInputs { get { return _blockInputs;} set { _blockInputs = value; } }
	
	// Update is called once per frame
	void Update () {

        if(_blockInputs)
            return;
        

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call<bool>("moveTaskToBack", new object[1] { true });
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            



        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            


        }
	
	}
}
