/*
 * Short-lived popup created where a piece of junk is removed. It shows the piece's points at its
 * screen position, or a "Level Up!" banner, fades that text and destroys itself after three
 * seconds. The text style is copied from the spawner's style, so fading it here leaves the
 * spawner's own style unchanged.
 */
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
        timeRemaining -= Time.deltaTime;
        if (timeRemaining <= 0)
            Destroy(gameObject);
        if (points > 0 || levelUp)
        {
            Color color = style.normal.textColor;
            // Alpha drops by 0.55 per second, so text starting at alpha 1 reaches 0 after about
            // 1.8 seconds, before the 3-second destroy.
            color.a -= 0.55f * Time.deltaTime;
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
        renderer.material.mainTexture = (Texture)texture;
    }

    public virtual void OnGUI()
    {
        // Nothing is drawn when there are zero points and no level-up, or while the spawner
        // reports that it is paused.
        if (points > 0 || levelUp)
            if (!((JunkSpawnerScript)spawner.GetComponent(typeof(JunkSpawnerScript)))
                .IsPaused())
            {
                // GUI rectangles measure y from the top, while WorldToScreenPoint measures it from
                // the bottom, hence the Screen.height flip below.
                Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
                if (levelUp)
                    GUI.Label(new Rect(40, 60, Screen.width - 80, 20), "Level Up!", style);
                else
                    GUI.Label(new Rect(screenPosition.x, Screen.height - screenPosition.y, 20, 20),
                        points.ToString(),
                        style);
            }
    }
}
