/*
 * Abstract base that passes level and execute calls on to a serialized set of power-ups and tracks
 * the icons it builds for them. Subclasses decide for each power-up whether BuildIcons adds an
 * icon, and KillIcons kills the collected icons and empties the list, so calling it before
 * rebuilding keeps icons from piling up.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FM2_Manager : MonoBehaviour
{
    [SerializeField]
    private FM2_PowerUpBase[] powerups;

    [SerializeField] 
    protected Camera cameraUI;

    [SerializeField] 
    protected Transform transformCameraUI;

    protected List<FM2_Icon> icons = new List<FM2_Icon>(10);

    protected abstract bool NeedToCreateIcon(FM2_PowerUpBase powerup);

    public virtual void BuildIcons()
    {
        foreach (var powerup in powerups)
        {
            if (NeedToCreateIcon(powerup))
            {
                icons.Add(powerup.BuildIcon());
            }
        }
    }

    public virtual void KillIcons()
    {
        foreach (var icon in icons)
        {
            if (icon != null)
            {
                icon.Kill();
            }
        }

        // Clearing after the loop means icons already killed are not visited again on the next
        // call.
        icons.Clear();
    }

    public virtual void Execute()
    {
        foreach (var powerup in powerups)
        {
            powerup.Execute();
        }
    }

    public virtual void LevelStart()
    {
        foreach (var powerup in powerups)
        {
            powerup.LevelStart();
        }
    }

    public virtual void LevelEnd()
    {
        foreach (var powerup in powerups)
        {
            powerup.LevelEnd();
        }
    }
}
