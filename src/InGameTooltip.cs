/*
 * Drives the pause and level-end panel: Show turns its sprites on and fills it either with
 * level-pack hints or, in survival mode, with one mission scroll per objective slot, and Hide
 * turns everything off again. Show then slides the panel down from 12 units above its rest
 * position through the Interpolator found in Awake. InterpolationEnd gives tooltip control back to
 * the first wing once that ShowUp run ends. Awake records the rest position, caches the head and
 * wing components, registers itself as the interpolator listener and hides the panel, so Show
 * relies on Awake having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameTooltip : MonoBehaviour, IInterpolationListener
{
    [SerializeField]
    private exSprite paper;
    [SerializeField]
    private inGameScroll[] scrolls;
    [SerializeField]
    private exSprite top;
    [SerializeField]
    private exSprite bottom;
    [SerializeField]
    private exSprite middle;
    [SerializeField]
    private Transform sheeps;
    [SerializeField]
    private exSpriteFont mainText;

    private Interpolator inter;
    private SheepWingsTooltip[] wings;
    private InGameToolTipHead head;
    private Vector3 normalPos;

    private static InGameTooltip instance;
    /// <summary>
    /// Set in Awake to the component that woke last; null before any Awake has run.
    /// </summary>
    public static InGameTooltip Instance
    {
        get { return instance; }
    }
    public void Show(bool survival, bool levelEnd = false)
    {
        #region Show/Hide things
        foreach (var spr in top.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = true;
        foreach (var spr in bottom.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = true;
        foreach (var spr in middle.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = true;
        // Non-survival mode shows the paper backdrop and hints instead of the mission scrolls.
        if (!survival)
        {
            foreach (var spr in paper.transform.GetComponentsInChildren<exSprite>())
                spr.enabled = true;
            foreach (var scroll in scrolls)
                scroll.Hide();
            head.Text = "提示";//"hint";
            mainText.text = "暂停";//"pause";
            // Each text change here is followed by ForceUpdateMesh on the label's own mesh, so the
            // new string is pushed into the mesh at once.
            mainText.ForceUpdateMesh(mainText.transform.GetComponent<MeshFilter>().mesh);
            List<LevelPackHints> hints = new List<LevelPackHints>();
            int pack, num;
            // pack is cast to Constants.LevelPack; a pack with no case below leaves the list
            // empty, and that empty array is still passed to Hints.
            LevelController.GetLevelPackLevel(out pack, out num);
            switch ((Constants.LevelPack)pack)
            {
                case Constants.LevelPack.RUNNER:
                    hints.Add(LevelPackHints.RunnerDeath);
                    hints.Add(LevelPackHints.RunnerJump);
                    break;
                case Constants.LevelPack.BARRIER:
                    // Random.Range with int bounds excludes the upper bound, so this picks one of
                    // two hint sets with equal odds: 0 gives the death and jump hints, 1 the
                    // levitation hint alone.
                    if (Random.Range(0, 2) == 0)
                    {
                        hints.Add(LevelPackHints.BarrierDeath);
                        hints.Add(LevelPackHints.BarrierJump);
                    }
                    else
                    {
                        hints.Add(LevelPackHints.BarrierLevitation);
                    }
                    break;
                case Constants.LevelPack.SHEEP:
                    {
                        hints.Add(LevelPackHints.SheepDeath);
                        hints.Add(LevelPackHints.SheepDust);
                        hints.Add(LevelPackHints.SheepRide);
                        break;
                    }
                case Constants.LevelPack.POWERLIFTER:
                    {
                        hints.Add(LevelPackHints.PowerlifterDeath);
                        hints.Add(LevelPackHints.PowerlifterJump);
                        break;
                    }
                case Constants.LevelPack.ROPERS:
                    {
                        hints.Add(LevelPackHints.PullersDeath);
                        // The death hint is always added, plus one of three extras chosen by
                        // Random.Range(0, 3) returning 0, 1 or 2.
                        switch (Random.Range(0, 3))
                        {
                            case 0:
                                hints.Add(LevelPackHints.PullersJumpCenter);
                                break;
                            case 1:
                                hints.Add(LevelPackHints.PullersJumpSide);
                                break;
                            case 2:
                                hints.Add(LevelPackHints.PullersMegacoin);
                                break;
                        }
                        break;
                    }
                case Constants.LevelPack.BULLMAN:
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            hints.Add(LevelPackHints.CowthrowerJump);
                            hints.Add(LevelPackHints.CowthrowerFly);
                        }
                        else
                        {
                            hints.Add(LevelPackHints.CowthrowerDeath);
                        }
                        break;
                    }
                case Constants.LevelPack.HERMES:
                    {
                        hints.Add(LevelPackHints.PullersMegacoin);
                        break;
                    }
            }

            Hints.Instance.Show(hints.ToArray());
        }
        else
        {
            // Scroll i is bound to objective slot i, so the slot array must have at least as many
            // entries as there are scrolls.
            for (int i = 0; i < scrolls.Length; i++)
            {
                scrolls[i].SetMission(i);
                // levelEnd is passed on so completed missions play their stamp animation only on
                // the end-of-level panel.
                scrolls[i].Show(levelEnd);
            }
            head.Text = "任务";//"missions";
            mainText.text = levelEnd ? "爬起来再跑!" : "暂停";//"go again!" : "pause";
            mainText.ForceUpdateMesh(mainText.transform.GetComponent<MeshFilter>().mesh);
            Hints.Instance.Hide();
        }
        foreach (var spr in sheeps.GetComponentsInChildren<exSprite>())
            spr.enabled = true;
        head.Show();
        mainText.enabled = true;

        #endregion

        // The first wing loses tooltip control while the panel slides in and gets it back in
        // InterpolationEnd; sheeps needs at least one SheepWingsTooltip child for this index.
        wings[0].NeedTooltipControl = false;
        inter.SetTo(normalPos);
        // Example: with normalPos (0, 2, 0) the panel jumps to (0, 14, 0) and is interpolated back
        // down to (0, 2, 0).
        transform.localPosition = normalPos + new Vector3(0, 12, 0);
        inter.SetFrom(transform.localPosition);
        inter.SetState(InterpolationState.ShowUp);
        inter.Play();
    }

    public void Hide()
    {
        foreach (var spr in top.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = false;
        foreach (var spr in bottom.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = false;
        foreach (var spr in middle.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = false;
        foreach (var spr in paper.transform.GetComponentsInChildren<exSprite>())
            spr.enabled = false;
        foreach (var spr in sheeps.GetComponentsInChildren<exSprite>())
            spr.enabled = false;

        foreach (var scroll in scrolls)
            scroll.Hide();

        foreach (var spr in sheeps.GetComponentsInChildren<exSprite>())
            spr.enabled = false;
        head.Hide();
        mainText.enabled = false;
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        // Only the end of a ShowUp run on this panel's own interpolator restores control to the
        // first wing.
        if (state == InterpolationState.ShowUp)
            if (interpolator == inter)
                wings[0].NeedTooltipControl = true;
    }

    private void Awake()
    {
        instance = this;
        head = GetComponentInChildren<InGameToolTipHead>();
        inter = GetComponent<Interpolator>();
        inter.SetListener(this);
        // Captured before any Show moves the panel, so the 12-unit offset in Show is measured from
        // the scene's rest position.
        normalPos = transform.localPosition;
        wings = sheeps.GetComponentsInChildren<SheepWingsTooltip>();
        // Every wing starts without tooltip control; afterwards Show and InterpolationEnd switch
        // only the first one.
        foreach (var wing in wings)
            wing.NeedTooltipControl = false;
        // Starts hidden so no part of the panel is drawn until Show is called.
        Hide();
    }
}
