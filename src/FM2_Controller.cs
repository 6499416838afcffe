/*
 * Base component with empty virtual hooks for subclasses to run at level start and level end.
 */
#define USE_PROFILER


using UnityEngine;

public class FM2_Controller : MonoBehaviour
{
	public virtual void Execute_LevelStart()
	{
	
	}
	
	public virtual void Execute_LevelEnd()
	{
	
	}
}
