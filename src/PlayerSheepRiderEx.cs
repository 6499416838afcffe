/*
 * Runs the rider on the regular sheep. Each Initialize sets the static sheep type to SHEEP, and
 * the first one caches the child visual. On death it spawns a corpse, and it forwards sheepocabra
 * additions to the head controller with the visual's body model.
 */
using UnityEngine;


public class PlayerSheepRiderEx : PlayerSheepRider {
    // визуал игрока
    protected Cmp_PlayerSheepRiderExVisual playerVisual;

    /// <summary>
    /// Получение "идентификатора" игры.
    /// </summary>
    /// <returns>Строка, определющая игру.</returns>
    override public string GetKeyName() {
		return "_solrizo/PlayerSheepRider";
	}
	
	public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);

		if(!UnityEngine.Application.isPlaying)
		{ return; }
		
        if (firstInit) {            
            playerVisual = GetComponentInChildren<Cmp_PlayerSheepRiderExVisual>();
		}

		PlayerSheepRider.sheepType = PlayerSheepRider.SheepTypeEnum.SHEEP;
    }

    public override void CreateDeadSheep() {
        base.CreateDeadSheep();
        PlayObject sheep = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepCorpse", selfTransform.position, Quaternion.identity, null, false);
        // The corpse keeps 90% of the rider's velocity. For example, (10, 5) becomes (9, 4.5).
        sheep.rigidbody.velocity = 0.9f * body.velocity;
    }

    public override void AddSheepocabra(bool fromPlayer = false) {
        base.AddSheepocabra(fromPlayer);
        if (playerVisual != null) {
            SheepocabraOnHeadController.Instance.AddSheepocabra(playerVisual.ModelBody, fromPlayer);
        }
    }
}
