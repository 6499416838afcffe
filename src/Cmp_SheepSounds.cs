using UnityEngine;

/// <summary>
/// Sounds for component Objects/Sheep. Реализованы только те звуки, которых доступны в слушателе компонента.
/// </summary>
public class Cmp_SheepSounds : ComponentBase, ISheep
{
	const string SOUNDS_SHEEP_RIDE = "Objects/Sheep/Ride";
	
	// Созданные сторонние компоненты
	AudioSource audioSource; // звук стапа баранки

	// ссылка на родительский объект
	Sheep sheep;
	
	SoundsPlayer player; // ссылка на синглтон-плеер, для обращения к его методам
	
	/// <summary>
	/// Static index, where -2 means not yet resolved.
	/// </summary>
	private static int soundSheepRide = -2;

	/// <summary>
	/// Инициализация компонента. Вызывается 1 раз при создании компонента в игре.
	/// <param name="firstInit">Если это первый вызов компонента, то вызввать тяжёлые операции, обращения к ресурсам и создания объектов.</param>
	/// </summary>
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
            // Создание
			sheep = playObject as Sheep; // кастование к родительскому объекту
			player = SoundsPlayer.Instance;
			if (soundSheepRide == -2) 
			{
				soundSheepRide = player.GetFoldexIndex(SOUNDS_SHEEP_RIDE);
			}
			// Uses a shared ride audio source taken from storage, not one owned by this sheep.
			audioSource = ObjectsSourcesStorage.Instance.AudioSourceSheepRide;
		}
		// Registers again on every init.
		sheep.AddSheepListener(this); // подписка слушателем к родительскому объекту
	}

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
	/// Ride this instance.
	/// </summary>
	public void Ride()
	{
		// Ride sound is played with NotEnqueueForce.
		player.PlayFolder(audioSource, soundSheepRide, QueueType.NotEnqueueForce);
	}
	#endregion
}
