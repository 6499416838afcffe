/*
 * Hole obstacle that cuts a gap into the ground it overlaps and returns itself to the pool once it
 * is far behind the camera. Components are cached only when Initialize gets firstInit true, so the
 * first call must pass true. OnTriggerEnter resizes the touching GroundPart's collider and
 * position around the hole.
 */
using UnityEngine;

public class Hole : PlayObject {
    private const float HOLE_GROUND_Y = 0.6f;
    public const float VELOCITY_DELAY = 0.01f;
    
    Transform selfTransform;
    BoxCollider selfCollider;

    [SerializeField]
    int holeType;

    private PlayObjectStorage storage;

    /// <summary>
    /// Pool key, e.g. holeType 1 gives "_obstacles/Hole1".
    /// </summary>
    public override string GetKeyName() {
        return "_obstacles/Hole" + holeType;
    }

    public override void Initialize(bool firstInit)
    {
        if(firstInit)
        {
            selfTransform = PlayTransform;
            selfCollider = GetComponent<BoxCollider>();

            storage = PlayObjectStorage.GetInstance();
        }

        Vector3 pos = selfTransform.position;
        pos.y = HOLE_GROUND_Y;
        selfTransform.position = pos;
    }

    /// <summary>
    /// STADION gives INFERNO; any other background gives STADION.
    /// </summary>
    public static BackgroundType ToBackground {
        get {
            if (BackgroundController.Instance.CurrentBG == BackgroundType.STADION)
                return BackgroundType.INFERNO;

            return BackgroundType.STADION;
        }
    }

    void Update() {
        float screenLeftBorder = Camera.mainCamera.ViewportToWorldPoint(new Vector3(0, 0, Camera.mainCamera.nearClipPlane)).x;

        // Deactivates only once the hole is 10 units left of the viewport's left edge.
        if(selfTransform.position.x + 10 < screenLeftBorder)
        {
            storage.DeactivatePlayObject(this);
        }
    }

    void OnTriggerEnter(Collider collider) {
        if(holeType == 2)
        { // just player
            return;
        }

        GroundPart ground = collider.GetComponent<GroundPart>();

        if (ground == null)
            return;

        Vector3 groundPosition = ground.selfTransform.position;
        Vector3 groundSize = ground.selfCollider.size;

        // The checks below all test the original sLeft and sRight, not values changed by an
        // earlier check.
        float holeLeft = selfCollider.bounds.min.x;
        float holeRight = selfCollider.bounds.max.x;

        float sLeft = groundPosition.x - groundSize.x * 0.5f;
        float sRight = groundPosition.x + groundSize.x * 0.5f;

        // Right end inside the hole: trim it back to holeLeft, e.g. ground 0..10 and hole 8..12
        // give delta 2, center 4, width 8.
        if ((sRight > holeLeft) && (sRight < holeRight)) {
            float delta = sRight - holeLeft;
            groundPosition.x -= delta * 0.5f;
            groundSize.x -= delta;
        }

        // Ground spans the whole hole: the right neighbour widens leftward by the part past
        // holeRight, and this part is cut to end at holeLeft, e.g. ground 0..20 and hole 8..12
        // shift the neighbour -4 and widen it by 8.
        if ((sLeft < holeLeft) && (sRight > holeRight)) {
            float delta = sRight - holeRight;
            ground.right.selfTransform.Translate(-delta * 0.5f, 0, 0);
            Vector3 rightSize = ground.right.selfCollider.size;
            rightSize.x += delta;
            ground.right.selfCollider.size = rightSize;

            delta = sRight - holeLeft;
            groundPosition.x -= delta * 0.5f;
            groundSize.x -= delta;
        }

        // Left end inside the hole: trim it so it starts at holeRight.
        if ((sLeft > holeLeft) && (sLeft < holeRight)) {
            float delta = holeRight - sLeft;
            groundPosition.x += delta * 0.5f;
            groundSize.x -= delta;
        }

        ground.selfTransform.position = groundPosition;
        ground.selfCollider.size = groundSize;
    }
}
