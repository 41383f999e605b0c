/*
 * Keeps the score, starting at zero and rising by one per call; Awake makes the newest instance
 * the one Instance returns.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    static ScoreManager _instance;
    private int _score;

    private void Awake()
    {
        _instance = this;
    }

    public static ScoreManager Instance { get { return _instance; } }

    public int Score { get { return _score; } }

    public void IncreaseScore()
    {
        _score++;
    }
}
