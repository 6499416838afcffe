using UnityEngine;

// обёртка над визуальным компонентом.
public class Cmp_SheepRopeVisual : Cmp_VisualBase
{
	/// спрайт
	public exSprite sprite;
	/// спрайт-анимация
	public exSpriteAnimation animation;
	/// имена анимаций.
	public string[] animNames;
	/// тип анимациии
	private int type;

	#region Cmp_VisualBase implementation
	public override void Initialize(bool firstInit)
	{
		base.Initialize(firstInit);
        // Picks an index in 0..animNames.Length-1; an empty animNames array makes the next line
        // throw.
        type = Random.Range(0, animNames.Length);
		animation.Play(animNames[type]);
    }

    /// сообщает какой спрайт сейчас играется, нужно для корректного помещения в пул.
    public void GetInfoAboutSprite(out int spriteIndex, out int type)
    {
        // Reports the frame index and animation type so the pool can match a rope with the same
        // look.
        spriteIndex = sprite.index;
        type = this.type;
    }
	#endregion
}
