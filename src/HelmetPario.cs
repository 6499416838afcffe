using UnityEngine;

/// <summary>
/// A helmet that plays its own jump sounds for a Player or sheep rider. On the first Initialize,
/// when a mode matched, it registers as a listener on whichever of the two was bound, and it
/// removes itself on destroy. Every other listener callback is empty.
/// </summary>
public class HelmetPario : HelmetBase, IPlayer, IPlayerSheepRider
{
    //---------------------------------------------------------------------------
    [SerializeField]
    string[] description;

    string soundPathJump = "Helmet/Pario/Jump";
    string soundPathBounce = "Helmet/Pario/Bounce";
    bool triggerJump = true;

    //------------------- DESCRIPTION AND PREVIEW ----------------------

    public override string[] GetDescription()
    {
        return description;
    }

    //------------------------------------------------------------------



    //---------------------------------------------------------------------------

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit && enabled)
        {
            if (player != null)
                player.AddListener(this);
            else if (playerSheepRider != null)
                playerSheepRider.AddListener(this);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (player != null)
            player.RemoveListener(this);
        else if (playerSheepRider != null)
            playerSheepRider.RemoveListener(this);
    }
    //---------------------------------------------------------------------------

    public void Created()
    { }

    public void Run()
    { }

    public void Jump()
    {
        // triggerJump starts true and is set true again by each ground landing. The first jump
        // after a landing plays the Jump sound, and any further jump before the next landing plays
        // Bounce.
        if (triggerJump)
        {
            // The folder index is looked up by path on every jump, and the sound plays through the
            // shared jump audio source.
            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, SoundsPlayer.Instance.GetFoldexIndex(soundPathJump), QueueType.NotEnqueueForce);
            triggerJump = false;
        }
        else
        {
            SoundsPlayer.Instance.PlayFolder(PlayerSourcesStorage.Instance.AudioSourceJump, SoundsPlayer.Instance.GetFoldexIndex(soundPathBounce), QueueType.NotEnqueueForce);
        }
    }

    public void Die()
    { }

    public void DieOf(PlayObject killer)
    { }

    public void LandGround()
    {
        // Landing re-arms the Jump sound for the next jump.
        triggerJump = true;
    }

    public void Levitation()
    { }

    public void CollisionWith(string tag, bool isJumpDown)
    { }

    public void Invulnerable(float time)
    { }

    public void PlayerEvent(EPlayerEvent plEvent, object obj)
    { }

    public void InHole()
    { }

    public void ChangeToPlayer()
    { }
}
