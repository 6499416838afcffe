/*
 * Pushes the game-over layout along z and back: MoveBack saves each child's world position and
 * shifts every child 20 units, guarded so a second call cannot overwrite the saved positions, and
 * Normolize restores them. The text moves separately by 5 local units and returns to its Awake
 * position.
 */
using UnityEngine;

public class GameOverMover : MonoBehaviour
{
	public static GameOverMover Instance { get; private set; }

	[SerializeField] exSpriteFont gOText;

	Vector3 textNormalPos;
	Vector3[] normalPos;
    bool movedBack;

    public void MoveBackText() {
		gOText.transform.localPosition += new Vector3(0, 0, 5);
	}

	public void NormalizeText() {
		gOText.transform.localPosition = textNormalPos;
	}

    public void MoveBack() {
        if (movedBack) return;

        movedBack = true;

		normalPos = new Vector3[transform.GetChildCount()];

        for (int i = 0; i < normalPos.Length; i++)
			normalPos[i] = transform.GetChild(i).position;

		for (int i = 0; i < transform.GetChildCount(); i++) {
			transform.GetChild(i).position += new Vector3(0, 0, 20);
		}
	}

	public void Normolize() {
        movedBack = false;

		// Restores by index, so it expects the same children in the same order as when the
		// positions were saved.
		for (int i = 0; i < normalPos.Length; i++)
			transform.GetChild(i).position = normalPos[i];
	}

	private void Awake() {
		Instance = this;

		normalPos = new Vector3[transform.GetChildCount()];

		for (int i = 0; i < normalPos.Length; i++)
			normalPos[i] = transform.GetChild(i).position;

		textNormalPos = gOText.transform.localPosition;
	}
}
