/*
 * Maps glory ranks to rewards and works out the player's rank from mission stars. Actions holds
 * one reward keyed by rank value, five coins for Master1. Both rank properties scan the GloryRank
 * values in the order Enum.GetValues returns them, treating each value as the star count needed to
 * reach that rank.
 */
using System;
using System.Collections.Generic;

public static class Glory
{
    public static Dictionary<int, Action> Actions { get; private set; }

    static Glory()
    {
        Actions = new Dictionary<int, Action>();
        Actions.Add((int)GloryRank.Master1, () => GiveCoins(5));
    }

    private static void GiveHelmet(OutfitItem item)
    {
    }
    private static void GivePowerUp(FM2_PowerUpBase powerUpType)
    {
    }

    private static void GiveCoins(int count)
    {
        GameInfo.TotalCoin += count;
    }
    
    public static GloryRank CurrentRank
    {
        get
        {
            int stars = GameInfo.MissionStars;
            var values = Enum.GetValues(typeof(GloryRank));
            for (int i = 0; i < values.Length; i++)
            {
                // Returns the last value the stars reach. If the values were 0, 10 and 25, 12
                // stars would stop the scan at 25 and give 10, while stars below the first value
                // still give the first.
                if (stars < (int)values.GetValue(i))
                {
                    return (GloryRank)(i == 0 ? (int)values.GetValue(0) : (int)values.GetValue(i-1));
                }
            }
            
            // Stars at or above every value give the last rank.
            return (GloryRank)(int)values.GetValue(values.Length-1);
        }
    }
    
    public static int CurrentRankIndex
    {
        get
        {
            int stars = GameInfo.MissionStars;
            var values = Enum.GetValues(typeof(GloryRank));
            for (int i = 0; i < values.Length; i++)
            {
                if (stars < (int)values.GetValue(i))
                {
                    // Same scan as CurrentRank, but it returns the position instead of the value.
                    return (i == 0 ? 0 : i-1);
                }
            }
            
            return values.Length-1;
        }
    }
}
