// Written from its callers: one condition that a StateCheckOpertator waits for, with its id and threshold value.
public abstract class AStateChecker
{
	public int ID;
	protected float value;

	protected AStateChecker(int ID, float value)
	{
		this.ID = ID;
		this.value = value;
	}

	public abstract bool Check();
}
