/// <summary>
/// Implemented by a background layer that is updated from two floats, dx and px.
/// </summary>
public interface IBackgroundLayer
{
    void UpdateLayer(float dx, float px);
}
