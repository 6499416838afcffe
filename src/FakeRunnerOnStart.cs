/*
 * Moves a decorative runner along x relative to the player in the start scene, following a curve
 * over a fixed time, then hands it back to the storage. Initialize picks a random starting lag and
 * a random travel distance. LateUpdate advances the time and places the runner, and Velocity gives
 * the visual an animation speed.
 */
using UnityEngine;

/// <summary>
/// Own logics of "runner" in start scene (to walk only on visual part)
/// </summary>
public class FakeRunnerOnStart : PlayObject
{
    private const float RUNNER_GROUND_Y = 1f;

    [SerializeField]
    private AnimationCurve runCurve;

    [SerializeField]
    private float goToTargetTime = 7f;

    [SerializeField]
    private float targetDistance = 300f;

    private float startX;
    private float time;

    public override string GetKeyName()
    {
        return "_other/RunnerStartAnim";
    }

    public override void Initialize(bool firstInit)
    {
        Vector3 toPos = PlayTransform.position;
        toPos.y = RUNNER_GROUND_Y;
        Vector3 cameraTargetPos = PlayerSpawner.Instance.transform.position;
        // startX is a random lag of 0 to 10 units behind the spawner; LateUpdate keeps using it
        // relative to the player.
        toPos.x = cameraTargetPos.x - (startX = UnityEngine.Random.value * 10f);
        PlayTransform.position = toPos;
        time = 0f;
        // The serialized distance is overwritten on each initialisation with a random value
        // between 100 and 200.
        targetDistance = UnityEngine.Random.Range(100f,200f);
    }

    void LateUpdate()
    {
        // Time runs 1.5 times faster than real time, so the default 7-second span ends after about
        // 4.7 seconds.
        time += Time.smoothDeltaTime * 1.5f;
        if (time >= goToTargetTime)
        {
            PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
            return;
        }

        PlayObject player = GameInfo.GetInstance().Player;

        if (player != null)
        {
            float playerPos = player.transform.position.x;

            Vector3 pos = PlayTransform.position;

            pos.x = playerPos - startX + targetDistance * runCurve.Evaluate(time / goToTargetTime);

            PlayTransform.position = pos;
        }
    }

    public float Velocity
    {
        get
        {
            return runCurve.Evaluate(time / goToTargetTime * (targetDistance  / 25f)+0.25f);
        }
    }
}
