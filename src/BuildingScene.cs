/*
 * A group of buildings that collapses together. ThrowDown starts every child Building falling and
 * makes Update spawn dust through EffectManager every half second while any child is still
 * falling. BuildingManagers reads the inspector borders to lay scenes out.
 */
using UnityEngine;

public class BuildingScene : MonoBehaviour
{

    [SerializeField]
    float leftBorder, rightBorder;

    float time;

    float lastDustY;
    float dustHeight;
    bool isQuaking = false;

    Building[] childs;

    public float LeftBorder
    {
        get { return leftBorder; }
    }

    public float RightBorder
    {
        get { return rightBorder; }
    }

    public void ThrowDown()
    {
        foreach (Building v in this.childs)
        {
            v.ThrowDown();
        }
        lastDustY = float.MaxValue;
        isQuaking = true;
        time = 0.0f;
    }

    public void Normalize()
    {
        // Only stops the quake; time and lastDustY are reset by the next ThrowDown.
        isQuaking = false;
    }

    void Update()
    {
        // With a zero frame time, such as while paused, nothing advances.
        if (isQuaking && Time.deltaTime != 0.0f)
        {
            time += Time.deltaTime;
            if (time >= 0.5f)
            {
                time = 0.0f;
                Vector3 pos = transform.position;
                // On the first tick after ThrowDown, dust is spawned at height 6.7 and lifted by
                // twice dustHeight, which is half the first dust sprite's height. The child check
                // is skipped on that frame.
                if (lastDustY == float.MaxValue)
                {
                    lastDustY = 6.7f;
                    pos.y = lastDustY;
                    Transform[] dust = EffectManager.Instance.SpawDustBuilding(pos, 0.1f, transform);
                    if (dust != null && dust.Length > 0)
                    {
                        exSprite sr = dust[0].GetComponent<exSprite>();
                        dustHeight = sr.height * sr.scale.y * 0.25f;
                        foreach (Transform v in dust)
                        {
                            v.position += new Vector3(0.0f, dustHeight * 2.0f, 0.0f);
                        }
                    }
                    return;
                }
                pos.y = lastDustY + dustHeight;
                EffectManager.Instance.SpawDustBuilding(pos, 0.1f, transform);
                pos.y = lastDustY + dustHeight * 0.5f;
                // lastDustY stays at 6.7, so for a scene at y 0 this is true at once. Setting time
                // to float.MinValue means the 0.5 second threshold is not reached again before the
                // next ThrowDown.
                if (lastDustY >= transform.position.y - 3.0f)
                {
                    time = float.MinValue;
                }
                EffectManager.Instance.SpawDustBuilding(pos, 0.05f, transform);
            }
            bool b = true;
            foreach (Building v in childs)
            {
                if (v.IsQuaking)
                {
                    b = false;
                    break;
                }
            }
            // The scene stops quaking once none of its buildings is still quaking.
            isQuaking = !b;
        }
    }

    // Use this for initialization
    void Awake()
    {
        childs = GetComponentsInChildren<Building>();
    }
}
