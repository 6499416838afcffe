/*
 * A component whose Initialize override takes no action.
 */
using UnityEngine;

public class Cmp_SleepWhileCreating : ComponentBase
{
	public override void Initialize( bool firstInit )
	{
	}
}
