/// <summary>
/// Named float constants with no logic. All values other than the three INTERVAL constants lie
/// between 0.15 and 1. SOLRIZO_MIN_REPLIC_INTERVAL and SOLRIZO_MAX_REPLIC_INTERVAL hold 15 and 25
/// as a minimum and maximum pair, and MULTY_INTERVAL holds 3.
/// </summary>
public class SoundsConstants
{
	public const float SOLRIZO_VOLUME_BATTLE_HERMES = 1f;
	
	public const float HERMES_VOLUME_FLY_OUT_CIRCLE = 1f;
	
	public const float BONUS_VOLUME = 1f;

	public const float BULL_LAUNCH_VOLUME = 1f;
	public const float BULL_MOO_VOLUME = 1f;

	public const float SHEEP_FLY_LAND_VOLUME = 1f;
	public const float SHEEP_FLY_PLANE_VOLUME = 1f;

	public const float SOLRIZO_JUMP_ON_SUPPORT = 0.7f;

	public const float SOLRIZO_JUMP_VARIANT_2 = 1f;
	public const float SOLRIZO_JUMPON_SIMPLE = 1f;
	
	public const float MENU_THEME_VOLUME = 0.55f;
	public const float GAME_THEME_VOLUME = 0.56f;
	public const float GAME_THEME_2_VOLUME = 0.4f;
	public const float HERMES_RUN_THEME_VOLUME = 0.4f;
	public const float HERMES_THEME_VOLUME = 0.4f;
	public const float GAME_OVER_THEME = 0.15f;
	
	public const float MUSIC_AFTER_FINISH = 0.2f;
	public const float INFERNO_THEME = 0.6f;
	
	public const float SOLRIZO_MIN_REPLIC_INTERVAL = 15f;
	public const float SOLRIZO_MAX_REPLIC_INTERVAL = 25f;
	
	public const float MULTY_INTERVAL = 3f;

	public const float RUNNER_REPLIC_VOLUME_COEF = 0.6f;
}
