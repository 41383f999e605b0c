/*
 * Counts podium landings, starting at zero; Awake makes the newest instance the one Instance
 * returns.
 */
using UnityEngine;

public class Podest : MonoBehaviour {

    static Podest _instance;
    private int _counter;

    private void Awake()
    {
        _instance = this;
    }

    public static Podest Instance { get { return _instance; } }

    public int Counter { get { return _counter; } }

    public void IncreaseCounter()
    {
        _counter++;
    }
}
