/// <summary>
/// Statue sounds
/// </summary>
public class Cmp_StatueSounds : ComponentBase
{
    private const string REPLIC_PATH = "Hero/Record";
    private const string DIE_PATH = "Objects/Statue/Die";
    private const string APPLAUSE_PATH = "Applause";
    /// <summary>
    /// These cached folder indices are static and shared by all instances. The value -2 marks an
    /// index that has not been looked up yet, so each path is resolved only on the first
    /// Initialize.
    /// </summary>
    private static int replicIndex = -2;
    private static int applauseIndex = -2;
    private static int statueDie = -2;

    public override void Initialize(bool firstInit = false)
    {
        if (replicIndex == -2)
        {
            replicIndex = SoundsManager.Instance.GetFolderIndex(REPLIC_PATH);
        }
        if (applauseIndex == -2)
        {
            applauseIndex = SoundsManager.Instance.GetFolderIndex(APPLAUSE_PATH);
        }
        if (statueDie == -2)
        {
            statueDie = SoundsManager.Instance.GetFolderIndex(DIE_PATH);
        }
    }

    /// <summary>
    /// Plays applause and the hero's record line, shows a centred title text, and fires the finish
    /// effect.
    /// </summary>
    public void JumpedStatue()
    {
        PlayRecordSounds();
        TittleManager.Instance.ShowText(new TittleInfo[] { new TittleInfo("新纪录!", 0, 1.5f) }, TittlePos.Center);
		EffectFinish.Fire();
    }

    public void JumpOnTheHead()
    {

    }
    public void HitWithStatue()
    {
       
    }

    public void HeadHitWithGround()
    {
       
    }

    public void StatueHitWithGround()
    {
        
    }

    /// <summary>
    /// Plays the statue source using the die folder index resolved in Initialize.
    /// </summary>
    public void StartDie()
    {
        SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceStatue, statueDie);
    }

    private void PlayRecordSounds()
    {
        SoundsPlayer.Instance.PlayFolder(ObjectsSourcesStorage.Instance.AudioSourceApplause, applauseIndex);
        // The replic line is queued at the front of the hero's replic source, while applause plays
        // on the objects' applause source.
        SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceReplic , replicIndex, QueueType.EnqueueFirst);
    }
}
