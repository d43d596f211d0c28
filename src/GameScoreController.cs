/*
 * Accumulates hit-timing tallies and per-technique score pairs for one play session. The
 * constructor and ResetValues start every count at zero. LogValues writes the six timing counters,
 * but not the technique pairs, to PrivariaLogger.
 */
using UnityEngine;

public class GameScoreController
{
    public int maxCombo;
    public int great;
    public int good;
    public int early;
    public int late;
    public int miss;

    public GameScoreInfo chords;
    public GameScoreInfo hammerOns;
    public GameScoreInfo pullOffs;
    public GameScoreInfo slides;
    public GameScoreInfo bends;

    public GameScoreController()
    {
        ResetValues();
    }

    public void LogValues()
    {
        PrivariaLogger.Log("Max Combo: " + maxCombo);
        PrivariaLogger.Log("Great: " + great);
        PrivariaLogger.Log("Good: " + good);
        PrivariaLogger.Log("Early: " + early);
        PrivariaLogger.Log("Late: " + late);
        PrivariaLogger.Log("Miss: " + miss);
    }

    public void ResetValues()
    {
        maxCombo = 0;
        great = 0;
        good = 0;
        early = 0;
        late = 0;
        miss = 0;

        // Assigning fresh default structs resets both the score and the total of each technique to
        // zero.
        chords = new GameScoreInfo();
        hammerOns = new GameScoreInfo();
        pullOffs = new GameScoreInfo();
        slides = new GameScoreInfo();
        bends = new GameScoreInfo();
    }
}
