using UnityEngine;

/// <summary>
/// Component on a prefab under Resources that lists the level names of one pack.
/// </summary>
public class LevelPack : MonoBehaviour
{
	// Serialized fields

	[SerializeField] private string[] levels; // строки с именами уровней
	[SerializeField] private int levelPackType; // тип пака уровней
	// Properties

	public int LevelsCount { // количество уровней в паке
		get { return levels != null ? levels.Length : 0; }
	}
	public string LevelName(int index) { // имя уровня по индексу
		// An out-of-range index gives an empty string rather than throwing.
		return index >= 0 && index < LevelsCount ? levels[index] : string.Empty;
	}
	public Constants.LevelPack LevelPackType { // тип пака уровня
		get { return (Constants.LevelPack)levelPackType; }
		set { levelPackType = (int)value; }
	}
	// Load Methods:
	
	public static string RootPath {
		get { return "_levelsPacks/"; }
	}
	
	/// <summary>
	/// Returns null when no prefab with that name exists under the Resources root, or when the
	/// prefab lacks this component.
	/// </summary>
	public static LevelPack Load(string name)
	{
		GameObject go = (GameObject)Resources.Load(RootPath + name);
		if (go == null) {
			return null;
		}
		return go.GetComponent<LevelPack>();
	}
}
