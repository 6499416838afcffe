/*
 * Scrolls the market grid vertically. LateUpdate turns pointer drags inside a world-space
 * rectangle into a clamped position, continues with decaying inertia after release, and writes the
 * position into the y of every registered transform. Pages call Reset, AddCells and SetCellsArray
 * before selecting, because the cell count bounds every tap index and sets the scroll range. Taps
 * are tested per cell each frame. A tap either shows a cell's info or, on a second tap of the
 * selected cell, calls its Earn. An auto mode eases the selected row back into the window between
 * cellsY - cellH and cellsY.
 */
using UnityEngine;
using System.Collections.Generic;


public class MarketGUI_Scroll : MonoBehaviour
{
	private Transform[] scrollTransforms;
	private Transform selfTransform;
	
	private float velocity;
	private float autoVelocity;
	private float position;
	private float min;
	private float max;
	
	private float mPos;
    private float mPosOld;
	private bool scrollActive;
	private bool auto;
	
    private List<MarketCell> cellItems = new List<MarketCell>();
	
	private float cellW;
	private float cellH;
    private float cellY;
    private float cellX;
    private float cellsX;
    private float cellsY;
    private int coloumns;
    private int cells;

    private Camera uiCamera;
    private Vector2 mousePosition;
	
	public MarketGUI_Scroll()
	{}
	
	/// <summary>
	/// Found lazily with FindObjectOfType on first access, then cached.
	/// </summary>
	private static MarketGUI_Scroll instance = null;
	public static MarketGUI_Scroll Instance
	{
		get
		{
			if (instance == null)
				instance = (MarketGUI_Scroll)FindObjectOfType(typeof(MarketGUI_Scroll));
			return instance;
		}
	}
	
	public void SetCellsArray(List<MarketCell> cells)
	{
		cellItems = cells;
	}
	
    public void SetCellSize(float w, float h, float yOffset, float xOffset)
	{
		cellW = w;
		cellH = h;
        cellX = xOffset;
		cellY = yOffset;
	}
	
	public void SetFirstCellPosition(Vector3 pos)
    {
        cellsX = pos.x;
        cellsY = pos.y;
    }

    public void SetColoumns(int count)
    {
        coloumns = count;
    }

	/// <summary>
	/// The range is 4 units per row of two cells, less two rows. Example: 7 cells round up to 8,
	/// giving 4 × (4 − 2) = 8, and 3 cells give 0. A single cell gives −4, and the clamp in
	/// LateUpdate then holds position at min.
	/// </summary>
	public void AddCells(int count)
	{
		cells = count;
        int d = count;
        if (d % 2 != 0)
            d++;
        SetHeight(4f*(d / 2 - 2));
	}

    /// <summary>
    /// Must come before AddCells, because SetHeight measures max from min.
    /// </summary>
    public void Reset()
    {
        cells = 0;
        position = velocity = autoVelocity = min = 0;
        scrollActive = auto = false;
    }
	
	private void SetHeight(float height)
	{
		max = min + height;
	}
	
	public void SetTransforms(Transform[] transforms)
	{
		scrollTransforms = transforms;
	}

    private Camera UICamera
    {
        get
        {
            if (uiCamera == null)
                uiCamera = GameObject.FindGameObjectWithTag("UI_Camera").camera;
            return uiCamera;
        }
    }

    private void CalculateMousePosition()
    {
        mousePosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
    }

    public int CellSelected { get; private set; }

    [SerializeField]
    private float rectLeft;
    [SerializeField]
    private float rectRight;
    [SerializeField]
    private float rectTop;
    [SerializeField]
    private float rectBottom;

	/// <summary>
	/// The serialized rect edges are offsets. They become world coordinates here, by adding this
	/// object's position once.
	/// </summary>
	void Awake()
    {
		selfTransform = transform;
        CellSelected = -1;
        var position = selfTransform.position;
        rectLeft += position.x;
        rectRight += position.x;
        rectTop += position.y;
        rectBottom += position.y;

        Application.targetFrameRate = 60;

        osXplatform = Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor;
	}
	
