/*
 * Holds three pools of banners, one per screen position. ShowText chains a list of titles through
 * a pool: each banner shows one title, then passes the rest back so the next banner in the pool
 * shows the next title.
 */
using UnityEngine;

public class TittleManager : MonoBehaviour {

	public static TittleManager Instance {
		get;
		private set;
	}

	[SerializeField]
	private Tittle [] leftTittles;

	[SerializeField]
	private Tittle [] leftTopTittles;

	[SerializeField]
	private Tittle [] centerTittles;

	private int curIndexLeft = 0;
	private int curIndexTop = 0;
	private int curIndexLeftTop = 0;

	/// <summary>
	/// Clears that position's banners and restarts at the pool's first banner before showing.
	/// </summary>
	public void ShowText (TittleInfo [] tittles, TittlePos pos = TittlePos.Left) {

		ForceHide(pos);

		switch (pos) {
			case TittlePos.Left: {
					curIndexLeft = 0;
					break;
				}
			case TittlePos.Center: {
					curIndexTop = 0;
					break;
				}
			case TittlePos.LeftTop: {
					curIndexLeftTop = 0;
					break;
				}
		}

		ShowByIndex(tittles, pos);
	}

	public void ForceHide() {

		foreach (var tittle in leftTittles) {
			tittle.ForceHide();
		}

		foreach (var tittle in leftTopTittles) {
			tittle.ForceHide();
		}

		foreach (var tittle in centerTittles) {
			tittle.ForceHide();
		}
	}

	/// <summary>
	/// An unmatched position leaves the empty array, so nothing is hidden.
	/// </summary>
	public void ForceHide(TittlePos pos) {

		Tittle [] tittles = new Tittle[0];

		switch (pos) {
			case TittlePos.Left: {
					tittles = leftTittles;
					break;
				}
			case TittlePos.Center: {
					tittles = centerTittles;
					break;
				}
			case TittlePos.LeftTop: {
					tittles = leftTopTittles;
					break;
				}
		}

		foreach (var tittle in tittles) {
			tittle.ForceHide();
		}
	}

	/// <summary>
	/// Used directly and as each banner's completion callback. Example: three titles on a pool of
	/// two banners show titles one and two, then stop, because the index reaches the pool size and
	/// the third is dropped.
	/// </summary>
	private void ShowByIndex(TittleInfo [] tittle, TittlePos pos) {

		if (tittle == null || tittle.Length == 0) {
			return;
		}

		switch (pos) {
			case TittlePos.Left: {
					if (curIndexLeft >= leftTittles.Length) {
						return;
					}
					leftTittles[curIndexLeft].Show(tittle, pos, ShowByIndex);
					curIndexLeft++;
					break;
				}
			case TittlePos.Center: {
					if (curIndexTop >= centerTittles.Length) {
						return;
					}
					centerTittles[curIndexTop].Show(tittle, pos, ShowByIndex);
					curIndexTop++;
					break;
				}
			case TittlePos.LeftTop: {
					if (curIndexLeftTop >= leftTopTittles.Length) {
						return;
					}
					leftTopTittles[curIndexLeftTop].Show(tittle, pos, ShowByIndex);
					curIndexLeftTop++;
					break;
				}
		}
	}

	/// <summary>
	/// The most recently awakened manager becomes the shared instance.
	/// </summary>
	private void Awake() {
		Instance = this;
	}
}
