/*
 * Skip button on the save-me menu that slides vertically. Show registers it with BoxButtonListener
 * and raises it to its starting height, and Hide unregisters it and lowers it 5 units. Update runs
 * a three-state machine in which Ready means the button does not move. Clicking kills the player
 * through RevivalTimer321 and hides the menu with skip = true.
 */
using UnityEngine;

public class SkipButton : BoxButton {
    protected static SkipButton instance;

    float speed = 15f;

    float startY;
    float hideY;

    State state;

    Transform selfTransform;

    enum State {
        HideButton,
        Ready,
        ShowButton
    }

    void Awake() {
        instance = this;

        selfTransform = transform;

        // The height found in Awake is the shown position. The button is moved to the hidden
        // height before its first frame.
        startY = selfTransform.position.y;
        hideY = startY - 5f;

        Vector3 newPos = selfTransform.position;
        newPos.y = hideY;
        selfTransform.position = newPos;

        state = State.Ready;

        Hide();
    }

    public static SkipButton GetInstance() {
        return instance;
    }

    public void Show() {
        BoxButtonListener.GetInstance().AddButton(this, 1);
        state = State.ShowButton;
    }

    public void Hide() {
		BoxButtonListener buttonListener = BoxButtonListener.GetInstance();
		if (buttonListener != null) {
            buttonListener.RemoveButton(this);
        }
        state = State.HideButton;
    }

    void Update() {
        switch (state) {
            case State.HideButton:
                if (selfTransform.position.y > hideY) {
                    // Hiding moves down at a constant 15 units per second and snaps to hideY once
                    // the button is at or below it.
                    selfTransform.Translate(0f, -speed * Time.deltaTime, 0f);
                }
                else {
                    Vector3 newPos = selfTransform.position;
                    newPos.y = hideY;
                    selfTransform.position = newPos;
                    state = State.Ready;
                }

                break;

            case State.Ready:
                break;

            case State.ShowButton:
                if (selfTransform.position.y < startY) {
                    // Showing moves by the remaining distance times speed * deltaTime, so the
                    // button slows as it nears startY. For example, 2 units left at 60 fps moves
                    // it 0.5 units. The else branch snaps it to startY and sets Ready.
                    selfTransform.Translate(0f, (startY - selfTransform.position.y) * speed * Time.deltaTime, 0f);
                }
                else {
                    Vector3 newPos = selfTransform.position;
                    newPos.y = startY;
                    selfTransform.position = newPos;
                    state = State.Ready;
                }

                break;
        }
    }

    public override void Down() {
    }

    public override void Click() {
        RevivalTimer321.Instance.KillPlayer();
        SaveMeMenu.GetInstance().HideMenu(true);
    }

    public override void Out() {
    }
}
