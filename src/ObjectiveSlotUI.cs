/*
 * Shows one objective slot's icon and completion mark, scaling the icon with the objective's
 * progress. ObjectivesUI calls Show with the slot index, and Update then keeps the icon, mark and
 * scale in step while shown, easing the scale toward its target. Flash jumps the scale ahead of
 * progress, and Update eases it back.
 */
using UnityEngine;

/// <summary>
/// UI для отображения состояния задания
/// </summary>
public class ObjectiveSlotUI : MonoBehaviour {
    exPlane[] exSprites;

    #region Parameters

    /// <summary>
    /// -1 until Show sets it; UpdateInfo ignores any slot outside 0..2.
    /// </summary>
    int slot = -1;

    bool showed;

    #endregion

    [SerializeField]
    IconController icon;

    [SerializeField]
    exSprite completSprite;

    Objective currentObjective {
        get {
            if (ObjectiveController.Instance.Slots == null)
                return null;

            return ObjectiveController.Instance.Slots[slot];
        }
    }

    #region API

    /// <summary>
    /// Вызов из ObjectivesUI
    /// </summary>
    /// <param name="slotId">Slot identifier.</param>
    public void Show(int slotId) {
        slot = slotId;

        foreach (exPlane plane in exSprites) {
            plane.enabled = true;
        }

        completSprite.enabled = currentObjective.Comleated;

        showed = true;
    }

    /// <summary>
    /// Вызов из ObjectivesUI
    /// </summary>
    public void Hide() {
        foreach (exPlane plane in exSprites) {
            plane.enabled = false;
        }

        showed = false;
    }

    /// <summary>
    /// Мигнуть задачай
    /// </summary>
    public void Flash() {
        // Jumps 0.1 ahead of progress, e.g. 0.5 gives 0.6 and a scale of 1.6 times normal;
        // UpdateInfo then eases it back.
        float progressCoeff = currentObjective.ProgressCoeff + 0.1f;
        progressCoeff = Mathf.Max(0, progressCoeff);
        progressCoeff = Mathf.Min(1, progressCoeff);

        icon.Scale = Vector2.Lerp(normalScale, maxScale, progressCoeff);
    }

    #endregion

    #region Private

    void UpdateInfo() {
        if (slot < 0 || slot >= 3 || !showed)
            return;

        if (ObjectiveController.Instance.Slots == null || currentObjective == null)
            return;

        float progressCoeff = currentObjective.ProgressCoeff;

        progressCoeff = Mathf.Max(0, progressCoeff);
        progressCoeff = Mathf.Min(1, progressCoeff);

        // Target scale runs from normal at no progress to double at full progress.
        currentScale = Vector2.Lerp(normalScale, maxScale, progressCoeff);

        // Any exception in these updates is swallowed, leaving the slot as it was for this frame.
        try {
            if (currentObjective.Icon != icon.GetCurrentIcon())
                icon.SetIcon(currentObjective.Icon);

            if (completSprite.enabled != currentObjective.Comleated)
                completSprite.enabled = currentObjective.Comleated;

            if (icon.Scale != currentScale)
                icon.Scale = Vector2.MoveTowards(icon.Scale, currentScale, Time.deltaTime * (maxScale - normalScale).magnitude);
        } catch {
        }
    }

    #endregion

    #region MonoBehaviour

    Vector2 normalScale;
    Vector2 maxScale;
    Vector2 currentScale;

    void Awake() {
        exSprites = GetComponentsInChildren<exPlane>();

        normalScale = icon.Scale;
        maxScale = normalScale * 2f;

        showed = false;
    }

    void Update() {
        UpdateInfo();
    }

    #endregion
}