    private float velVel = 0f;
    private float oldPosition;
    private bool osXplatform;
    /// <summary>
    /// Jumps the list by weight × cellH and turns on auto mode. Since selY then lies above cellsY,
    /// LateUpdate eases position back toward 0. Example: weight 0.5 and cellH 4 start at 2.
    /// </summary>
    public void ScrollPreview(float weight = 0.5f)
    {
        auto = true;
        position = weight * cellH;
        selY = cellsY + position;
    }

    private float selY;

    /// <summary>
    /// Puts the row holding index (two cells per row) at selY. If that row lies outside the window
    /// from cellsY − cellH to cellsY, position shifts at once by the distance to the nearer edge,
    /// and LateUpdate clamps it to the range on the next frame. Example: cellsY 1, cellH 4, cellY
    /// 4, position 0 and index 5 give selY −7, so both move up by 4.
    /// </summary>
    public void ManualSelect(int index)
    {
        if (index >= cells)
            return;
        auto = true;
        selY = -(index / 2) * cellY + cellsY + position;
        Vector3 botPos = selfTransform.position;
        Vector3 topSel = new Vector3(0, cellsY, 0);
        Vector3 botSel = new Vector3(0, cellsY - cellH, 0);
        if (Mathf.Abs(selY - topSel.y) > 0.01f && Mathf.Abs(selY - botSel.y) > 0.01f)
            if (selY < botSel.y)
            {
                float t = botSel.y - selY;
                selY += t;
                position += t;
            }
            else if (selY > topSel.y)
            {
                float t = topSel.y - selY;
                selY += t;
                position += t;
            }
    }

