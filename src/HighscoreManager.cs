/*
 * Shows friends' survival scores as ghosts on the track during a survival run. GetScores thins the
 * friend score table, and Update walks it from its end toward index 0 as the player's distance
 * grows. For each score 180 to 200 units ahead it spawns a named runner bot, and it shows a single
 * avatar for a score farther ahead. showedMeters records which scores have been displayed, so each
 * appears once per run, and LevelStart resets it. lastPos remembers where the walk stopped, and
 * firstPlace ends the walk once index 0 has been reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HighscoreManager : MonoBehaviour, IMainThread
{
	private const string PREFIX = "GCFR_";
	
    private const int MAX_NAME_CHARACTERS = 16;
    /// <summary>
    /// GetScores keeps friend scores at least a random 90 to 100 units apart.
    /// </summary>
    private const float MIN_RECORD_DISTANCE = 90.0f;
    private const float MAX_RECORD_DISTANCE = 100.0f;
    /// <summary>
    /// Runner bots appear for scores between curMeters + 180 and curMeters + 200.
    /// </summary>
    private const float MIN_INTERVAL = 180.0f;
    private const float MAX_INTERVAL = 200.0f;
    /// <summary>
    /// 330 units, scaled by the multiplier: the minimum lead a score needs before CheckShowAwatar
    /// shows it as the avatar.
    /// </summary>
    private readonly float MIN_ANIM_DELTA = 150.0f + 180.0f;
    private const float AVERAGE_ANIM_INTERVAL = 75.0f;
    /// <summary>
    /// The avatar search stops at the first score more than this, scaled by the multiplier, ahead
    /// of the player.
    /// </summary>
    private const float MAX_AVATAR_DISTANCE = 10000.0f;
    public const float MAXDELTA = 10.0f;

    [SerializeField]
    private Avatar avatar;

    [SerializeField]
    private GameObject runnerHead = null;
    
    public bool Pause { get; set; }
    
    public static HighscoreManager Instance { get ; private set; }
    
    /// <summary>
    /// Scores already shown this run, as runner or avatar; LevelStart creates a new set.
    /// </summary>
    private HashSet<int> showedMeters = null;
    private int newScoreIndex = -1;
    /// <summary>
    /// Index where Update's walk resumes; -1 means start from the end of scores.
    /// </summary>
    private int lastPos = -1;
    private Camera cam;

    private int curRecord;
    private HighscoreInfo[] scores = null;   
    private bool firstPlace = false;
    /// <summary>
    /// Length of scores at the last GetScores; Update reloads when the storage count differs from
    /// it or when it is 0.
    /// </summary>
    private int lastScoresCount = -1;
    
    /// <summary>
    /// Asks the plugin to load scores, then, if avatars are enabled, resets the per-run state and
    /// enables the component only in survival. Otherwise the component is disabled and paused. The
    /// avatar is hidden in both cases.
    /// </summary>
    public void LevelStart()
    {
        ElsarexAndroidPlugin.Instance.LoadScores();
        if (QualityEnabler.EnableAvatar)
        {
            enabled = LevelController.IsSurvival;
            showedMeters = new HashSet<int>();
            newScoreIndex = -1;
            firstPlace = false;

            lastPos = -1;
            // Update skips friend scores equal to the player's own record.
            curRecord = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);

            GetScores();
            Pause = false;
        }
        else
        {
            enabled = false;
            Pause = true;
        }
        avatar.Hide();
    }
    
    public void LevelEnd()
    {
        enabled = false;
        newScoreIndex = -1;
    }
    
    public void PlayerDeath()
    {
        avatar.AnimateHide();
        enabled = false;
    }
    
    public void PlayerFinish()
    {
    }
    
    public void PlayerDeathStart()
    {
    }
    
    private void SaveShowed()
    {
    }
    
    /// <summary>
    /// On a descending array, returns the index of the last element whose Score is above number
    /// (the smallest score still ahead), then steps toward index 0 past scores already in
    /// showedMeters; -1 means none. Example: [900, 500, 200] with number 300 gives 1; if 500 was
    /// shown, it gives 0.
    /// </summary>
    public int IndexBinarySearch(HighscoreInfo[] array, float number)
    {
        long lower = 0;
        long upper = array.Length - 1;
        int middleIndex;
        int retValue = -1;

        // A single element is compared directly, because the loop below needs two ends.
        if (upper == 0)
        {
            if (array[0].Score > number)
                retValue = 0;
            else
                retValue = -1;
        }
        else if (array[lower].Score < number)
            retValue = -1;
        else if (array[upper].Score > number)
            retValue = (int)upper;
        else
        {
            while (true)
            {
                try
                {
                    middleIndex = (int)(lower + ((upper - lower) / 2));
                    if (array[middleIndex].Score > number)
                    {
                        if (middleIndex == array.Length - 1 ||
                            array[middleIndex + 1].Score <= number)
                        {
                            retValue = middleIndex;
                            break;
                        }
                        lower = middleIndex;
                    }
                    else
                    {
                        if (middleIndex == 0)
                        {
                            retValue = -1;
                            break;
                        }

                        if (array[middleIndex - 1].Score > number)
                        {
                            retValue = middleIndex - 1;
                            break;
                        }
                        upper = middleIndex - 1;
                    }
                }
                catch
                {
                    retValue = -1;
                }
            }
        }

        // Back-off loop: it ends at -1 if every higher score has already been shown.
        if (retValue >= 0 && retValue < array.Length)
        {
            for (;retValue >= 0; retValue--)
            {
                if (!showedMeters.Contains(array[retValue].Score))
                    break;
            }
        }
        return retValue;
    }

    /// <summary>
    /// Spawns a RunnerBot 3 units past the right camera edge (camera x plus orthographicSize ×
    /// aspect), with a head label cut to 8 characters. It is skipped on the FROZEN background.
    /// </summary>
    public void CreateRunner(string name, int meters)
    {
        if (BackgroundController.Instance.CurrentBG == BackgroundType.FROZEN)
            return;
        
        float x = 0;
        if (name.Length > 8) 
        {
            name = name.Substring(0, 8);
        }

        x = cam.transform.position.x + cam.orthographicSize * cam.aspect;
        Vector3 spawnPos = new Vector3();
        spawnPos.x = x + 3;
        spawnPos.z = 0;
        spawnPos.y = Ground.GetInstance().GetHeighGround();

        // Example: player x 10, score 300, friend 490, multiplier 2 gives target x 105; the runner
        // gets this as an offset from its spawn x.
        var targetX = GameInfo.GetInstance().Player.transform.position.x + (meters - GameInfo.Scores) / MultiplierManager.LocalMultiplier;

        PlayObject runner = PlayObjectStorage.GetInstance().CreatePlayObjectByName(
            "_obstacles/RunnerBot", spawnPos);
        runner.GetComponent<Cmp_FakeRun>().TargetX = targetX - spawnPos.x;

        GameObject head = Instantiate(runnerHead) as GameObject;
        Transform headTransform = head.transform;
        headTransform.parent = runner.transform;
        Cmp_Follower follower = headTransform.GetComponent<Cmp_Follower>();
        headTransform.GetComponent<exSpriteFont>().text = name;
        // The head sits 1.2 above the runner, with a z between 11.5 and 12.5.
        follower.Delta = new Vector3(0, 1.2f, 11.5f + UnityEngine.Random.value);
        follower.ObjectToFollow = runner.GetComponentInChildren<SphereCollider>().transform;
        runner.GetComponentInChildren<Cmp_RunnerVisual>().SetCrazyFace(true);
        (runner as Runner).SetAnotherPlayer();
        (runner as Runner).Avatar = head;
    }

    /// <summary>
    /// Lets a score be shown again later in the run.
    /// </summary>
    public void RemoveShowed(int meters)
    {
        if (showedMeters != null && showedMeters.Contains(meters))
        {
            showedMeters.Remove(meters);
        }
    }

    /// <summary>
    /// Registers with MainThread and caches the camera. With avatars enabled, it builds a 1.3 by
    /// 1.3 quad centred on the origin, made of two triangles with full UVs, and gives it to the
    /// avatar with a new flat atlas material.
    /// </summary>
    private void Awake()
    {
        MainThread.GetInstance().AddListener(this);
        Instance = this;
        cam = Camera.mainCamera;
        if (!QualityEnabler.EnableAvatar)
            return;
        
		float w = 0.65f;
		float h = 0.65f;
		
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[4];
        Vector2[] uvs = new Vector2[4];
        int[] triangles = new int[6];

        vertices[0] = new Vector3(-1 * w, -1 * h, 0);
        vertices[1] = new Vector3(1 * w, -1 * h, 0);
        vertices[2] = new Vector3(1 * w, 1 * h, 0);
        vertices[3] = new Vector3(-1 * w, 1 * h, 0);
        
        uvs[0] = new Vector2(0, 0);
        uvs[1] = new Vector2(1, 0);
        uvs[2] = new Vector2(1, 1);
        uvs[3] = new Vector2(0, 1);

        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 3;
        triangles[5] = 0;

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        avatar.SelfMFilter.sharedMesh = mesh;

        Material material = new Material(Shader.Find("Custom/Atlas/Flat"));
        avatar.SelfRenderer.sharedMaterial = material;

    }

    /// <summary>
    /// Runs only on level 0 with avatars enabled, and only while a level is playing, with scores
    /// present and first place not yet reached.
    /// </summary>
    private void Update()
    {
        if (LevelControl.Instance.currentLevel != 0) return;

        if (!QualityEnabler.EnableAvatar)
            return;
        
        if (HighscoresStorage.Count > 0)
        {
            // Reloads when the storage changed size or the last load found nothing.
            if (scores == null || lastScoresCount == 0 || lastScoresCount != HighscoresStorage.Count)
            {
                GetScores();
            }
        }

        if (scores == null || scores.Length == 0 || !MainThread.GetInstance().IsLevelPlaying)
            return;

        if (firstPlace)
            return;


        int curMeters = (int)GameInfo.Scores;
        // -1 and out-of-range values both restart the walk from the end.
        if (lastPos == -1)
        {
            lastPos = scores.Length;
        }
        else if (lastPos < 0 || lastPos > scores.Length)
        {
            lastPos = scores.Length;
        }
        int i = lastPos - 1;

        if (i >= 0)
        {
            // Tries the avatar first from the same position; the walk below handles the runner
            // bots.
            CheckShowAwatar(scores, curMeters, i);

            for (; i >= 0; i--)
            {
                HighscoreInfo info = scores[i];

                if (info.Score == curRecord)
                    continue;

                // Example, curMeters 300: 520 stops the walk, 450 is passed and marks lastPos, 490
                // spawns a runner.
                if (info.Score > curMeters + MAX_INTERVAL)
                    break;
                else if (info.Score < curMeters + MIN_INTERVAL)
                {
                    lastPos = i;
                    continue;
                }
                else if (!(showedMeters.Contains(info.Score)))
                {
                    CreateRunner(info.Name, info.Score);

                    showedMeters.Add(info.Score);
                    lastPos = i;
                    // Index 0 has been reached, so later frames stop checking.
                    if (i == 0)
                        firstPlace = true;
                }
            }
        }

        // While the avatar is shown, its score decides whether it slides down or hides.
        if (avatar.Showed)
            CheckAvatarAnimation(curMeters, avatar.CurrentScore);
    }

    /// <summary>
    /// Loads friend scores and drops entries so the ones left are spaced out. Index 0 is always
    /// kept, and lastPos resets so Update walks again from the end.
    /// </summary>
    private void GetScores()
    {
        if (HighscoresStorage.FriendsScoresList == null)
        {
            lastScoresCount = -1;
            scores = null;
            return;
        }
        scores = HighscoresStorage.FriendsScores;
        lastScoresCount = scores == null ? -1 : scores.Length;
        if (scores == null || scores.Length < 2)
            return;
        List<HighscoreInfo> listScore = new List<HighscoreInfo>(scores);

        int distance = (int)UnityEngine.Random.Range(MIN_RECORD_DISTANCE, MAX_RECORD_DISTANCE);
        int prev = 0;
        int personRec = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
        for (int i = listScore.Count - 1; i > 0; --i)
        {
            int score = listScore[i].Score;
            // Example, [1000, 520, 480, 300, 50] with distance 95: 50 is dropped, 300 is kept, 480
            // is kept, 520 is too close to 480 and is dropped, giving [1000, 480, 300]. A score
            // equal to the player's record is also dropped.
            if (score < prev + distance || personRec == score)
            {
                listScore.RemoveAt(i);
            }
            else
            {
                prev = score;
                distance = (int)UnityEngine.Random.Range(MIN_RECORD_DISTANCE, MAX_RECORD_DISTANCE);
            }
        }
        scores = listScore.ToArray();
        lastPos = -1;
    }

    /// <summary>
    /// Walks from i toward index 1. It returns false at the first score more than 10000 ×
    /// multiplier ahead, and shows the first unshown score more than 330 × multiplier ahead. The
    /// avatar's rank is the list count minus that score's key index, and exceptions are swallowed.
    /// </summary>
    private bool CheckShowAwatar(HighscoreInfo[] scores, int curMeters, int i)
    {
        if (!avatar.Showed && !Pause && MainThread.GetInstance().IsLevelPlaying)
        {
            try
            {
                if (i >= scores.Length)
                    return false;
                for (; i > 0; i--) // Zero - record of current player always
                {
                    HighscoreInfo info = scores[i];

                    if (info.Score > curMeters + MAX_AVATAR_DISTANCE * MultiplierManager.LocalMultiplier)
                        return false;


                    if (info.Score > curMeters + MIN_ANIM_DELTA * MultiplierManager.LocalMultiplier &&
                        !(showedMeters.Contains(info.Score)))
                    {
                        avatar.Show(info.Avatar, info.Score, info.Name, HighscoresStorage.FriendsScoresList.Count - HighscoresStorage.FriendsScoresList.IndexOfKey(info.Score));
                        showedMeters.Add(info.Score);
                        return true;
                    }
                }
            }
            catch
            {
            }
        }
        return false;
    }

    /// <summary>
    /// With multiplier 1: once the avatar's score is under curMeters + 275, it slides down while
    /// still above curMeters + 255 and hides after that; nothing starts while it is already sliding
    /// down.
    /// </summary>
    private void CheckAvatarAnimation(int curMeters, int score)
    {
        if (!avatar.AnimatingDown && curMeters + MAX_INTERVAL * MultiplierManager.LocalMultiplier +
            AVERAGE_ANIM_INTERVAL * MultiplierManager.LocalMultiplier > score)
        {
            if (curMeters + MIN_INTERVAL * MultiplierManager.LocalMultiplier +
               AVERAGE_ANIM_INTERVAL * MultiplierManager.LocalMultiplier < score)
                avatar.AnimateDown();
            else
                avatar.AnimateHide();
        }
    }
}
