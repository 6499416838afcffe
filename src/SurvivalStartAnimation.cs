/*
 * Spawns the level-start animation object on the ground and ends it later. EndAnimation hides the
 * start object and starts survival mode through the FM controller. The instance is found lazily in
 * the scene or set in Awake.
 */
using UnityEngine;

public class SurvivalStartAnimation : MonoBehaviour
{
    private SolrizoStart playerStart;
    
    public SolrizoStart PlayerStart
    {
        get 
        {
            return playerStart;
        }
    }

    private static SurvivalStartAnimation instance = null;

    public static SurvivalStartAnimation Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SurvivalStartAnimation)FindObjectOfType(typeof(SurvivalStartAnimation));
            }

            return instance;
        }
    }

    [SerializeField]
    private FM_Controller fmController;

    private void Awake()
    {
        instance = this;
    }

    public void StartAnimation(Vector3 position)
    {
        position.y = Ground.GetInstance().GetHeighGround();
        
        CreateCharacters(position);
        
        GameTutorial.Instance.Show();
    }

    private void CreateCharacters(Vector3 position)
    {
        // The key matches SolrizoStart.GetKeyName, so the cast holds when storage returns an
        // object for that key.
        playerStart = (SolrizoStart)PlayObjectStorage.GetInstance().CreatePlayObjectByName("_solrizo/_solrizo/StartAnim",
          position,
          Quaternion.identity,
          null,
          false);

        playerStart.Play();
    }

    /// <summary>
    /// Null checks let this run before StartAnimation or without a controller assigned.
    /// </summary>
    public void EndAnimation()
    {
        if (playerStart != null)
            playerStart.Hide();

        if (fmController != null)
            fmController.SurvivalStart();
    }
}
