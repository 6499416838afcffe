/*
 * Parallax layer of building scenes, where each child transform carries a BuildingScene that
 * supplies its left and right borders. UpdateLayer moves the layer by the given offset while the
 * active scenes lag slightly behind. Once the last active scene is far enough behind px,
 * ChangeScene picks a new random set and lays it out beyond the camera's right edge. ShowUp resets
 * every scene and builds the first set, and UpdateLayer does nothing until then. ThrowDown passes
 * a quake to the scenes in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingManagers : MonoBehaviour, IBackgroundLayer {

    public static BuildingManagers Instance { get; private set; }

    const float MAX_CAM_SIZE = 10.0f;

    const float MIN_SCENE_CLEAR = 0.2f;
    const float MAX_SCENE_CLEAR = 1.5f;

    const float INIT_OFFSET = 10.0f;

    float min_scene_distance, max_scene_distance;

    Transform[] scenes;

    Transform thisTransform;

    Vector3 initPos;

    List<int> currentScenesIndexs;

    Camera cam;

    Vector2[] borders;

    float currentDistance;


    public void UpdateLayer(float dx, float px)
    {
		// Until ShowUp has chosen a set, the layer does not move.
		if (cam == null || currentScenesIndexs == null) return;
        thisTransform.position =new Vector3(thisTransform.position.x + dx,thisTransform.position.y,thisTransform.position.z) ;
        for (int i = 0; i < currentScenesIndexs.Count; i++)
        {
			Vector3 pos = scenes[currentScenesIndexs[i]].transform.position;
			// The container moves by dx and each active scene is pulled back by 5% of it, so the
			// scenes move by 95% of dx in world space.
			pos.x -= dx*0.05f;
			scenes[currentScenesIndexs[i]].transform.position= pos;
        }
        // Compares the last scene's left border plus the random trailing distance against px. For
        // example, at x 40 with left border -3 and distance 32, a new set is chosen once px
        // exceeds 69.
        if (scenes[currentScenesIndexs[currentScenesIndexs.Count - 1]].transform.position.x + borders[currentScenesIndexs[currentScenesIndexs.Count - 1]].x + currentDistance < px)
        {
            ChangeScene();
        }
    }

    void ChangeScene()
    {
        currentScenesIndexs = new List<int>();
        // Makes two to four draws and skips repeated indices, so the set holds one to four
        // distinct scenes.
        int scenesCount = Random.Range(2, 5);
        for (int i = 0; i < scenesCount; i++)
        {
            int futureIndex = Random.Range(0, scenes.Length);
            if (!currentScenesIndexs.Contains(futureIndex))
                currentScenesIndexs.Add(futureIndex);
        }
        for (int i = 0; i < currentScenesIndexs.Count; i++)
        {
            scenes[currentScenesIndexs[i]].gameObject.SetActiveRecursively(QualityEnabler.EnableBuildings);
            Vector3 vec = scenes[currentScenesIndexs[i]].position;

			float ahaha = 0.0f;
			if (i==0)
			{
				// The first scene is placed from the camera's right edge; for example, camera x 0,
				// size 5 and aspect 1.6 give 8.
				ahaha = cam.transform.position.x+cam.orthographicSize*cam.aspect;
				
			}
			// Each scene starts after the previous one's right border, offset by its own left
			// border, plus a gap of 0.2 to 1.5 and a further 10. For example, edge 8, left border
			// -3 and gap 1 give x 22.
			vec.x = (i==0?ahaha:scenes[currentScenesIndexs[i-1]].position.x + borders[currentScenesIndexs[i-1]].y)
								- borders[currentScenesIndexs[i]].x + Random.Range(MIN_SCENE_CLEAR, MAX_SCENE_CLEAR);
            vec.x += 10.0f;
            scenes[currentScenesIndexs[i]].position = vec;
        }
        // The trailing distance lies between two and three times aspect × 10, for example 32 to 48
        // at aspect 1.6.
        currentDistance = Random.Range(min_scene_distance, max_scene_distance);
    }

    public void ThrowDown()
    {
        if (currentScenesIndexs != null)
        {
            foreach (int i in currentScenesIndexs)
            {
                BuildingScene[] bs = scenes[i].GetComponentsInChildren<BuildingScene>();
                foreach (BuildingScene b in bs)
                {
                    b.ThrowDown();
                }
            }
        }
    }

    public void ShowUp()
    {
        for (int i = 0, len = scenes.Length; i < len; i++)
        {
            scenes[i].gameObject.SetActiveRecursively(false);
            Vector3 pos = scenes[i].position;
            pos.x = 0.0f;
            scenes[i].position = pos;
        }
        if (currentScenesIndexs != null)
        {
            foreach (int i in currentScenesIndexs)
            {
                // Inactive objects are included because every scene was just deactivated above.
                Building[] b = scenes[i].GetComponentsInChildren<Building>(true);
                foreach (Building q in b)
                {
                    q.Normalize();
                }
            }
            foreach (int i in currentScenesIndexs)
            {
                BuildingScene[] bs = scenes[i].GetComponentsInChildren<BuildingScene>(true);
                foreach (BuildingScene b in bs)
                {
                    b.Normalize();
                }
            }
        }
        ChangeScene();
    }

    bool Init()
    {
        scenes = new Transform[transform.childCount];
        borders = new Vector2[scenes.Length];
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i] = transform.GetChild(i);
            BuildingScene scene = scenes[i].GetComponent<BuildingScene>();
            borders[i] = new Vector2(scene.LeftBorder, scene.RightBorder);
        }
        cam = Camera.mainCamera;
        // The distance range is fixed from the camera aspect at wake-up.
        min_scene_distance = cam.aspect * MAX_CAM_SIZE * 2.0f;
        max_scene_distance = cam.aspect * MAX_CAM_SIZE * 3.0f;
        return true;
    }

    // Use this for initialization
    void Awake () {
        Instance = this;
        thisTransform = transform;
        Init();
	}

}
