using UnityEngine;

public class BonusX : Bonus
{
    /// <summary>
    /// Путь к звуку бонуса. 
    /// </summary>
    private const string SOUNDS_BONUS_MAGNET = "Objects/MagnetBonus";
    private static Bonus instance;

    /// <summary>
    /// Максимальная поддерживаемый уровень плаща.
    /// </summary>
    private static int MAX_LEVEL_CLOAK = 3;

    /// <summary>
    /// Максимальная поддерживаемый уровень сандалий.
    /// </summary>
    private static int MAX_LEVEL_SANDALS = 3;

    /// <summary>
    /// Максимальная поддерживаемый уровень каски.
    /// </summary>
    private static int MAX_LEVEL_SHEEP = 5;

    /// <summary>
    /// Максимальная поддерживаемый уровень коктейля.
    /// </summary>
    private static int MAX_LEVEL_HERMES = 2;


    /// <summary>
    /// Максимальная поддерживаемый уровень плаща.
    /// </summary>
    public static int MaxLevelCloak
    {
        get { return MAX_LEVEL_CLOAK; }
        // Negative values clamp to 0. There is no upper bound.
        set { MAX_LEVEL_CLOAK = value < 0 ? 0 : value; }
    }

    /// <summary>
    /// Максимальная поддерживаемый уровень сандалий.
    /// </summary>
    public static int MaxLevelSandals
    {
        get { return MAX_LEVEL_SANDALS; }
        // Same clamp as MaxLevelCloak.
        set { MAX_LEVEL_SANDALS = value < 0 ? 0 : value; }
    }

    /// <summary>
    /// Максимальная поддерживаемый уровень каски.
    /// </summary>
    public static int MaxLevelSheep
    {
        get { return MAX_LEVEL_SHEEP; }
        // Same clamp as MaxLevelCloak.
        set { MAX_LEVEL_SHEEP = value < 0 ? 0 : value; }
    }

    /// <summary>
    /// Максимальная поддерживаемый уровень коктейля.
    /// </summary>
    public static int MaxLevelHermes
    {
        get { return MAX_LEVEL_HERMES; }
        // Same clamp as MaxLevelCloak.
        set { MAX_LEVEL_HERMES = value < 0 ? 0 : value; }
    }

    public static Bonus Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // Whichever BonusX wakes last becomes the static Instance.
        instance = this;
    }

    public override string GetKeyName()
    {
        return "_obstacles/bonusX";
    }

    public static bool UseInGamePowerUp
    {
        get { return false; }
    }

    /// <summary>
    /// The level properties are plain statics and are not checked against the MaxLevel values.
    /// </summary>
    public static int CloakLevel { get; set; }

    public static int SandalsLevel { get; set; }

    public static int SheepLevel { get; set; }

    public static int HermesLevel { get; set; }

    public static void ResetAllPowerUps()
    {
    }

    protected override void ActivateBonus() {
        // Picking the bonus up again while it is active is ignored.
        if (state == States.Activated) {
            return;
        }

        activeTime = 0f;
        base.ActivateBonus();
    }

    protected override void OnDeactivate() {
        if (state == States.Activated) {
            base.OnDeactivate();
        }
    }

    public override bool ChanceToCreate
    {
        // This bonus is never created by chance.
        get { return false; }
    }
}
