/*
 * Drives a resurrect button built on a ModelSheme animation. Awake subscribes to cycle events of
 * six named animations, deactivates the object, parents the price text and blanks four named
 * meshes. Play starts the show animation with the current cost, lays out price and coin, and
 * schedules two shakes, while Press, Release and Hide switch animations. When a hide or release
 * cycle event arrives, AnimCycleEvent resets the price position and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Анимация кнопки и проигрывание анимации воскрешения при нажатии
public class ResurrectButtonAnim : MonoBehaviour, IAnimEventListener
{
	/// <summary>
	/// Animation names passed to the ModelSheme; AnimCycleEvent switches on these same constants.
	/// </summary>
	private const string ANIM_NAME_SHOW = "show";
	private const string ANIM_NAME_HIDE = "hide";
	private const string ANIM_NAME_SHAKE = "shake";
	private const string ANIM_NAME_CANCEL = "cancel";
	private const string ANIM_NAME_PRESS = "down";
	private const string ANIM_NAME_RELEASE = "release";
	
	[SerializeField] private ModelSheme resurrectButtonAnim;
	
	[SerializeField] private FontDrawer Price;
	[SerializeField] private FontDrawer PriceShadow;
	[SerializeField] private FontDrawer Label;
	[SerializeField] private FontDrawer LabelShadow;
	
	[SerializeField] private Transform Coin;

	private MeshFilter mf;
	private MeshFilter mfCoin;
	private Mesh mesh;
	
	/// <summary>
	/// Set by Hide and cleared by Play; each shake coroutine skips its shake while it is true.
	/// </summary>
	private bool hide;
	
	private static ResurrectButtonAnim instance;
	public static ResurrectButtonAnim GetInstance()
	{
		return instance;
	}
		
	void Awake()
	{
		instance = this;
		
		resurrectButtonAnim.AddCycleEvent(ANIM_NAME_SHOW, this);
		resurrectButtonAnim.AddCycleEvent(ANIM_NAME_HIDE, this);
		resurrectButtonAnim.AddCycleEvent(ANIM_NAME_SHAKE, this);
		resurrectButtonAnim.AddCycleEvent(ANIM_NAME_CANCEL, this);
		resurrectButtonAnim.AddCycleEvent(ANIM_NAME_PRESS, this);
		resurrectButtonAnim.AddCycleEvent(ANIM_NAME_RELEASE, this);

		// The button starts inactive and is deactivated again after a hide or release cycle event.
		gameObject.SetActiveRecursively( false );
		
		resurrectButtonAnim.AddObjectToParent( Price.transform, 0 );
		
		// Named objects 3 to 6 lose their meshes so they draw nothing; object 7 keeps its mesh for
		// SetOpacity.
		resurrectButtonAnim.GetNamedObjects()[3].gameObject.GetComponent<MeshFilter>().sharedMesh = null;
		resurrectButtonAnim.GetNamedObjects()[4].gameObject.GetComponent<MeshFilter>().sharedMesh = null;
		resurrectButtonAnim.GetNamedObjects()[5].gameObject.GetComponent<MeshFilter>().sharedMesh = null;
		resurrectButtonAnim.GetNamedObjects()[6].gameObject.GetComponent<MeshFilter>().sharedMesh = null;

		Label.gameObject.SetActiveRecursively( false );
		LabelShadow.gameObject.SetActiveRecursively( false );
		
		mf = resurrectButtonAnim.GetNamedObjects()[7].GetComponent<MeshFilter>();
		mfCoin = Coin.gameObject.GetComponent<MeshFilter>(); // Монетка (это меш монетки)
		mesh = (Mesh)Instantiate( mfCoin.mesh ); // Makes a copy of the coin mesh to prevent altering of original mesh
		mfCoin.sharedMesh = mesh;
	}

	void OnDestroy()
	{
		// The instantiated coin mesh belongs to this component, so it is destroyed with it.
		Destroy( mesh );
	}
	
	// Нужно для прозрачности кнопки
	public void SetOpacity( float a )
	{
		// Every vertex becomes white with alpha 255*a, so a should lie in 0..1; a = 0.5 gives 127
		// because the byte cast truncates 127.5.
		if ( mf != null && mf.mesh != null )
		{
			Color32[] colors32 = mf.mesh.colors32;
			
			for (int i = 0, c = colors32.Length; i < c; i++)
				colors32[i] = new Color32(255, 255, 255, (byte)(255 * a));
			
			mf.mesh.colors32 = colors32;
			
		}
		// Edits the coin copy directly, since mfCoin.sharedMesh points at it.
		if ( mfCoin != null && mesh != null )
		{
			Color32[] colors32 = mesh.colors32;
			
			for (int i = 0, c = colors32.Length; i < c; i++)
				colors32[i] = new Color32(255, 255, 255, (byte)(255 * a));
			
			mesh.colors32 = colors32;
			
		}
		
		Color col = Price.Color;
		col.a = a;
		Price.Color = col;
		Price.ForceGenerateMesh();
		
		// The shadow is fully transparent at any partial opacity and only drawn once a reaches 1.
		if ( a < 1 )
			PriceShadow.Color = new Color( 0f, 0f, 0f, 0f );
		else
			PriceShadow.Color = new Color( 0f, 0f, 0f, 200f );
		
		PriceShadow.ForceGenerateMesh();
	}
	
	// Проигрывание анимации обратного отсчета
	public void Play()
	{
		resurrectButtonAnim.Play( ANIM_NAME_SHOW );
		
		// Cost is read again on every Play, and the shadow copies the text so both match.
		Price.Text = PlayerRevival.Instance.GetResurrectCost().ToString();
		PriceShadow.Text = Price.Text;
		
		hide = false;
		
		// Ставим позиции в начальные
		Vector3 pos = Price.transform.localPosition;
		// Each Play shifts the price 0.2 left; AnimCycleEvent puts x back to 0.
		pos.x -= 0.2f;
		Price.transform.localPosition = pos;
		
		Bounds bounds = Price.BoundingBox;
		// Places the coin at half the price width plus 0.38, so a price 1.0 wide puts it at x =
		// 0.88.
		float Xleft = ( bounds.size.x / 2f ) + 0.38f;
		
		pos = Coin.localPosition;
		pos.x = Xleft;
		Coin.localPosition = pos;
		
		// Запускаем шейк кнопки через 0.5 секунды и за 0.5 секунды до конца отсчета
		StartCoroutine( WaitForShake1() );
		StartCoroutine( WaitForShake2() );
	}
	
	public void Press()
	{
		resurrectButtonAnim.Play( ANIM_NAME_PRESS );
	}
	
	public void Release()
	{
		// Plays cancel; in AnimCycleEvent only hide and release cycle events deactivate the
		// object.
		resurrectButtonAnim.Play( ANIM_NAME_CANCEL );
	}
	
	public void Hide()
	{
		resurrectButtonAnim.Play( ANIM_NAME_HIDE );
		hide = true;
	}

	#region Обработка событий анимации
	public void AnimEvent( string eventName, ModelSheme mdScheme )
	{
	}
	
	// Ставим позиции на место, если ставится анимация скрывания кнопки
	public void AnimCycleEvent( string animName, ModelSheme mdScheme )
	{
		// Ignores events coming from any other ModelSheme.
		if ( mdScheme == resurrectButtonAnim )
		{
			switch ( animName )
			{
			// Show and shake need no follow-up; cancel and press match no case and do nothing.
			case ANIM_NAME_SHOW:
			case ANIM_NAME_SHAKE:
				
				break;
			case ANIM_NAME_HIDE:
			case ANIM_NAME_RELEASE:
				Vector3 pos = Price.transform.localPosition;
				pos.x = 0f;
				Price.transform.localPosition = pos;
				
				// The price is reset before deactivation, so the next Play shifts it from x = 0.
				gameObject.SetActiveRecursively( false );
				break;
			}
		}
	}
	
	#endregion

	/// <summary>
	/// Hide does not stop these coroutines; they still run and only skip the shake through the hide
	/// flag.
	/// </summary>
	private IEnumerator WaitForShake1()
	{
		yield return new WaitForSeconds( 0.5f );
		if ( !hide )
			resurrectButtonAnim.Play( ANIM_NAME_SHAKE );
	}
	
	private IEnumerator WaitForShake2()
	{
		// A ResurrectTime of 3 waits 2.5 seconds; values under 0.5 make the wait non-positive.
		yield return new WaitForSeconds( PlayerRevival.Instance.ResurrectTime - 0.5f );
		if ( !hide )
			resurrectButtonAnim.Play( ANIM_NAME_SHAKE );
	}	
}
