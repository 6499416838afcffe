using UnityEngine;

/// <summary>
/// Базовый класс для создания кнопок,
/// вызывает метод OnClick() при нажатии.
/// </summary>
public abstract class GameButton : MonoBehaviour
{
    #region InspectorProperties
    /// <summary>
    /// Спрайт нормального положения.
    /// </summary>
    [SerializeField]
    protected Texture2D normalSprite;

    /// <summary>
    /// Спрайт нажатия.
    /// </summary>
    [SerializeField]
    protected Texture2D pushedSprite;

    protected abstract void OnClick ();
    #endregion
	
    #region ClassMethods
    private bool pressedInside;

    /// <summary>
    /// Определяет, находится ли точка в границах кнопки или нет.
    /// </summary>
    /// <param name="position">Позиция проверяемой точки в мировой системе координат.</param>
    /// <returns>True, если точка находится в границах данной кнопки, false в противном случае.</returns>
    protected bool InRect(Vector2 position)
    {
        // Преобразуем в мировые координаты.
        position = Camera.mainCamera.ScreenToWorldPoint(position);
        // The check compares world x/y against the collider box centered on the transform, and
        // only counts when the button sits at z = 0.
        Vector2 thisPos = this.transform.position;

        Vector2 size;
		// Параметры коллайдера в каждом из классов-наследников различаются!
        size = (this.collider as BoxCollider).size;

        // Edges count as inside.
        return (position.x >= thisPos.x - size.x * 0.5f && position.x <= thisPos.x + size.x * 0.5f &&
                position.y >= thisPos.y - size.y * 0.5f && position.y <= thisPos.y + size.y * 0.5f &&
                this.transform.position.z == 0.0f);
    }

    /// <summary>
    /// Изменить спрайт в зависимости от состояния кнопки.
    /// </summary>
    /// <param name="pushed">Если нажата, то true, иначе false.</param>
    protected void ChangeSprite(bool pushed)
    {
        // Without both textures the material is left untouched.
        if (this.normalSprite == null || this.pushedSprite == null)
        {
            return;
        }

        // Если нажата. Реализовал через смену текстур, т.к. сделать это через
        // смену GameObject без создания дубликатов не удалось 
        // (создавались неудаляемые префабы).
        if (pushed)
        {
            // sharedMaterial is changed, so every renderer using this material shows the new
            // texture.
            this.renderer.sharedMaterial.mainTexture = this.pushedSprite;
        }
		else
		{
			this.renderer.sharedMaterial.mainTexture = this.normalSprite;
		}
    }

    /// <summary>
    /// Вызывается в конце Awake().
    /// </summary>
    protected virtual void OnAwake() {}

    /// <summary>
    /// Вызывается в начале Update().
    /// </summary>
    protected virtual void OnUpdate()
    {
        // Press shows the pushed texture only when it starts over the button.
        if (InputSwitcher.GetPointerDown(0))
        {
            if (this.InRect(InputSwitcher.GetPointerPosition(0)))
            {
                this.pressedInside = true;
                this.ChangeSprite(true);
            }
            else
            {
                this.pressedInside = false;
                this.ChangeSprite(false);
            }
        }

        // A click fires only if the release is also inside the rect; the sprite is reset either
        // way.
        if (InputSwitcher.GetPointerUp(0))
        {
            this.ChangeSprite(false);

            if (this.pressedInside && this.InRect(InputSwitcher.GetPointerPosition(0)))
            {
                this.OnClick();
            }
            this.pressedInside = false;
        }
    }

    private void Awake()
    {
        this.OnAwake();
    }

    private void Update()
    {
        this.OnUpdate();
    }
    #endregion
}
