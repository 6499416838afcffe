/*
 * Jitters an object between two points: time grows 12 units per second, and each time the parity
 * of its whole part changes, the position moves 0.007 forward or back along x or y, picked at
 * random, about twelve times per second.
 */
using UnityEngine;

public class Shape : MonoBehaviour {
	const float STEP = 0.007f;
	const float SPEED = 12;
    private static int random = 0;
	
	Vector3 pos;
	float time;
	bool horizontal;
	
	int Ix;
	
	// Use this for initialization
	void Start () {
        random = (random + 1) % 2;
        Ix = random;
		time = UnityEngine.Random.Range(0, 1.0f);
		horizontal = UnityEngine.Random.Range(0, 2) == 0;
	}
	
	// Update is called once per frame
	void Update () {
		time += SPEED * Time.deltaTime;
		
        int ia = (int)time % 2;

        if(ia == Ix)
            return;

        Ix = ia;

		pos = transform.position;
		
		if(ia == 0)
		{
			if(horizontal)
				pos.x += STEP;
			else
				pos.y += STEP;
		}
		else
		{
			if(horizontal)
				pos.x -= STEP;
			else
				pos.y -= STEP;
		}
		
		transform.position = pos;
	}
}
