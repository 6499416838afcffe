/*
 * A scrollable info panel that slides into view, drifts on its own and can be dragged vertically
 * between two limits. Awake records the resting position, derives the scroll range and deactivates
 * the panel. Show and Hide switch the link buttons, plates and background toner together and drive
 * the slide Interpolator. InterpolationEnd deactivates the panel only when the Hide animation
 * ends. LateUpdate waits for the slide to finish, auto-scrolls after a short idle delay, and
 * passes drag input to Scroll once the tooltip plate has set WasTouch.
 */
using UnityEngine;

public class Info : MonoBehaviour, IInterpolationListener
{
	[SerializeField]
	private Transform tooltipHeader;
	[SerializeField]
	private InfoPlate plate;
	[SerializeField]
	private InfoTooltipPlate tooltipPlate;
	
  private const float DELAY = 0.5f;
	
	private Interpolator inter;
  private Interpolator headerInterpolator;
	
	private Vector3 startPosition;
	
	/// <summary>
	/// Set through WasTouch by InfoTooltipPlate.Down; while it is false Scroll does nothing, and
	/// once it is true the auto-drift stops.
	/// </summary>
	private bool wasTouch = false;
	
	private Vector3 topPos;
    private Vector3 botPos;
	
	private Vector3 previousMousePositionosition;
	
	private Transform selfTransform;
	
	private InfoButton[] links;
	
    private float velocity;
    
    private float min;
    private float max;
    
    /// <summary>
    /// Seconds counted since Show, only while the slide is not playing; auto-drift starts once this
    /// passes DELAY.
    /// </summary>
    private float delay;
	
	
	public bool WasTouch
	{
		set{ wasTouch = value;}
	}
	
	public static Info Instance { get; private set; }
	
	public bool Showed
	{
		get; private set;	
	}
	
	public void Show()
	{
		// Active and shown state is the guard, so repeated Show calls do not replay the slide-in.
		if (gameObject.active && Showed)
		{
			return;
		}
		
		Showed = true;
		
		velocity = 0f;
        
        delay = 0f;
		
		foreach(InfoButton link in links)
		{
			link.Activated = true;
		}
		
		tooltipPlate.Activated = plate.Activated = true;
		
		wasTouch = false;
		
		gameObject.SetActiveRecursively(true);
		MainMenuToner.Instane.Enabled = true;		
		
		// Showing Info closes the cloud menu, so the two are not open together.
		if (iCloudMenu.Instance != null && iCloudMenu.Instance.Showed)
		{
			iCloudMenu.Instance.Hide();
		}
		
    	inter.SetTo(startPosition);
        
        // The slide-in starts 15 units below the resting position.
        inter.SetFrom(startPosition - new Vector3(0, 15, 0));
         
        inter.SetState( InterpolationState.ShowUp);
        inter.Play();
        
        if (headerInterpolator != null)
        {
			headerInterpolator.SetState(InterpolationState.ShowUp);
        	headerInterpolator.Play();
        }
	}

	public void Hide()
	{
		if (!gameObject.active)
		{
			return;
		}
		
		Showed = false;
		
		velocity = 0f;
		
		wasTouch = false;
		
		foreach(InfoButton link in links)
		{
			link.Activated = false;
		}	
		
		tooltipPlate.Activated = plate.Activated = false;
		
		MainMenuToner.Instane.Enabled = false;
		
		// The To end is the current, possibly scrolled, position rather than startPosition.
		inter.SetTo(selfTransform.localPosition);
        inter.SetFrom(startPosition - new Vector3(0, 15, 0));
         
        inter.SetState( InterpolationState.Hide);
		
        inter.Play();
	}
	
	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (interpolator == inter && state == InterpolationState.Hide)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
	
    private void Scroll()
    {
        if (!wasTouch)
        {
            return;
        }
        
        // Velocity snaps to zero below 0.001 so the per-frame 0.94 decay comes to an end.
        if (Mathf.Abs(velocity) <= 0.001f)
        {
			velocity = 0;
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            previousMousePositionosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            // Velocity is the pointer's y movement in pixels since the last frame, so a 10-pixel
            // drag at 60 fps moves the panel about 10 × 0.0167 ≈ 0.17 units.
            velocity = (Input.mousePosition - previousMousePositionosition).y;
            previousMousePositionosition = Input.mousePosition;
        }
        
        // Falls back to fixedDeltaTime when deltaTime is zero, as with a zero timeScale, so
        // dragging still moves the panel.
        float deltaT = velocity * (Time.deltaTime == 0f ? Time.fixedDeltaTime : Time.deltaTime);
        
        // Both checks clamp the step so y lands exactly on min or max: at y = min + 0.1, a step of
        // -0.2 becomes -0.1.
        if (selfTransform.localPosition.y + deltaT <= min)
		{
			deltaT = (selfTransform.localPosition.y - min); 
			deltaT = deltaT * (-1);
		}
		
		if (selfTransform.localPosition.y + deltaT >= max)
		{
			deltaT = (selfTransform.localPosition.y - max); 
			deltaT = deltaT * (-1);
		}
        
        selfTransform.localPosition += new Vector3(0, deltaT, 0);
        
        // After release, momentum keeps the panel moving and shrinks by 6% each frame.
        if (!Input.GetMouseButtonDown(0))
        {
            velocity *= 0.94f;
        }
    }
    
    private void LateUpdate()
    {
        if (!gameObject.active)
		{
			return;
		}
        
        if (inter.isPlaying)
        {
			return;
        }
        
        delay += (Time.timeScale == 0) ? (Time.fixedDeltaTime) : (Time.deltaTime);
        if (!wasTouch && (delay > DELAY))
        { 
            // Auto-drift moves at most Time.deltaTime units per frame toward botPos, about one
            // unit per second.
            selfTransform.localPosition = Vector3.MoveTowards(selfTransform.localPosition, botPos, Time.deltaTime);
        }

        Scroll();         
    }
	
	private void Awake()
	{
		selfTransform = transform;
		links = selfTransform.GetComponentsInChildren<InfoButton>();
		startPosition = selfTransform.localPosition;
		inter = selfTransform.GetComponent<Interpolator>();
		Instance = this;
		inter.SetListener(this);
		
		// The scroll range runs from the resting y (min) to 64 units above it (max), and botPos is
		// that upper end.
		topPos = botPos = startPosition;
		
		botPos.y += 64;
        
        max = botPos.y;
        min = startPosition.y;
		
		if (tooltipHeader != null)
		{
			headerInterpolator = tooltipHeader.GetComponent<Interpolator>(); 
			if (headerInterpolator != null)
			{
				// The header animation moves it 2 units up from its placed position.
				headerInterpolator.SetFrom(tooltipHeader.localPosition);
				headerInterpolator.SetTo(tooltipHeader.localPosition + new Vector3(0f, 2f));
			}
		}
		// The panel starts inactive until Show activates it.
		gameObject.SetActiveRecursively(false);
	}
}
