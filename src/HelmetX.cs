/*
 * While the helmet is activated, it sets a 50 percent bonus-time increase on either the magnet or
 * the time bonus, chosen at random. It repeats the choice every 2000 milliseconds, and OnDestroy
 * sets both back to zero.
 */
using UnityEngine;




public class HelmetX : HelmetBase
{
    [SerializeField]
    private string[] description;
    private int lastTick;

    public override string[] GetDescription()
    {
        return description;
    }

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {


        }

        // Starting from zero means the first activated Update makes a choice right away, unless
        // the masked tick count is still below 2000.
        lastTick = 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        PropertiesResolverMagnet.ValueActiveTimeBonusIncreasePersent = 0;
        PropertiesResolverTime.ValueActiveTimeBonusIncreasePersent = 0;
    }

    public void Update()
    {
        if (isHelmetActivated)
        {
            // Masking with int.MaxValue keeps the tick count non-negative after the signed counter
            // wraps.
            int curTicks = System.Environment.TickCount & int.MaxValue;

            if (curTicks - lastTick < 2000) return;

            lastTick = curTicks;

            // Random.value is in the range 0 to 1, so changeN is 0 or 1, and 2 only when the value
            // is exactly 1. In that case neither bonus gets the 50 percent.
            int changeN = (int)(UnityEngine.Random.value * 2);

            PropertiesResolverMagnet.ValueActiveTimeBonusIncreasePersent = 50 * (changeN == 0 ? 1 : 0);
            PropertiesResolverTime.ValueActiveTimeBonusIncreasePersent = 50 * (changeN == 1 ? 1 : 0);
        }
    }
}
