/*
 * Keeps both players' point totals in a single instance reachable through the static scoreHolder,
 * which survives scene loads.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    public int p1Score;
    public int p2Score;

    public static ScoreManager scoreHolder = null;

    void Start()
    {
        // A second copy destroys itself, so the first instance and its totals persist.
        if(scoreHolder != null)
        {
            Destroy(gameObject);
        }

        else
        {
            scoreHolder = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void resetScore()
    {
        p1Score = 0;
        p2Score = 0;
    }

    public void addScore(string player)
    {
        // Any string other than P1 or P2 changes no score.
        if(player == "P1")
        {
            p1Score += 1;
            Debug.Log("P1 Point SM");
        }
        else if(player == "P2")
        {
            p2Score += 1;
            Debug.Log("P2 Point SM");
        }
    }

    public int getP1Score()
    {
        return p1Score;
    }

    public int getP2Score()
    {
        return p2Score;
    }
}
