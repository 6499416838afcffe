/*
 * Slides the objectives panel in and out and drives its slot widgets, only on level 0. Start
 * caches the children's local positions and builds an Interpolator that moves the panel between
 * its resting local position and 2 units above it. MoveBack pushes the children 20 units away in
 * z, and Normolize restores the cached positions; Show calls Normolize before sliding in. Slots
 * are hidden only after the Hide animation ends.
 */
using UnityEngine;

public class ObjectivesUI : MonoBehaviour, IInterpolationListener, IMainThread {
    public static ObjectivesUI Instance { get; private set; }

    #region Hardlink
    [SerializeField]
    ObjectiveSlotUI[] objectivesSlot;
    #endregion

    #region Parameters
    Vector3[] normalPos;
    bool movedBack = false;
    Interpolator interpolator;
    #endregion

    #region API
    public void Show() {
        // Show does nothing on other levels, even when called directly.
        if (LevelControl.Instance.currentLevel == 0) {
            for (int i = 0; i < objectivesSlot.Length; ++i) {
                objectivesSlot[i].Show(i);
            }

            Normolize();
            interpolator.SetState(InterpolationState.ShowUp);
            interpolator.Play();
        }
    }

    public void Hide() {
        interpolator.SetState(InterpolationState.Hide);
        interpolator.Play();
    }

    public void Flash(int slotId) {
        objectivesSlot[slotId].Flash();
    }

    public void MoveBack() {
        // The guard keeps a second call from saving already-pushed positions as the normal ones.
        if (movedBack)
            return;

        movedBack = true;

        // Saves local positions, which Normolize writes back as local positions.
        normalPos = new Vector3[transform.GetChildCount()];

        for (int i = 0; i < normalPos.Length; ++i) {
            normalPos[i] = transform.GetChild(i).localPosition;
        }

        for (int i = 0; i < transform.GetChildCount(); ++i) {
            // Moves in world z, while the saved values are local.
            transform.GetChild(i).position += new Vector3(0, 0, 20);
        }
    }

    public void Normolize() {
        movedBack = false;

        for (int i = 0; i < normalPos.Length; ++i) {
            transform.GetChild(i).localPosition = normalPos[i];
        }
    }

    #endregion

    #region IMainThread interface
    public void LevelStart() {
        if (LevelControl.Instance.currentLevel == 0)
            Show();
        else
            Hide();
    }

    public void LevelEnd() {
        Hide();
    }

    public void PlayerDeath()
    { }

    public void PlayerFinish()
    { }

    public void PlayerDeathStart()
    { }
    #endregion

    #region MonoBehaviour
    void Start() {
        Instance = this;
        MainThread.GetInstance().AddListener(this);

        // Cached here too, so Normolize works even if MoveBack was never called.
        normalPos = new Vector3[transform.GetChildCount()];

        for (int i = 0; i < normalPos.Length; ++i) {
            normalPos[i] = transform.GetChild(i).localPosition;
        }

        interpolator = gameObject.AddComponent<Interpolator>();
        // Eases out: starts with slope 2 and settles with slope 0.
        interpolator.Curve = new AnimationCurve(
            new Keyframe(0, 0, 2, 2),
            new Keyframe(1, 1, 0, 0)
        );
        interpolator.LerpPosition = true;
        interpolator.SetListener(this);
        interpolator.Speed = 2f;

        Vector3 startPos = transform.localPosition;
        Vector3 toPos = startPos;
        Vector3 fromPos = startPos + new Vector3(0f, 2f, 0f);

        interpolator.SetFrom(fromPos);
        interpolator.SetTo(toPos);
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator) {
        switch (state) {
            case InterpolationState.Hide:
            // Slot sprites are disabled only here, after the slide-out finishes, so they stay
            // visible while the panel moves.
            for (int i = 0; i < objectivesSlot.Length; ++i) {
                objectivesSlot[i].Hide();
            }
            break;
        }
    }
    #endregion
}
