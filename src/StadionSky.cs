// Written from its callers: the stadium sky layer; it moves with the camera (StadionBackground does that), so its segments never need recycling.
public class StadionSky : StadionScrollLayer
{
	public override void UpdateLayer(float dx, float px)
	{
	}
}
