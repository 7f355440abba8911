using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class JunkParticlesScript : MonoBehaviour
{
    private GUIStyle style;

    private int points;

    private float timeRemaining;

    private GameObject spawner;

    private bool levelUp;

    public JunkParticlesScript()
    {
        timeRemaining = 3f;
    }

    public virtual void Start()
    {
        style = new GUIStyle(((JunkSpawnerScript)GameObject.FindWithTag("Respawn")
            .GetComponent(typeof(JunkSpawnerScript))).style);
        style.alignment = TextAnchor.UpperCenter;
        spawner = GameObject.FindWithTag("Respawn");
    }

    public virtual void Update()
    {
        // The object lives 3 seconds, then destroys itself.
        timeRemaining -= Time.deltaTime;
        if (!(timeRemaining > 0))
            Destroy(gameObject);
        if (points > 0 || levelUp)
        {
            // Text fades at 0.55 alpha per second, so from full opacity it is almost invisible
            // when the object is destroyed.
            float val = style.normal.textColor.a - 0.55f * Time.deltaTime;
            Color color = style.normal.textColor;
            float val2;
            color.a = val2 = val;
            style.normal.textColor = color;
        }
    }

    public virtual void SetPoints(object p)
    {
        points = RuntimeServices.UnboxInt32(p);
    }

    public virtual void LevelUp()
    {
        levelUp = true;
    }

    public virtual void SetTexture(object texture)
    {
        Texture texture2 = (Texture)texture;
        renderer.material.mainTexture = texture2;
    }

    public virtual void OnGUI()
    {
        // Nothing is drawn for zero points unless this is a level-up popup, and never while
        // paused.
        if (points > 0 || levelUp)
            if (!((JunkSpawnerScript)spawner.GetComponent(typeof(JunkSpawnerScript)))
                .IsPaused())
            {
                Camera cam = Camera.main;
                Vector3 vector = cam.WorldToScreenPoint(transform.position);
                // Level Up is centred near the top; points follow the object, with y flipped
                // because GUI space grows downward.
                if (levelUp)
                    GUI.Label(new Rect(40, 60, Screen.width - 80, 20), "Level Up!", style);
                else
                    GUI.Label(new Rect(vector.x, Screen.height - vector.y, 20, 20),
                        points.ToString(),
                        style);
            }
    }

    public virtual void Main()
    {
    }
}
