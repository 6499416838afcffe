/*
 * Applies this helmet's shop discount by writing it into a static property resolver in Awake and
 * again on every frame. OnDestroy sets the discount back to zero. Because the value is rewritten
 * each Update, another writer cannot keep a different value while this helmet exists.
 */
using UnityEngine;




public class HelmetPirate : HelmetBase
{
    [SerializeField]
    private string[] description;
    [SerializeField]
    private int discountPercent;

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


    public void Awake()
    {
        PropertiesResolverStartMarket.ValueDiscountPercent = discountPercent;
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        PropertiesResolverStartMarket.ValueDiscountPercent = 0;
    }

    public void Update()
    {
        PropertiesResolverStartMarket.ValueDiscountPercent = discountPercent;
    }
}
