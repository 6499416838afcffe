/// <summary>
/// Level progress keyed by LevelPack and level number: pack size and progress, a per-level star
/// count, and opening levels.
/// </summary>
public interface ILevelProgress
{
	int GetLevelPackSize(Constants.LevelPack id);
	int GetLevelPackProgress(Constants.LevelPack id);
	int GetLevelProgress(Constants.LevelPack id,int number);
	void SetLevelProgress(Constants.LevelPack id,int number,int stars);
	void OpenLevel(Constants.LevelPack id, int number);
}
