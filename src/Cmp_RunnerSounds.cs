using UnityEngine;

/// <summary>
/// Sounds for component Objects/Runner
/// </summary>
public class Cmp_RunnerSounds : ComponentBase, IRunner
{
	/// <summary>
	/// Folder name that is resolved once into a sound index.
	/// </summary>
	const string SOUNDS_RUNNER_FALL = "Objects/Runner/Fall";

	// Созданные сторонние компоненты
	AudioSource sourceFall;

	SoundsPlayer player; // ссылка на синглтон-плеер, для обращения к его методам
	
	// ссылка на объект-компонента, который реализует интерфейс
	Runner runner;

	/// <summary>
	/// Shared by all runners.
	/// </summary>
	public static string lastReplicName = string.Empty;

	/// <summary>
    /// Поиск существующих AudioSource'ов, добавленных разработчиком в этот компонент.
	/// </summary>
	void FindAudioSources()
	{
		AudioSource[] allAudioSources = GetComponents<AudioSource>();
		GameObject parentObject = gameObject;
		// Maps the source count to a case, 2 or more gives 0, 1 gives 1, and none gives 2, so a
		// source always exists afterwards.
		switch (allAudioSources != null ? 2 - Mathf.Min(2, allAudioSources.Length) : 2)
		{
			case 0: // если источников 2 и больше - присвоить первый
				sourceFall = allAudioSources[0];
				break;
			case 1: // если источник 1 - присвоить его
				sourceFall = allAudioSources[0];
					break;
			default: // если источников 0 - создать новый
				sourceFall = parentObject.AddComponent<AudioSource>();
				break;
		}
	}

	/// <summary>
	/// Инициализация компонента. Вызывается 1 раз при создании компонента в игре.
	/// <param name="firstInit">Если это первый вызов компонента, то вызввать тяжёлые операции, обращения к ресурсам и создания объектов.</param>
	/// </summary>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
            // Создание
			player = SoundsPlayer.Instance;
			runner = playObject as Runner; // кастование к родительскому объекту
			FindAudioSources();

			// Конвертация имён звуков в индексы
			if (soundRunnerFall == -2)
			{
				// Index is static and -2 marks it as unresolved, so the lookup runs once for all
				// runners.
				soundRunnerFall = player.GetFoldexIndex(SOUNDS_RUNNER_FALL);
			}
		}
		// Re-registers on every init because Runner clears its listeners when it initialises.
		runner.AddListener(this); // подписка слушателем к родительскому объекту
	}

	private static int soundRunnerFall = -2;

	#region interface impl
	/// <summary>
	/// Run this instance.
	/// </summary>
	public void Run()
	{
	}

	/// <summary>
	/// Jump this instance.
	/// </summary>
	public void Jump()
	{
	}

	/// <summary>
	/// Die this instance.
	/// </summary>
	public void Die()
	{
	}

	/// <summary>
	/// Lands the
	/// ground.
	/// </summary>
	public void LandGround()
	{
	}

	/// <summary>
	/// Falls the on
	/// ground.
	/// </summary>
	public void FallOnGround()
	{
		// Fall sound plays when the tumble ends and FallOnGround fires.
		player.PlayFolder(sourceFall, soundRunnerFall, QueueType.NotEnqueueForce);
	}
	#endregion
}
