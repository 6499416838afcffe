// Stand-in for ex2D 1.x's exAtlas: named elements with their UV rectangle and trimmed pixel size.
using UnityEngine;

public class exAtlas : ScriptableObject
{
	[System.Serializable]
	public class Element
	{
		public string name;
		public Rect coords;
		public Rect trimRect;
		public bool rotated;
	}

	public Element[] elements = new Element[0];
	public Material material;
	public Texture2D texture;

	public int GetIndexByName(string _name)
	{
		if (elements == null)
			return -1;
		for (int i = 0; i < elements.Length; i++)
			if (elements[i] != null && elements[i].name == _name)
				return i;
		return -1;
	}
}
