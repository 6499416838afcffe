// Written from its callers: the stadium trees parallax layer.
public class StadionTrees : StadionScrollLayer
{
}
