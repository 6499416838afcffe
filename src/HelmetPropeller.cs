/*
 * Sets the levitation power to 0.48 on every frame while this helmet exists, and sets it back to
 * zero when the helmet is destroyed.
 */
using UnityEngine;




public class HelmetPropeller : HelmetBase
{
    [SerializeField]
    private string[] description;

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
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        PropertiesResolverLevitation.ValuePowerHelmet = 0;
    }

    public void Update()
    {
        PropertiesResolverLevitation.ValuePowerHelmet = 0.48f;
    }
}
