using UnityEngine;

/// <summary>
/// Shows its sprite for a set time, then hides it.
/// </summary>
public class Cover : MonoBehaviour{

    private float visibleTime =0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The sprite is disabled on every frame after the timer runs out, not just once.
        if (visibleTime >0)
        {
            visibleTime -= Time.deltaTime;
        }
        else
        {
            GetComponent<exSprite>().enabled = false;
        }
	}

    public void setVisible(float time)
    {
        GetComponent<exSprite>().enabled = true;
        visibleTime = time;
    }
}
