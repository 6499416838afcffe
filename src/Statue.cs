/*
 * A breakable statue obstacle whose head is joined to the body by a joint added after
 * initialisation. Collision components call Die and DropTheHead, and dropping the head also kills
 * the statue. Each of these runs only once per initialisation. Initialize resets the layers, makes
 * the body kinematic and shifts it by its box collider's centre.
 */
using UnityEngine;

/// <summary>
/// Статуя
/// </summary>
public class Statue : PlayObject
{
    [SerializeField]
    private Rigidbody headBody;

    [SerializeField]
    private Collider additionalCollider;

    [SerializeField]
    public Cmp_StatueSounds sounds;

    private int liveLayer;
    private int deadLayer;
    private int  deadHead;

    private bool dead;
    private bool headDropped;

    private void SetLayer(int layerMask)
    {
        gameObject.layer = layerMask;
        headBody.gameObject.layer = layerMask;
        additionalCollider.gameObject.layer = layerMask;
    }

    private void SetLayer(int layerMaskBody, int layerMaskHead)
    {
        gameObject.layer = layerMaskBody;
        headBody.gameObject.layer = layerMaskHead;
        additionalCollider.gameObject.layer = layerMaskBody;
    }

    public override void Initialize(bool firstInit = false)
    {
        if (firstInit)
        {
            liveLayer = LayerMask.NameToLayer("_obstacles/Coin");
            deadLayer = LayerMask.NameToLayer("TransparentFX");
            deadHead = LayerMask.NameToLayer("DeadBarrier");
        }
        // While the statue is alive, the body and the extra collider sit on the dead layer and
        // only the head uses the live layer.
        SetLayer(deadLayer,liveLayer);
        rigidbody.isKinematic = true;
        // Moves the statue along its own x axis by the collider centre's x, so that centre lines
        // up with the spawn position.
        transform.Translate(-( collider as BoxCollider ).center.x, 0, 0);
        dead = headDropped = false;
    }

    public override void InitializeComplete()
    {
        FixedJoint joint = headBody.gameObject.AddComponent<FixedJoint>();
        joint.connectedBody = rigidbody;
    }

    public override void Deactivate()
    {
        DropTheHead(1);
        headBody.transform.parent = transform;
    }

    public override string GetKeyName()
    {
        return "_obstacles/HighScoreStatue";
    }

    //обработка смерти
    public void Die()
    {
        if (dead)
        {
            return;
        }

        sounds.StartDie();
        dead = true;
        SetLayer(deadLayer);
        rigidbody.isKinematic = false;
        // Spins faster, at -25 instead of -15, while the head is still attached.
        rigidbody.angularVelocity = new Vector3(0, 0, headDropped ? -15 : -25);
    }

    public void DropTheHead(float x = 1)
    {
        if (headDropped)
        {
            return;
        }

        headDropped = true;
        Destroy(headBody.GetComponent<FixedJoint>());
        headBody.transform.parent = null;
        
        if (headBody.isKinematic)
        {
            headBody.isKinematic = false;
        }
        // The launch scales with x: a value of 1 gives velocity (10, 10) and spin -5, while the
        // player's 2 gives (20, 10) and -10.
        headBody.velocity = new Vector3(10f * x, 10, 0);
        headBody.angularVelocity = new Vector3(0, 0, -5f * x);
        Die();
        headBody.gameObject.layer = deadHead;
    }
}
