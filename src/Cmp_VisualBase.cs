/*
 * Tracks whether a visual is live or dead and puts its transform on the matching drawing layer.
 * Reset, run on each Initialize, applies the default state unconditionally. SetLiveLayer and
 * SetDeadLayer act only when the state flips and the serialized flags allow that transition.
 */
using UnityEngine;

public class Cmp_VisualBase : ComponentBase 
{
    [SerializeField]
    private bool canBeLive = true;
    
    [SerializeField]
    private bool canBeDead = true;
    
    [SerializeField]
	private int liveLayer;
    
    [SerializeField]
    private bool defaultIsLive = true;
    private bool live = true;

    [SerializeField]
    private int deadLayer;

    [SerializeField]
    private bool isometry;

    protected Transform selfTransform;
    
    /// <summary>
    /// Reset uses the transform cached here, so Awake must run before Initialize.
    /// </summary>
    protected virtual void Awake()
    {
        this.selfTransform      = this.transform;
    }

	public void Reset()
	{
	    this.live = this.defaultIsLive;
	        DrawingOrder.SetLayer( this.selfTransform
	                    , ( this.live ? this.liveLayer : this.deadLayer )
	                    , this.live
	                    , this.isometry
	            );
	}

	public override void Initialize( bool firstInit = false )
	{
        this.Reset();
	}

    protected void SetLiveLayer()
    {
		if( this.canBeLive && !this.live )
		{
		    this.live = true;
            DrawingOrder.SetLayer( this.selfTransform, liveLayer, true, isometry );
		}
	}

    protected void SetDeadLayer()
    {
		if( this.canBeDead && this.live )
		{
		    this.live = false;
            DrawingOrder.SetLayer( this.selfTransform, deadLayer, false , isometry );
		}
    }
}
