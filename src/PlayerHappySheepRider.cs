/*
 * Runs the rider on the small happy sheep. Each Initialize marks the static sheep type as
 * SMALL_SHEEP and resets the extra velocity to its begin value. Update ramps that velocity toward
 * its end value and publishes it to PropertiesResolverPlayer, and Deactivate zeroes the published
 * value. On death a SheepHappy obstacle is spawned, and sheepocabra additions are forwarded to the
 * head controller.
 */
using UnityEngine;

public class PlayerHappySheepRider : PlayerSheepRider {
    protected float additionalVelocity;

    // визуал игрока
    protected Cmp_PlayerHappySheepRiderVisual playerVisual;

    /// <summary>
    /// Получение "идентификатора" игры.
    /// </summary>
    /// <returns>Строка, определющая игру.</returns>
    public override string GetKeyName() {
		return "_solrizo/PlayerHappyRider";
	}

    public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);

		if(!UnityEngine.Application.isPlaying)
		{ return; }		

        additionalVelocity = 0;
        if (firstInit) {
            playerVisual = GetComponentInChildren<Cmp_PlayerHappySheepRiderVisual>();
		}

		PlayerSheepRider.sheepType = PlayerSheepRider.SheepTypeEnum.SMALL_SHEEP;

        additionalVelocity = SheepHappy.AdditionalVelocityBegin;
    }

    public override void CreateDeadSheep()
    {
        base.CreateDeadSheep();

        // With flag false, the sheep always spawns one unit left of the rider with a velocity of
        // (0, -10).
        bool flag = false;
        Vector3 pos = flag ? Vector3.zero : new Vector3(-1, 0);
        Vector3 vel = flag ? body.velocity : new Vector3(0, -10);
        PlayObject sheep = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/SheepHappy", selfTransform.position + pos, Quaternion.identity, null, false);
        sheep.rigidbody.velocity = vel;
    }

    public override void Deactivate() {
        base.Deactivate();
        PropertiesResolverPlayer.ValueAdditionalVelocityHappySheep = 0;
    }
    protected override void Update() {
        base.Update();

		if(!UnityEngine.Application.isPlaying)
		{ return; }

        // The velocity grows by (end − begin) × acceleration × 60 per second. For example, begin
        // 0, end 10 and acceleration 0.01 give 6 per second, so the end value is reached in about
        // 1.7 s and then held.
        additionalVelocity = Mathf.Min(additionalVelocity + 60 * Time.deltaTime * (SheepHappy.AdditionalVelocityEnd - SheepHappy.AdditionalVelocityBegin) * SheepHappy.AdditionalVelocityAcceleration, SheepHappy.AdditionalVelocityEnd);
        PropertiesResolverPlayer.ValueAdditionalVelocityHappySheep = additionalVelocity;        
    }

    public override void AddSheepocabra(bool fromPlayer = false) {
        base.AddSheepocabra(fromPlayer);
        // The visual is null when no child visual was found on the first init, and then the
        // forward is skipped.
        if (playerVisual != null) {
            SheepocabraOnHeadController.Instance.AddSheepocabra(playerVisual.ModelBody, fromPlayer);
        }
    }

}
