/*
 * Holds the row of game-over stars. ShowStars hides every star and stores a clamped count and the
 * message. Callers then reveal stars one by one with ShowOneStar, which also shows the tooltip
 * with the stored text when the last slot appears.
 */
using UnityEngine;

public class GameOverStars : MonoBehaviour 
{
    private const float NORMAL_SPEED	= 3.0f;

    [SerializeField]
	private GameOverStar[] starsSprites;
	
	private static GameOverStars instance;
	public static GameOverStars Instance
	{
		get{ return instance;}
	}
	
	private int starsCount;
	public int StarsCount
	{
		get{ return starsCount;}
	}
	
	private string gameOverText;
	
	public void ShowStars(int stars, string text)
	{
		Hide();
		
		// Example: with three star slots, a request for five stores three.
		if (stars > starsSprites.Length) stars = starsSprites.Length;
		
		starsCount = stars;
		gameOverText = text;
	}
	
	public void ShowOneStar(int starIndex, bool happy)
	{
		if (starIndex >= starsSprites.Length)
		{
			return;
		}
		
		starsSprites[starIndex].transform.GetComponent<Interpolator>().Speed = happy ? NORMAL_SPEED : 0.6f;
		starsSprites[starIndex].Show(happy);
		
		if (starIndex == (starsSprites.Length - 1))
		{
			GameOverToolTip.Instance.Show(gameOverText, 1);
			GameOverToolTip.Instance.transform.GetComponent<Interpolator>().Speed = happy ? NORMAL_SPEED : 0.6f;
		}
	}
	
	public void Hide()
	{
        foreach (GameOverStar star in starsSprites)
        {
            star.Hide();
        }

        starsCount = 0;
	}
	
    private void Awake()
    {
        instance = this;
    }
}
