using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HighScoresScript : MonoBehaviour
{
    public HighScoresScript()
    {
    }

    public virtual void Start()
    {
        // Seeds the table once: the "High Scores" flag stays 0 until this block writes it, so
        // existing scores are never overwritten.
        if (PlayerPrefs.GetInt("High Scores", 0) == 0)
        {
            // Default scores run downward from 1000 at Score1 to 100 at Score10.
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
        string str = null;
        // Slot 1 is the highest score; each score is followed by a newline.
        for (int i = 1; i <= 10; i++)
            str = (string)str + 
                RuntimeServices.UnboxInt32(PlayerPrefs.GetInt("Score" + i.ToString())) + "\n";
        return str;
    }

    public virtual bool AddScore(int score)
    {
        int num;
        num = default(int);
        bool flag = false;
        // Insertion by carrying: when score beats a slot it takes it and the displaced value moves
        // on, so 550 into 1000..100 lands at Score6 and 100 drops off the end.
        for (int i = 1; i <= 10; i++)
        {
            num = RuntimeServices.UnboxInt32(PlayerPrefs.GetInt(
                String.Concat(new object[]{"Score", i.ToString()})));
            if (score > num)
            {
                PlayerPrefs.SetInt(
                    String.Concat(new object[] {"Score", i.ToString()}), score);
                score = (int)num;
                flag = true;
            }
        }
        // True when the score entered the table at any slot.
        return flag;
    }

    public virtual void Main()
    {
    }
}
