/*
 * Hands out spectator scenes kept as its children: GetSpectatorScene picks one at random, weighted
 * by points, and shows it. ReturnSpectatorScene hides the scene and, unless it was destroyed,
 * parents it back here for reuse.
 */
using UnityEngine;

public class SpectatorManager : MonoBehaviour {
    private static SpectatorManager instance = null;

    public static SpectatorManager GetInstance() {
        if(instance == null) {
        }
        return instance;
    }

    private const float UNIQUE_START = 400.0f;
    private bool unique;

    private void Awake() {
        instance = this;
    }

    public SpectatorScene GetSpectatorScene() {
        var scenes = GetComponentsInChildren<SpectatorScene>(true);
        // unique becomes true before the loops, so from this point every scene passes the unique
        // filter.
        if (!unique)
        {
            unique = true;
        }
        float allSum = 0f;
        foreach (SpectatorScene scene in scenes) {
            if(unique || !scene.IsUnique())
                allSum += scene.points;
        }
        float rand = (float)Spectator.random.NextDouble();
        float sum = 0f;
        SpectatorScene spectatorScene = null;
        SpectatorScene lastEligible = null;
        foreach (SpectatorScene scene in scenes) {
            if(unique || !scene.IsUnique())
            {
                if (lastEligible == null || scene.points > 0)
                    lastEligible = scene;
                // Each scene takes a slice of [0,1) sized points/allSum; with points 100 and 300
                // the slices are [0,0.25) and [0.25,1), so rand 0.6 picks the second.
                float rd = scene.points / allSum;
                if(sum <= rand && rand < sum + rd)
                {
                    spectatorScene = scene;
                    break;
                }
                sum += rd;
            }
        }
        // If no scene matched, for example from rounding or zero total points, the last eligible
        // scene is used; with no eligible scenes spectatorScene is still null here.
        if (spectatorScene == null)
            spectatorScene = lastEligible;
        spectatorScene.Show();
        return spectatorScene;
    }

    public void ReturnSpectatorScene(SpectatorScene scene) {
        if(scene.Hide())
        {
            // Only x and y are reset; the scene keeps its own z.
            var pos = (Vector2)transform.position;
            scene.transform.position = new Vector3(pos.x, pos.y, scene.transform.position.z);
            scene.transform.parent = transform;
        }
    }
}
