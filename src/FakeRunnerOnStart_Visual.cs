/*
 * On each initialisation, plays one of two run animations; every frame, it sets the model's
 * animation speed from the runner's Velocity.
 */
using UnityEngine;

/// <summary>
/// Own Visual logics of fake runner player in start scene
/// </summary>
public class FakeRunnerOnStart_Visual : Cmp_VisualBase
{
    private const string ACTION_RUN1 = "run";
    private const string ACTION_RUN2 = "run2";
    private const string ACTION_RUN3 = "run3";

    private const float ANIMATION_SPEED_ADDITIONAL = 0.35f;
    private const float DIV_5_6_MULT_HALF = 0.8928572f;

    [SerializeField]
    private ModelSheme model;

    private FakeRunnerOnStart runner;

    private void SetRunAnimation()
    {
        // Picks run or run2 with equal chance.
        model.Play(Random.value > 0.5f ? ACTION_RUN1 : ACTION_RUN2);
    }

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);

        if (firstInit)
        {
            // The runner is looked up only on first init, and Update depends on it.
            runner = playObject as FakeRunnerOnStart;
        }

        SetRunAnimation();
    }

    void Update()
    {
        model.SetCurAnimSpeed(runner.Velocity);
    }
}
