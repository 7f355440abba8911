/*
 * Keeps a ten-entry high score table in PlayerPrefs under keys "Score1" to "Score10", highest
 * first. Start seeds it once, and AddScore inserts a new score by shifting the lower entries down.
 */
using System;
using UnityEngine;

[Serializable]
public class HighScoresScript : MonoBehaviour
{
    public virtual void Start()
    {
        // The "High Scores" flag records that seeding is done, so the defaults 1000, 900 … 100 are
        // written only while the flag is still 0.
        if (PlayerPrefs.GetInt("High Scores", 0) == 0)
        {
            for (int i = 1; i <= 10; i++)
                PlayerPrefs.SetInt("Score" + i.ToString(), (11 - i) * 100);
            PlayerPrefs.SetInt("High Scores", 1);
        }
    }

    public virtual void Update()
    {
    }

    public virtual string GetHighScores()
    {
        string scores = null;
        for (int i = 1; i <= 10; i++)
            scores += PlayerPrefs.GetInt("Score" + i.ToString()) + "\n";
        return scores;
    }

    public virtual bool AddScore(int score)
    {
        bool enteredTable = false;
        // A displaced entry carries on down the table. With 1000, 900, 800 … and a score of 950,
        // slot 2 becomes 950, slot 3 becomes 900, and so on, and the old 100 drops off the end.
        for (int i = 1; i <= 10; i++)
        {
            int slotScore = PlayerPrefs.GetInt("Score" + i.ToString());
            if (score > slotScore)
            {
                PlayerPrefs.SetInt("Score" + i.ToString(), score);
                score = slotScore;
                enteredTable = true;
            }
        }
        return enteredTable;
    }
}
