// Written from its callers: marks an object placed at a level's border; the storage finds and destroys them all when clearing the level.
using UnityEngine;

public class LevelBorder : MonoBehaviour
{
}
