/*
 * PlayObject for the BattleGermes minigame. Initialize makes it GameInfo's current player and ends
 * any running combo, and Play starts its game component's ready phase.
 */
using UnityEngine;


public class BattleGermes : PlayObject {
    public override string GetKeyName() {
        return "_minigame/BattleGermes";
    }

    public override void Initialize(bool firstInit = false) {
        base.Initialize(firstInit);

        GameInfo.GetInstance().Player = this;
        ComboManager.GetInstance().EndCombo();
    }

    public override void Play() {
		GetComponent<Cmp_BattleGermesGame>().GameReady();
    }
}
