/*
 * Provides named audio channels. Awake publishes this object as Instance and adds ten AudioSource
 * components, each exposed by a read-only property. Callers such as Germes play through
 * Instance.Game, so Instance stays null until Awake has run.
 */
using UnityEngine;

public class HermesSourcesStorage : MonoBehaviour
{
    public static HermesSourcesStorage Instance { get; private set; }

	private AudioSource sheep;
	private AudioSource sheepShow;
	private AudioSource sheepHide;
	private AudioSource hero;
	private AudioSource ui;
    private AudioSource hermes;
    private AudioSource game;
    private AudioSource countDown;
	private AudioSource lightning;
	private AudioSource lightning_2;

    public AudioSource Sheep { get { return sheep; } }
	public AudioSource SheepShow { get { return sheepShow; } }
	public AudioSource SheepHide { get { return sheepHide; } }
	public AudioSource Hero { get { return hero; } }
	public AudioSource UI { get { return ui; } }
    public AudioSource Hermes { get { return hermes; } }
    public AudioSource Game { get { return game; } }
    public AudioSource CountDown { get { return countDown; } }
	public AudioSource Lightning { get { return lightning; } }
	public AudioSource Lightning_2 { get { return lightning_2; } }

    void Awake()
    {
        // Инициализация синглетона

		Instance = this;

		// Each channel is a separate AudioSource on the same object, so changing or stopping one
		// leaves the others alone.
		sheep = gameObject.AddComponent<AudioSource>();
		sheepShow = gameObject.AddComponent<AudioSource>();
		sheepHide = gameObject.AddComponent<AudioSource>();
		hero = gameObject.AddComponent<AudioSource>();
		ui = gameObject.AddComponent<AudioSource>();
        hermes = gameObject.AddComponent<AudioSource> ();
        game = gameObject.AddComponent<AudioSource> ();
        countDown = gameObject.AddComponent<AudioSource> ();
		lightning = gameObject.AddComponent<AudioSource> ();
		lightning_2 = gameObject.AddComponent<AudioSource> ();
    }
}