    /// <summary>
    /// Runs every frame and handles taps. On mouse release, with velocity and travel since the
    /// press both under 0.1, a cell is hit when the pointer is within half cellW of its x and
    /// between its y and y + cellH. This grid wraps at coloumns.
    /// </summary>
    private void DrawDebug()
    {
        int X = 0, Y = 0;
        for (int i = 0; i < cells; i++)
        {
            Vector3 cellPos = new Vector3(X * cellX + cellsX, -Y * cellY + cellsY + position);

            var m_pos = UICamera.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonUp(0) && Mathf.Abs(velocity) < 0.1f && Mathf.Abs(oldPosition - position) < 0.1f &&
                m_pos.x >= cellPos.x - cellW * 0.5f && m_pos.x <= cellPos.x + cellW * 0.5f
                    && m_pos.y >= cellPos.y && m_pos.y <= cellPos.y + cellH)
            {
                CellTap(i);
                auto = true;
                selY = cellPos.y;
            }
            X++;
            if (X >= coloumns)
            {
                X = 0;
                Y++;
            }
        }
    }


    /// <summary>
    /// Does nothing until a cell has been selected.
    /// </summary>
    public void SetInfoToSelectedItem()
    {
        if (CellSelected > -1)
            cellItems[CellSelected].SetItemInfo();
    }
	
	/// <summary>
	/// Unlike CellTap, this calls EarnGet on any tap, whether or not the cell was already selected,
	/// and never shows item info.
	/// </summary>
	public void CellTapGet(int index, bool earn = true)
	{
        if (MainmenuMethods.instance.SDKIsOn)
            return;

        if (index >= cells)
            return;
        bool tt = false;

        Debug.Log(index);

        if (cellItems[index].EarnGet())
        {
            tt = true;
            MarketVisualModel.Instance.UpdateBadges();
        }
	
        CellSelected = index;
        for (int i = 0; i < cellItems.Count; i++)
            cellItems[i].SetState(i == CellSelected);
        if (tt)
            cellItems[index].SetJustState();
	}

    /// <summary>
    /// Needs a selected cell; CellSelected stays -1 until the first tap.
    /// </summary>
    public void AfterBuy()
    {
        for (int i = 0; i < cellItems.Count; i++)
            cellItems[i].SetState(i == CellSelected);
        cellItems[CellSelected].SetJustState();
    }
	
    /// <summary>
    /// A first tap selects the cell and shows its info with a sound. A second tap on the selected
    /// cell, with earn true, calls Earn, and badges update when that returns true. SetJustState
    /// runs after SetState, so it is applied last. Example: tapping cell 3 twice selects it, then
    /// earns it.
    /// </summary>
    public void CellTap(int index, bool earn = true)
    {
        if (MainmenuMethods.instance.SDKIsOn)
            return;

        if (index >= cells)
            return;
        bool tt = false;
        if (CellSelected == index && earn)
        {
            if (cellItems[index].Earn())
            {
                tt = true;
                MarketVisualModel.Instance.UpdateBadges();
            }
        }
        else
        {
            cellItems[index].SetItemInfo();
            MarketGUI_Sounds.Instance.SelectItem();
        }
        CellSelected = index;
        for (int i = 0; i < cellItems.Count; i++)
            cellItems[i].SetState(i == CellSelected);
        if (tt)
            cellItems[index].SetJustState();
    }

	private bool IsMouseInScrollRect
	{
		get
		{
			return (
                mousePosition.x >= rectLeft && mousePosition.x <= rectRight 
                && mousePosition.y >= rectBottom && mousePosition.y <= rectTop);
		}
	}
	
	void LateUpdate()
	{
	    if (Time.timeScale == 0)
	        return;

        if (MainmenuMethods.instance.SDKIsOn)
            return;

        CalculateMousePosition();
		// While dragging, velocity is this frame's pointer movement in world y, and position
		// follows it within min..max.
		if (scrollActive && Input.GetMouseButton(0))
		{
			velocity = mousePosition.y - mPos;
			mPos = mousePosition.y;
			position = Mathf.Max(min, Mathf.Min(max, position + velocity));
		}
		else
		{
		    // After release, dt scales velocity by smoothDeltaTime × 50, so at 50 frames a second
		    // the list moves one velocity per frame. Velocity is zeroed if the next step would
		    // leave the range, and otherwise loses 2 × smoothDeltaTime of itself. Example:
		    // velocity 0.2 at 60 frames a second moves about 0.167 and leaves 0.193.
		    var dt = velocity*Time.smoothDeltaTime*50;
			if (position + velocity < min)
			{
				velocity = 0f;
			}
			else if (position + velocity > max)
			{
				velocity = 0f;
			}
			
			position = Mathf.Max(min, Mathf.Min(max, position + dt));
			velocity = velocity - velocity*Time.smoothDeltaTime*2f;
		}
		
		foreach (var transform1 in scrollTransforms)
			transform1.localPosition = new Vector3(transform1.localPosition.x, position, 0);

            // A press inside the rect starts the drag from the next frame, measured from the
            // current pointer y, so the list does not jump. The press also cancels auto mode and
            // stores oldPosition for the tap travel test.
            if (Input.GetMouseButtonDown(0) && IsMouseInScrollRect)
            {
                mPos = mousePosition.y;
                scrollActive = true;
                auto = false;
                oldPosition = position;
                velVel = 0;
            }
            else if (Input.GetMouseButtonUp(0))
                scrollActive = false;

            // Runs after scrollActive is cleared on release, in the same frame.
            DrawDebug();

        // Each frame, auto mode moves selY and position together by 4 × smoothDeltaTime of the
        // distance to the nearer window edge. It stops once selY is within 0.01 of either edge.
        if (auto)
        {
            Vector3 botPos = selfTransform.position;
            Vector3 topSel = new Vector3(0, cellsY, 0);
            Vector3 botSel = new Vector3(0, cellsY - cellH, 0);
            if (Mathf.Abs(selY - topSel.y) > 0.01f && Mathf.Abs(selY - botSel.y) > 0.01f)
            {
                if (selY < botSel.y)
                {
                    float t = (botSel.y - selY) * Time.smoothDeltaTime * 4f;
                    selY += t;
                    position += t;
                }
                else if (selY > topSel.y)
                {
                    float t = (topSel.y - selY) * Time.smoothDeltaTime * 4f;
                    selY += t;
                    position += t;
                }
            }
        }
    }
}
