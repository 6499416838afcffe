/*
 * Draws an animated immediate-mode shop, in edit mode too, that lists power-ups, their upgrade
 * chain and a coin purchase button. On each OnGUI pass the top button toggles visibility; the pass
 * then applies a screen-scaled matrix, rebuilds the styles and advances the open/close animation,
 * and it draws both panels while the scale is above its minimum. Picking a power-up selects it and
 * resets the upgrade scroll, and buying spends coins through GameInfo. The same animation also
 * drives Time.timeScale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FM2_Test_GUI : MonoBehaviour
{
    [SerializeField]
    private FM2_PowerUpBase[] powerUps;

    private FM2_PowerUpBase selectedPowerUp;

    [SerializeField]
    private AnimationCurve animCurve;

    private GUIStyle stylePowerUp;
    private GUIStyle stylePowerUpSelected;

    private GUIStyle styleUpgradeDown;
    private GUIStyle styleUpgradeUp;
    private GUIStyle styleUpgradeSelected;

    private GUIStyle styleBuy;
    private GUIStyle styleBuyCant;

    private Vector2 scrollPowerUpds = Vector2.zero;
    private Vector2 scrollUpgrades = Vector2.zero;

    /// <summary>
    /// Whether the shop is requested open; AnimateGUI moves the animation toward this state instead
    /// of jumping to it.
    /// </summary>
    private bool gui = false;

    /// <summary>
    /// Open progress from 0 (closed) to 1 (open); rotation, scale and time scale all derive from
    /// it.
    /// </summary>
    private float guiAnimationW = 0f;
    /// <summary>
    /// Signed rate in [-1, 1] that ramps toward +1 while opening and -1 while closing, which gives
    /// the progress an accelerating start.
    /// </summary>
    private float timeWeight = 0f;

    private float realMarketX = 512f;
    private float guiScale = 0.0001f;
    private float guiRotation = 360f;

    private void DrawBackground(Rect rect)
    {
        GUI.Box(rect, string.Empty);
    }

    private bool DrawButton(Rect rect, int line, string text, GUIStyle style, bool h = false)
    {
        float sx = 10f;
        float sy = 10f;

        float w = (h ? rect.height : 40f);
        float x = rect.width - sx * 2f;
        float y = rect.y + sy * line + w * (line - 1f);

        return GUI.Button(new Rect(rect.x + sx, y, x, w), text, style);
    }

    private void DrawPowerUps()
    {
        DrawBackground(new Rect(-381f, -260f, 368f, 502));

        // Content height grows 50 px per entry, which matches DrawButton's 40 px rows plus the 10
        // px gap.
        scrollPowerUpds = GUI.BeginScrollView(new Rect(-380f, -260f, 366f, 500), scrollPowerUpds, new Rect(0f, 0f, 350f, 50f * powerUps.Length));

        for (int i = 0; i < powerUps.Length; i++)
        {
            if (DrawButton(new Rect(0f, 0f, 350f, 30f), i + 1, powerUps[i].DisplayName, powerUps[i] == selectedPowerUp ? stylePowerUpSelected : stylePowerUp))
            {
                selectedPowerUp = powerUps[i];
                scrollUpgrades = Vector2.zero;
            }
        }

        GUI.EndScrollView();
    }

    private void DrawUpgrades()
    {
        DrawBackground(new Rect(13f, -260f, 368f, 502));

        if (selectedPowerUp == null) return;

        scrollUpgrades = GUI.BeginScrollView(new Rect(14f, -260f, 366f, 450), scrollUpgrades, new Rect(0f, 0f, 350f, 50f * selectedPowerUp.UpgradesCount));

        bool down = false;

        for (int i = 0; i < selectedPowerUp.UpgradesCount; i++)
        {
            FM2_UpgradeBase upgrade = selectedPowerUp.GetUpgrade<FM2_UpgradeBase>(i);

            GUIStyle style = null;
            
            // Once the current upgrade is reached, down stays true, so it and every later upgrade
            // ignore clicks; only earlier upgrades can be selected by clicking.
            if (upgrade == selectedPowerUp.GetCurrentUpgrade<FM2_UpgradeBase>())
            {
                down = true;
                style = styleUpgradeSelected;
            }
            else
            {
                style = down ? styleUpgradeUp : styleUpgradeDown;
            }

            if (DrawButton(new Rect(0f, 0f, 350f, 30f), i + 1, upgrade.DisplayName, style))
            {
                if (down == false)
                {
                   selectedPowerUp.SetUpgrade(i); 
                }
            }
        }

        GUI.EndScrollView();

        bool can = selectedPowerUp.CanUpgrade;
        int cost = can ? selectedPowerUp.GetNextUpgrade<FM2_UpgradeBase>().Cost : 0;

        string word = can ? "Cost: " + cost : "FULL";

        // A purchase needs a click, a next upgrade and more coins than the cost; e.g. 100 coins
        // cannot buy a 100-cost upgrade.
        if (DrawButton(new Rect(14f, 182f, 350f, 30f), 1, word, can ? styleBuy : styleBuyCant, true) && can && GameInfo.GetTotalCoin() > cost)
        {
            selectedPowerUp.DoTheUpgrade();

            GameInfo.PurchaseForCoin(cost);
        }

        DrawButton(new Rect(14f, 182f + 30f, 350f, 18f), 1, "You have " + GameInfo.GetTotalCoin() + " coins", styleBuyCant, true);
    }

    private void SetGUI()
    {
        // k scales the 1024-wide layout to the screen; e.g. a 2048 px wide screen gives k = 2,
        // which doubles both the offset and the scale.
        float k = (float)Screen.width / 1024f;

        GUI.matrix *= Matrix4x4.TRS(new Vector3(realMarketX * k, (float)Screen.height * 0.5f, 0f), Quaternion.Euler(0f, 0f, guiRotation), new Vector3(k * guiScale, k * guiScale, 1f));
    }

    private GUIStyle GenerateStyleButton(Color color, bool bold)
    {
        return new GUIStyle("TextField")
        {
            normal = {textColor = color},
            alignment = TextAnchor.MiddleCenter,
            fontStyle = bold ? FontStyle.Bold : FontStyle.Normal,
            hover = {textColor = Color.cyan},
            active = {textColor = Color.cyan}
        };
    }

    private GUIStyle GenerateStyleInfo(Color color, bool bold)
    {
        return new GUIStyle("Box")
        {
            normal = {textColor = color},
            alignment = TextAnchor.MiddleCenter,
            fontStyle = bold ? FontStyle.Bold : FontStyle.Normal,
        };
    }

    private void GenerateStyles()
    {
        stylePowerUp = GenerateStyleButton(Color.yellow, false);
        stylePowerUpSelected = GenerateStyleButton(Color.red, true);

        styleUpgradeDown = GenerateStyleButton(Color.yellow, false);
        styleUpgradeUp = GenerateStyleButton(Color.grey, false);
        styleUpgradeSelected = GenerateStyleButton(Color.red, true);

        styleBuy = GenerateStyleButton(Color.red, true);
        styleBuyCant = GenerateStyleInfo(Color.red, false);

    }

    private void AnimateGUI()
    {
        if (gui)
        {
            // Each call moves the weight by 2 × fixedDeltaTime, clamped to [-1, 1]; e.g. with
            // fixedDeltaTime 0.02 it reaches 1 after 25 calls from 0.
            timeWeight = Mathf.Min(1f, (timeWeight + Time.fixedDeltaTime * 2f));
        }
        else
        {
            timeWeight = Mathf.Max(-1f, (timeWeight - Time.fixedDeltaTime * 2f));
        }

        float previousAnimationW = guiAnimationW;
        guiAnimationW = Mathf.Max(0f, Mathf.Min(1f, guiAnimationW + 2f * Time.fixedDeltaTime * timeWeight));

        guiRotation = Mathf.Lerp(-360f, 0f, animCurve.Evaluate(guiAnimationW));
        // Progress 0 maps to -360° and near-zero scale and progress 1 maps to 0° and full scale,
        // so the shop spins in as it grows.
        guiScale = Mathf.Lerp(0.0001f, 1f, animCurve.Evaluate(guiAnimationW));

        // The game slows as the shop opens. At guiAnimationW 0.5 the time scale is 0.5, and when
        // fully open it is 0. It is set back to 1 once, on the frame the shop fully closes.
        if (guiAnimationW > 0f || previousAnimationW > 0f)
        {
            Time.timeScale = 1f - guiAnimationW;
        }
    }

    void OnGUI()
    {
        if (DrawButton(new Rect(-10f, 40f, 150f, 60f), 0, "Show Market", styleBuy))
        {
            gui = !gui;

            // The weight resets only when the animation is at rest, so toggling mid-animation
            // keeps the current momentum.
            if (guiScale <= 0.0001 || guiScale >= 1f)
            {
                timeWeight = 0f;
            }
        }

        SetGUI();
        GenerateStyles();
        AnimateGUI();

        if (guiScale > 0.0001f)
        {
            DrawBackground(new Rect(-412f, -284f, 824f, 568));

            DrawPowerUps();
            DrawUpgrades();
        }
    }
}
