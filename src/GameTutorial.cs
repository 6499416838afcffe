/*
 * Shows a tutorial hint prefab over the game and keeps the game frozen until the pointer is
 * released. Show asks TutorialChooser for the type, instantiates the matching prefab in front of
 * the second camera, saves Time.timeScale and disables BoxButtonListener. Update runs only between
 * Show and Hide and pins timeScale at 0. Hide restores the saved scale, re-enables the listener,
 * destroys the instance and shows the level-start market icons, the same call made when no
 * tutorial is chosen.
 */
using UnityEngine;

/// <summary>
/// Класс, показывающий мигающие подсказки перед некоторыми испытаниями.
/// Повешен на префаб "Tutorial".
/// </summary>
public class GameTutorial : MonoBehaviour
{
    #region InspectorParams
    [SerializeField]
    private GameObject tutorialOne;

    [SerializeField]
    private GameObject tutorialTwo;

    [SerializeField]
    private GameObject tutorialThree;

    [SerializeField]
    private GameObject tutorialFour;

    [SerializeField]
    private GameObject webTutorialOne;

    [SerializeField]
    private GameObject webTutorialFour;
    #endregion

    /// <summary>
    /// Awake sets this to Camera.allCameras[1], so at least two cameras must exist by then.
    /// </summary>
    private Camera cam;            // Камера для обнаружения нажатий на кнопку OK.

    private GameTutorialType curType;

    private bool buttonShowed;     // Была ли нарисована кнопка.

    private GameObject newTutorial;
    private Transform button;      // Ссылка на объект кнопки.

    private float lastTimeScale = 1.0f;    // Последнее значение Time.timeScale.

    #region ClassProperties
    /// <summary>
    /// Экземпляр данного класса.
    /// </summary>
    public static GameTutorial Instance { get; private set; }

    public GameTutorialType CurrentType { get { return this.curType; } }
    #endregion

    #region ClassMethods
    /// <summary>
    /// Начинает показывать туториалы.
    /// </summary>
    public void Show()
    {
        this.curType = TutorialChooser.CurType(false);

        // Если вместо туториала указано пустое, то запускается уровень.
        if (this.curType == GameTutorialType.Hide)
        {
            FM2_LevelStartMarket.Instance.ShowIcons(SolrizoStart.germesStartPosition);
            return;
        }

        // Show(type) calls Hide when the chosen prefab is missing, and Hide resets curType to
        // Hide. The second check stops here so the component is not re-enabled.
        this.Show(this.curType);
        if (this.curType == GameTutorialType.Hide)
        {
            return;
        }

        this.enabled = true;

        // The scale is saved only after a prefab was created, so Hide returns the game to the
        // speed it had before the hint.
        this.lastTimeScale = Time.timeScale;

        if (BoxButtonListener.GetInstance() != null)
        {
            BoxButtonListener.GetInstance().enabled = false;
        }
    }

    /// <summary>
    /// Выключает туториалы.
    /// </summary>
    public void Hide()
    {
        this.curType = GameTutorialType.Hide;
        this.enabled = false;

        Time.timeScale = this.lastTimeScale;

        if (BoxButtonListener.GetInstance() != null)
        {
            BoxButtonListener.GetInstance().enabled = true;
        }

        MonoBehaviour.Destroy(this.newTutorial);

        FM2_LevelStartMarket.Instance.ShowIcons(SolrizoStart.germesStartPosition);
    }

    /// <summary>
    /// Отображает подсказку определённого типа.
    /// </summary>
    /// <param name="type">Тип подсказки.</param>
    private void Show(GameTutorialType type)
    {
        // The pause button is hidden even when no prefab is found.
        InGamePauseButton.GetInstance().Hide();

        GameObject curTutorial = null;

        switch (type)
        {
            case GameTutorialType.JumpOn:
                curTutorial = this.tutorialTwo;
                break;
            case GameTutorialType.Market:
                curTutorial = this.tutorialThree;
                break;
            case GameTutorialType.Battle:
                curTutorial = this.tutorialFour;
                break;
            // Jump, and any type without its own case, uses tutorialOne.
            case GameTutorialType.Jump:
            default:
                curTutorial = this.tutorialOne;
                break;
        }

        if (curTutorial == null)
        {
            this.Hide();
            return;
        }

        // Subtracting (0,0,-1) places the prefab one unit further along z than the camera.
        this.newTutorial = Instantiate(curTutorial, this.cam.transform.position - new Vector3(0.0f, 0.0f, -1.0f), Quaternion.identity) as GameObject;

        // The OK button is shown only when progress of the first survival level is at least 500.
        // Otherwise the button is deactivated and any release just closes the hint.
        buttonShowed = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) >= 500;

        this.button = this.newTutorial.transform.FindChild("_Button");

        if (!this.buttonShowed)
        {
            this.button.gameObject.SetActiveRecursively(false);
        }
    }
    #endregion

    #region UnityMethods
    private void Awake()
    {
        Instance = this;
        this.cam = Camera.allCameras[1];

        // The component disables itself at once so Update does not freeze time before Show runs.
        this.enabled = false;
    }

    private void Update()
    {
        // timeScale is reapplied every frame, so the game stays paused for as long as the hint is
        // up.
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0.0f;
        }

        if (Input.GetMouseButton(0))
        {
            // Получаем координаты касания.
            Vector3 mousePos = Input.mousePosition;
            mousePos = this.cam.ScreenToViewportPoint(mousePos);

            if (buttonShowed)
            {
                // While the pointer is held, the button grows to 1.1 when the pointer is in the
                // bottom strip (viewport x 0.35–0.65, y up to 0.1).
                if (mousePos.x >= 0.35f && mousePos.x <= 0.65f &&
                  mousePos.y <= 0.1f)
                {
                    this.button.localScale = Vector3.one * 1.1f;
                }
                else
                {
                    this.button.localScale = Vector3.one;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            this.button.localScale = Vector3.one;

            // Получаем координаты касания.
            Vector3 mousePos = Input.mousePosition;
            mousePos = this.cam.ScreenToViewportPoint(mousePos);

            // A release inside x 0.4–0.6, y up to 0.3 while the button is shown also disables this
            // type's texture through TutorialChooser. Every other release only hides the hint.
            if (buttonShowed && mousePos.x >= 0.4f && mousePos.x <= 0.6f &&
              mousePos.y <= 0.3f)
            {
                // Деактивирует текстуру, если есть кнопка и нажата.
                TutorialChooser.DisableTexture(this.curType);
                this.Hide();
            }
            else
            {
                this.Hide();
            }
        }
    }
    #endregion
}
