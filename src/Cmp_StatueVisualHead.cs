using UnityEngine;

/// <summary>
/// Визуал головы (только позиция)
/// </summary>
public class Cmp_StatueVisualHead : ComponentBase
{
    [SerializeField]
    private Transform bodyVisual;

    public override void Initialize(bool firstInit = false)
    {
        enabled = true;
    }

    /// <summary>
    /// Runs once per Initialize. It puts the head 0.09 below the body visual's z and then disables
    /// itself.
    /// </summary>
    void LateUpdate()
    {
        var pos = transform.position;
        pos.z = bodyVisual.position.z - 0.09f;//здесь отнимаем сколько раз 0.1 чтобы убрать черезуры на краях полиганов - черти после нового unity
        transform.position = pos;

        enabled = false;
    }
}
