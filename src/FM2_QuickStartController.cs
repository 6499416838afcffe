/*
 * When the static FlyEnabled flag is set, the next level start clears it and enables this
 * component for one Update, which disables it again.
 */
using UnityEngine;

public class FM2_QuickStartController : FM2_Controller
{
    public static bool FlyEnabled;
    public static float FlyMeters = 200f;

    void Awake()
    {
        enabled = false;
    }

    public override void Execute_LevelStart()
    {
        base.Execute_LevelStart();

        if (!FlyEnabled)
        {
            return;
        }

        FlyEnabled = false;

        enabled = true;

        Debug.Log("Fucking Market 2 Test - QuickStart PowerUp Executed (" + FlyMeters + " meters)");
    }

    void Update()
    {
        enabled = false;
    }
}
