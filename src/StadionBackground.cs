/*
 * Drives a side-scrolling parallax background from the main camera's horizontal motion. Each
 * LateUpdate measures how far the camera moved since the last pass and shifts the back road,
 * seating, trees and sky layers by fixed fractions of that distance. It then passes that motion
 * and a recycle threshold to every layer and the building manager so they can wrap their pieces.
 * The last motion and threshold stay in static fields that other classes read through Dx and Px.
 */
using UnityEngine;
using System.Collections.Generic;

public class StadionBackground : MonoBehaviour, IMainThread {
	public StadionForwardRoad forwardRoad;
	public StadionBackRoad backRoad;
	public StadionSeatingPlace seatingPlace;
	public StadionTrees trees;
	public StadionSky sky;
	public BuildingManagers buildingManager;

	/// <summary>
	/// Fractions of the camera motion each layer follows, with the sky following all of it. A layer
	/// following fraction k drifts by (1 - k) of the motion on screen, so a 10-unit camera step
	/// moves the back road 7.5 units and it slides 2.5 units across the view.
	/// </summary>
	private float backRoadKoef = 0.75f, seatingPlaceKoef = 0.8f, treesLayerKoef = 0.9f;

	private Transform forwardRoadLayer, backRoadLayer, seatingPlaceLayer, treesLayer, skyLayer;
	private Vector3 forwardRoadLayerPos, backRoadLayerPos, seatingPlaceLayerPos, treesLayerPos, skyLayerPos;
	private Transform cam;
	private float x;
	private static float _px = 0;
	private static float _dx;
	private float w;
	private static float _z;
	private float awakeCameraOffsetX;

	public static float Z {
		get { return _z; }
		private set { _z = value; }
	}

	/// <summary>
	/// Setting x first makes the next pass measure motion from xCoordinate instead of from the
	/// previous frame.
	/// </summary>
	public void ForceUpdate (float xCoordinate) {
		x = xCoordinate;
		LateUpdate();
	}

	void Awake() {
		useGUILayout = false;
		Z = transform.position.z;
	}

	void Start() {
		cam = Camera.mainCamera.transform;
		w = 2f * Camera.mainCamera.orthographicSize;
		x = cam.position.x;
		forwardRoadLayer = forwardRoad.transform;
		backRoadLayer = backRoad.transform;
		seatingPlaceLayer = seatingPlace.transform;
		treesLayer = trees.transform;
		skyLayer = sky.transform;
		awakeCameraOffsetX = cam.position.x;
		forwardRoadLayerPos = forwardRoadLayer.position;
		backRoadLayerPos = backRoadLayer.position;
		seatingPlaceLayerPos = seatingPlaceLayer.position;
		treesLayerPos = treesLayer.position;
		skyLayerPos = skyLayer.position;
		skyLayerPos.x += awakeCameraOffsetX;
	}

	public void Restart() {
		// Sky and buildings are first updated with the motion stored from the previous pass. A
		// full pass follows, and then each road and scenery layer re-places its pieces from the
		// camera's offset since Start.
		sky.UpdateLayer(_dx, _px);
		buildingManager.UpdateLayer(_dx, _px);
		LateUpdate();
		float move = cam.position.x - awakeCameraOffsetX;

		forwardRoad.InitPos(move);
		backRoad.InitPos(move);
		seatingPlace.InitPos(move);
		trees.InitPos(move);
	}

	public static float Px {
		get { return _px; }
	}

	public static float Dx {
		get { return _dx; }
	}

	void LateUpdate() {
		float tempX = cam.position.x;
		float dx = tempX - x;
		x = tempX;
		float px;

		// px lies w, twice the orthographic size, behind the direction of travel. Moving right to
		// x = 20 with w = 10 gives 10, moving left gives 30, and with no motion it is x itself.
		if (dx > 0) {
			px = x - w;
		} else if (dx < 0) {
			px = x + w;
		} else {
			px = x;
		}
		_px = px;
		_dx = dx;
		forwardRoadLayer.position = forwardRoadLayerPos;
		backRoadLayerPos.x += dx * backRoadKoef;
		backRoadLayer.position = backRoadLayerPos;
		seatingPlaceLayerPos.x += dx * seatingPlaceKoef;
		seatingPlaceLayer.position = seatingPlaceLayerPos;
		treesLayerPos.x += dx * treesLayerKoef;
		treesLayer.position = treesLayerPos;
		skyLayerPos.x += dx;
		skyLayer.position = skyLayerPos;

		forwardRoad.UpdateLayer(dx, px);
		backRoad.UpdateLayer(dx, px);
		seatingPlace.UpdateLayer(dx, px);
		trees.UpdateLayer(dx, px);
		sky.UpdateLayer(dx, px);
		buildingManager.UpdateLayer(dx, px);
	}

	public static Transform[] GetChildrenWithTag(Transform root, string tag) {
		List<Transform> list = new List<Transform>();
		for (int i = 0, n = root.childCount; i < n; i++) {
			Transform child = root.GetChild(i);

			if (child.tag == tag) {
				list.Add(child);
			}
		}
		return list.ToArray();
	}

	#region IMainThread implementation

	public void LevelStart() {}

	public void LevelEnd() {}

	public void PlayerDeath() {}

	public void PlayerFinish() {}

	public void PlayerDeathStart() {}

	#endregion
}
