/*
 * Group of building sprites that is rescaled when it wakes and can be thrown down in an
 * earthquake. Awake multiplies each child exSprite's size and local position by m_scale and
 * records the group's horizontal extent. ThrowDown starts a random tilt and sink, which Update
 * plays each frame until y drops below -5. Normalize restores the saved height and rotation.
 */
using UnityEngine;

public class Building : MonoBehaviour {
    private float right = float.MinValue;
    private float left = float.MaxValue;

    private float floor = float.MaxValue;

    Quaternion normalRotation;
    Quaternion toRotation;
    float normalY, needMoveY;
    bool needNormolize = false;
    bool isQuaking = false;

    float maxSpeed;

    float time;

    [SerializeField]
    private Vector2 m_scale = new Vector2(1.0f, 1.0f);

    public float Right 
    {
        get { return right; }
    }

    public float Left
    {
        get { return left; }
    }

    public bool IsQuaking
    {
        get { return isQuaking; }
    }

    float dustHeight;

    void Awake()
    {
        exSprite[] srs = GetComponentsInChildren<exSprite>();
        normalRotation = transform.localRotation;
        normalY = transform.position.y;
        foreach (exSprite sr in srs)
        {
            sr.scale = Vector2.Scale(sr.scale, m_scale);
            Transform tr = sr.transform;
            Vector3 pos = tr.localPosition;
            pos.x *= m_scale.x;
            pos.y *= m_scale.y;
            tr.localPosition = pos;

            // Half the sprite width, also scaled by the parent's x scale. For example, width 4,
            // scale 1, parent scale 1 and pos.x 2 give srX 2, so right becomes at least 4 and left
            // at most 0.
            float srX = sr.width * sr.scale.x * 0.5f * transform.parent.localScale.x;
            if (right < pos.x + srX)
            {
                right = pos.x + srX;
            }
            if (left > pos.x - srX)
            {
                left = pos.x - srX;
            }
            if (floor > ((sr.height * sr.scale.y * 0.5f) + sr.transform.localPosition.y))
            {
                floor = (sr.height * sr.scale.y * 0.5f) + sr.transform.localPosition.y;
            }
            
            // Redrawn for each sprite, so the value from the last sprite is the one kept.
            maxSpeed = Random.Range(0.02f, 0.15f);
        }
    }

    public void Normalize()
    {
        // Acts only after ThrowDown, so an untouched building keeps its current pose.
        if (needNormolize)
        {
            Vector3 pos = this.transform.position;
            pos.y = normalY;
            this.transform.position = pos;
            transform.localRotation = normalRotation;
            needNormolize = false;
            isQuaking = false;
        }
    }

    public void ThrowDown()
    {
        needNormolize = true;
        isQuaking = true;
        toRotation = Quaternion2DHelper.RotationWithDegrees(Random.Range(-90.0f, 90.0f));
        time = float.MaxValue;
    }

    void Update()
    {
        // A zero frame time, such as while paused, freezes the fall.
        if (isQuaking && Time.deltaTime != 0.0f)
        {
            time += Time.deltaTime;
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, toRotation, Random.Range(0.1f, 0.5f));
            // The vertical step is drawn between 0.002 and -maxSpeed each frame, so the building
            // mostly sinks with slight jitter.
            float speed = Random.Range(0.002f, -maxSpeed);
            transform.position += new Vector3(0.0f, speed, 0.0f);
            if (transform.position.y < -5.0f)
            {
                isQuaking = false;
            }
        }
    }
}
