/*
 * Spawns the player object at this spawner's position. Start registers the spawner with MainThread
 * and disables it. LevelStart re-enables it, and each following Update tries to create the player,
 * first moving to any position set by setStartPos. In survival the start animation supplies the
 * player; otherwise playerMode chooses the prefab. Once a player exists, it is stored in GameInfo
 * and the spawner disables itself again.
 */
using UnityEngine;

// Спаунер свойственных лишь ему думов.
public class PlayerSpawner : MonoBehaviour, IMainThread {
	public enum SolrizoMode
    {
        SOLRIZO,
        SOLRIZO_SHEEPRIDER,
		SOLRIZO_BULLRIDER
    }
	
	public SolrizoMode playerMode = SolrizoMode.SOLRIZO;
	
    /// <summary>
    /// -1 means no override. Any other value replaces the spawn x once, on the next Update.
    /// </summary>
    private float continuePos = -1.0f;
	
	#region ---------------------Singleton---------------------
	
	static PlayerSpawner instance = null;
	
	public static PlayerSpawner Instance
	{
	    get {
	        // Found by a scene search on first use and cached. While no spawner is found, each
	        // access searches again.
	        if (instance == null) {
	            instance = (PlayerSpawner)FindObjectOfType(typeof(PlayerSpawner));
	        }
	        return instance;
	    }
	}
	
	#endregion
	
	public void setStartPos(float pos)
    {
        continuePos = pos;
    }
    #region ---------------IMainThread---------------
	
	public void LevelStart()
	{
		enabled = true;
    }
    public void LevelEnd() { }
    public void PlayerDeath() { }
    public void PlayerFinish() { }
    public void PlayerDeathStart() { }

    #endregion

    private void Update()
    {
        PlayObjectStorage storage = null;
        if ((storage = PlayObjectStorage.GetInstance()) == null) {
            return; // критическая ошибка найдена
        }
        PlayObject playobject = null;
        Transform trans = transform;
        // The override is consumed right away, so a retry on a later frame spawns at the already
        // moved position.
        if (continuePos != -1) {
            Vector3 pos = transform.position;
            pos.x = continuePos;
            transform.position = pos;
        }
        // Создаем перса и овцу и ставим овцу под перса.
        continuePos = -1;
        if (LevelController.IsSurvival) {
            SurvivalStartAnimation anim = SurvivalStartAnimation.Instance;
            anim.StartAnimation(trans.position);

            playobject = anim.PlayerStart;
        } else {

			switch( playerMode )
			{
				case SolrizoMode.SOLRIZO:
                playobject = storage.CreatePlayObjectByName("_solrizo/Player", trans.position, trans.rotation);
				break;
				
				case SolrizoMode.SOLRIZO_SHEEPRIDER:
				playobject = storage.CreatePlayObjectByName("_solrizo/PlayerSheepRider", trans.position, trans.rotation);
				break;
				
				case SolrizoMode.SOLRIZO_BULLRIDER:
				// The bull rider spawns 3.5 units above the spawner.
				playobject = storage.CreatePlayObjectByName("_solrizo/PlayerBullRider", trans.position + new Vector3(0,3.5f,0), trans.rotation);
				break;
			}

        }

        // A null result leaves the spawner enabled, so Update tries again on the next frame.
        if (playobject != null) {
            enabled = false;
            GameInfo.GetInstance().Player = playobject;

            // Золотые слова:
            if (!LevelController.IsSurvival) {
				// Only the plain and sheep-rider modes are set on the ground here; the bull rider
				// is not.
				switch( playerMode )
				{
					case PlayerSpawner.SolrizoMode.SOLRIZO:
                    (playobject as Player).SetOnGround();
					break;
					
					case PlayerSpawner.SolrizoMode.SOLRIZO_SHEEPRIDER:
					(playobject as PlayerSheepRider).SetOnGround();
					break;
				}
            }

            CameraControllerNew.ListenStickers = true;
        }
    }


    private void Start()
    {


        // Как работает MainThread? Смотри script_execution_order
        if (MainThread.GetInstance() != null) {
            MainThread.GetInstance().AddListener(this);
        }
        // Stays off until LevelStart enables it, so no player is spawned before the level starts.
        enabled = false; // делаю активным только тогда, когда нужно.
    }
}
