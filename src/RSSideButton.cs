/*
 * Box button whose click only forwards to RSManager.SideButtonClick. Awake publishes the instance
 * through Instance.
 */
using UnityEngine;

public class RSSideButton : BoxButton {
    public static RSSideButton Instance { get; private set; }

    public override void Down() {
    }

    public override void Click() {
        RSManager.SideButtonClick();
    }

    public override void Out() {
    }

    void Awake() {
        Instance = this;
    }
}
