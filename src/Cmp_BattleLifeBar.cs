// Written from its callers: the life bar of the Hermes battle; shows one tooth sprite per life left for each side.
using UnityEngine;

public class Cmp_BattleLifeBar : MonoBehaviour
{
	[SerializeField]
	private exSprite[] solrizoTeeth = new exSprite[0];

	[SerializeField]
	private exSprite[] germesTeeth = new exSprite[0];

	public void SetTooth(int solrizoLifes, int germesLifes)
	{
		Show(solrizoTeeth, solrizoLifes);
		Show(germesTeeth, germesLifes);
	}

	private static void Show(exSprite[] teeth, int count)
	{
		for (int i = 0; i < teeth.Length; i++)
		{
			teeth[i].enabled = i < count;
		}
	}
}
