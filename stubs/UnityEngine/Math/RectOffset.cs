// Stand-in for Unity's RectOffset: left/right/top/bottom insets used by GUI styles.
namespace UnityEngine
{
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
	}
}
