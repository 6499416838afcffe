// Written from its callers: result-screen states compared with RSManager.curState; PLAY is the state while the run plays, when the result screen is hidden.
public static class RSState
{
	public const ResultScreenState PLAY = ResultScreenState.Hide;
}
