using UnityEngine;

/// <summary>
/// Records the UI camera's orthographic half-height and half-width for other UI code.
/// </summary>
public class UIComponentCamera : MonoBehaviour
{
    #region UIComponentCamera constructor
    private void Awake()
    {
        // The last instance to wake overwrites the static reference.
        instance = this;
        
        camera = GetComponent<Camera>();
        if (camera != null)
        {
            camera.enabled = true;
            // Nothing is cleared, so the UI draws over what earlier cameras rendered.
            camera.clearFlags = CameraClearFlags.Nothing;
        }

        // Определяем, висит ли скрипт на камере.
        if (camera == null)
        {
            // Если нет, то используем Camera.mainCamera.
            camera = Camera.mainCamera;
        }

        // Определяем габариты камеры.
        cameraHeight = camera.orthographicSize;
        // Orthographic size is half the height; multiplying by aspect gives half the width, e.g. 5
        // * 1.5 = 7.5.
        cameraWidth = cameraHeight * camera.aspect;
    }
    #endregion

    #region Properties
    public static float cameraWidth { get; private set; }
    public static float cameraHeight { get; private set; }

    /// <summary>
    /// Возвращает экземпляр данного класса.
    /// </summary>
    /// <returns></returns>
    public static UIComponentCamera GetInstance()
    {
        return UIComponentCamera.instance;
    }

    /// <summary>
    /// UI камера.
    /// </summary>
    public Camera Camera
    {
        get
        {
            return camera;
        }
    }

    private static UIComponentCamera instance;

    private Camera camera;
    #endregion
}
