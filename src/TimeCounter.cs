/*
 * Accumulates per-frame time totals for the current run: overall, in the air, and with or without
 * the cape. Instance points to the most recently started counter, and Reset zeroes all four
 * totals. Each frame adds the same step to exactly one cape total, so CapeTime plus NoCapeTime
 * equals ElapsedTime.
 */
using UnityEngine;

public class TimeCounter : MonoBehaviour
{
    
    public static TimeCounter Instance { get; private set; }
    
    public double ElapsedTime { get; private set; }
    
    public double AirTime { get; private set; }
    
    public double CapeTime { get; private set; }
    
    public double NoCapeTime { get; private set; }
    
    public void Reset() 
    {
        ElapsedTime = 0.0;
        AirTime = 0.0;
        CapeTime = 0.0;
        NoCapeTime = 0.0;
    }

    private void Start()
    {
        Instance = this;
    }

    private void Update()
    {
        ElapsedTime += Time.deltaTime;

        PlayObject player = GameInfo.GetInstance().Player;

        // && binds tighter than ||, so bull riders always count as airborne, while the other two
        // player types count only while flying.
        if (player is PlayerBullRider || player is PlayerSheepRider && (player as PlayerSheepRider).IsFly() || player is Player && (player as Player).IsFly())
        {
            AirTime += Time.deltaTime;
        }

        if (PlayerCloakLife.CloakLost)
        {
            NoCapeTime += Time.deltaTime;
        }
        else
        {
            CapeTime += Time.deltaTime;
        }
    }
}
