/*
 * Shows the start-of-game countdown digits as a bitmap text that pops in with a scale animation.
 * Initialize builds and styles the text once and hides it on every call. ChangePhase is then
 * called for each step: it shows the digit for phases 1 to 4 and hides the text on 0. Phase 3 also
 * resets the text position and, depending on the current level, either starts the connection's
 * game or hides the market UI and opens the mission menu.
 */
using UnityEngine;

/// <summary>
/// Эффекты для цифр начала игры
/// </summary>
public class Cmp_StartSurvivalText : ComponentBase, IInterpolationListener
{
    [SerializeField]
    private AnimationCurve crvShowUp;
    [SerializeField]
    private AnimationCurve crvCycle;
    [SerializeField]
    private AnimationCurve crvHide;

    [SerializeField]
    private Color textColorTop;
    [SerializeField]
    private Color textColorBot;

    private string startBattleCounter;

    private exSpriteFont bmpText;
    private Interpolator bmpTextInter;

    private Vector3 initPos;

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            bmpText = BmpTextManager.BuildText("battleText", new Vector2(0.5f, 0.75f), textColorTop, textColorBot, exPlane.Anchor.MidCenter);
            initPos = bmpText.transform.localPosition;
            bmpText.scale = new Vector2(0.025f, 0.025f);
            bmpText.useShadow = true;
            bmpText.shadowBias = new Vector2(0.075f, -0.075f);
            Color newColor = Color.black;
            newColor.a = 0.5f;
            bmpText.shadowColor = newColor;
            bmpText.useOutline = true;
            bmpText.outlineWidth = 0.03f;
            bmpText.outlineColor = textColorBot * 1.25f;

            bmpTextInter = bmpText.gameObject.GetComponent<Interpolator>();
            bmpTextInter.Curve = crvShowUp;
            bmpTextInter.LerpPosition = false;
            bmpTextInter.LerpRotation = true;
            bmpTextInter.LerpScale = true;
            bmpTextInter.SetListener(this);
            // This is only the initial scale range; ChangePhase overwrites it for each digit.
            bmpTextInter.SetScaleFromTo(new Vector3(2f, 2f, 1), new Vector3(1f, 1f, 1));
            bmpTextInter.SetRotationFromTo(new Vector3(0, 0, 0), new Vector3(0.0f, 0.0f, 0.0f));




        }
        bmpText.gameObject.SetActiveRecursively(false);
    }

    public void ChangePhase(int phaseIndex)
    {
        // Only phase 3 reactivates the text and restores its saved position, so phases 1, 2 and 4
        // rely on the text still being active.
        if (phaseIndex == 3)
        {
            // On level 0 with internet, the connection game starts. On any other level whose
            // next-level flag is set, the market is hidden and the mission menu is shown.
            if (LevelControl.Instance.currentLevel == 0 && Connect.instance.HasInternet)
            {
                Connect.instance.StartGame();
            }
            if (LevelControl.Instance.currentLevel != 0 && LevelNextButton.GetInstance().isNextLevel)
            {
                FM2_LevelStartMarket.ForceHideIcons();
                MarketPlace.Instance.Hide();
                LevelInGameMenu.GetInstance().ShowMissionMenu();
            }
            bmpText.gameObject.SetActiveRecursively(true);
            bmpText.transform.localPosition = initPos;
        }

        if (phaseIndex == 0)
        {
            bmpText.gameObject.SetActiveRecursively(false);
            return;
        }

        // Lower digits start larger: 3 shrinks from 1 to 0.5, 2 from 1.25 to 0.75 and 1 from 1.5
        // to 1. Any other value, such as 4, uses the phase 3 range.
        switch (phaseIndex)
        {
            case 3:
                bmpTextInter.SetScaleFromTo(new Vector3(1f, 1f, 1), new Vector3(0.5f, 0.5f, 1f));
                break;
            case 2:
                bmpTextInter.SetScaleFromTo(new Vector3(1.25f, 1.25f, 1), new Vector3(0.75f, 0.75f, 1f));
                break;
            case 1:
                bmpTextInter.SetScaleFromTo(new Vector3(1.5f, 1.5f, 1), new Vector3(1f, 1f, 1f));
                break;
            default:
                bmpTextInter.SetScaleFromTo(new Vector3(1f, 1f, 1), new Vector3(0.5f, 0.5f, 1f));
                break;
        }

        // Phases 1 to 4 set the digit text and replay the show-up animation at speed 3. Any other
        // nonzero value gets its scale set but plays nothing.
        switch (phaseIndex)
        {
            case 1:
            case 2:
            case 3:
            case 4:

                bmpTextInter.LerpRotation = true;
                bmpTextInter.Speed = 3;
                bmpTextInter.Curve = crvShowUp;

                bmpText.text = phaseIndex.ToString();
                bmpTextInter.SetState(InterpolationState.ShowUp);
                bmpTextInter.Play();
                break;


            case 0:
                break;
        }
    }

    /// <summary>
    /// Required by IInterpolationListener; the end of the animation needs no handling here.
    /// </summary>
    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {

    }
}
