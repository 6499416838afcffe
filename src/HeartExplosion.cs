using UnityEngine;

public class HeartExplosion : MonoBehaviour {
    private enum AnimState
    {
        NORMAL,
        EXPLOSION,
        SIMULATION,
        REBURN,
        PULSE,
    }

    [SerializeField] private Renderer heartRenderer;
    [SerializeField] private Transform heartTransform;
    [SerializeField] private Renderer[] partsRenderers;
    [SerializeField] private Transform[] partsTransforms;
    private Vector3[] partForces;
    private Vector3[] partVelocities;

    private Mesh[] meshes;
    private float scaleMult;
    private float scaleTime;
    private float scaleOffset;
    private AnimState state;
    private float time;
    private float scaleMax = 2f;

    /// <summary>
    /// Copies each part's mesh into a new mesh with white vertex colours, so the fade can change
    /// alpha per part. It records each part's bounds centre as its outward push, hides the parts,
    /// and starts in EXPLOSION. The effect runs EXPLOSION for one frame, then PULSE, then
    /// SIMULATION, and destroys itself after that.
    /// </summary>
    private void Awake()
    {
        partForces = new Vector3[partsTransforms.Length];
        partVelocities = new Vector3[partsTransforms.Length];
        meshes = new Mesh[partsTransforms.Length];

        for (int i = 0; i < partsTransforms.Length; ++i)
        {
            MeshFilter meshFilter = partsTransforms[i].GetComponent<MeshFilter>();
            if (meshFilter == null)
            {
                // Falls back to a MeshFilter on a child of the part.
                meshFilter = partsTransforms[i].GetComponentInChildren<MeshFilter>();
            }

            if (meshFilter == null)
            {
                meshes[i] = null;
            }
            else
            {
                Mesh mesh = new Mesh();
                Vector3[] vertices = meshFilter.sharedMesh.vertices;
                Vector2[] uv = meshFilter.sharedMesh.uv;
                int[] triangles = meshFilter.sharedMesh.triangles;
                Color[] colors = new Color[vertices.Length];
                for (int j = 0; j < vertices.Length; ++j)
                {
                    colors[j] = new Color(1f, 1f, 1f, 1f);
                }
                mesh.vertices = vertices;
                mesh.uv = uv;
                mesh.triangles = triangles;
                mesh.colors = colors;
                meshFilter.mesh = mesh;
                meshes[i] = mesh;
            }
            
            
            // The bounds centre, flattened to z = 0, points from the heart's local origin toward
            // the part, so later velocities push each part outward.
            this.partForces[i] = meshFilter == null ? Vector3.zero : meshFilter.sharedMesh.bounds.center;
            this.partForces[i].z = 0f;
        }
        foreach (var r in partsRenderers)
        {
            r.enabled = false;
        }

        this.state = AnimState.EXPLOSION;
    }

    /// <summary>
    /// Shakes the parts. scaleMult ramps up at 2.75 per second, so this phase lasts about 0.36 s.
    /// time acts as a first-call flag: 0 here means the phase has just begun. Needs at least four
    /// parts.
    /// </summary>
    private void UpdatePulse()
    {
        if (time == 0f)
        {
            time = 1f;
            scaleMult = 0f;
            scaleTime = 0f;
            scaleOffset = 2.5f;
        }
        scaleMult += Time.deltaTime * 2.75f;
        scaleTime += Time.deltaTime * (10f + 50f * this.scaleMult * 0.65f);
        // The scale swings between 1 and 1 + 0.18 × scaleMult. The two values are 2.5 radians out
        // of phase, with parts 1 and 2 on one wave and parts 0 and 3 on the other.
        float scale = 1f + scaleMult * (Mathf.Sin(scaleTime) + 1f) * 0.09f;
        float scale2 = 1f + scaleMult * (Mathf.Sin(scaleTime + scaleOffset) + 1f) * 0.09f;

        var scale3 = new Vector3(scale, scale, 1f);
        var scale4 = new Vector3(scale2, scale2, 1f);
        
        this.partsTransforms[1].localScale = scale3;
        this.partsTransforms[2].localScale = scale3;
        this.partsTransforms[0].localScale = scale4;
        this.partsTransforms[3].localScale = scale4;
        
        
        // The tilt reaches up to 0.1 rad. The root takes the average of the two tilts, and it is
        // reset when the phase ends.
        var rot1 = scaleMult * Mathf.Sin( scaleTime ) * 0.1f;
        var rot2 = scaleMult * Mathf.Sin( scaleTime + scaleOffset ) * 0.1f;
        
        var q1 = Quaternion2DHelper.RotationWithRadians(rot1);
        var q2 = Quaternion2DHelper.RotationWithRadians(rot2);
        
        this.partsTransforms[0].localRotation = q1;
        this.partsTransforms[1].localRotation = q2;
        this.partsTransforms[2].localRotation = q1;
        this.partsTransforms[3].localRotation = q2;
        this.transform.localRotation = Quaternion2DHelper.RotationWithRadians((rot1+rot2)*0.5f);
        
        // Moves to SIMULATION with time cleared, because the simulation uses time as its lifetime
        // counter.
        if (scaleMult >= 1f)
        {
            state = AnimState.SIMULATION;
            transform.localRotation = Quaternion.identity;
            this.time = 0f;
        }
    }

    private void UpdateNormal()
    {
        if ((time += Time.deltaTime) >= 2f)
        {
            state = AnimState.EXPLOSION;
            this.time = 0f;
        }
    }

    /// <summary>
    /// Runs in a single frame. It hides the whole heart and shows the parts. It stacks them in
    /// depth from 0.03 for part 0 down in steps of 0.01. It gives each part its outward push × 10,
    /// plus a random x in [-1, 1] and an upward y in [1, 3].
    /// </summary>
    private void UpdateExplosion()
    {
        this.heartRenderer.enabled = false;
        for (int i = 0; i < this.partsTransforms.Length; ++i)
        {
            Vector3 localPosition = this.partsTransforms[i].localPosition;
            localPosition.z = 0.03f - 0.01f * i;
            this.partsTransforms[i].localPosition = localPosition;
            this.partVelocities[i] = this.partForces[i] * 10.0f + new Vector3(Random.Range(-1f, 1f), Random.Range(1f, 3f), 0f);
        }
        foreach (var r in partsRenderers)
        {
            r.enabled = true;
        }

        this.time = 0f;
        this.state = AnimState.PULSE;
    }

    /// <summary>
    /// Animates for 2.5 s, then destroys the object. OnDestroy releases the mesh copies.
    /// </summary>
    private void UpdateSimulation()
    {
        var deltaTime = Time.deltaTime;
        if ((time += deltaTime) >= 2.5f)
        {
            Destroy(gameObject);
            return;
        }
        for (int i = 0; i < this.partsTransforms.Length; ++i)
        {
            // Gravity of 19.8 units/s² on y, with positions advancing at three times the velocity.
            this.partVelocities[i].y -= 19.8f * deltaTime;
            this.partsTransforms[i].localPosition += this.partVelocities[i] * deltaTime * 3.0f;
            // Spins each part by -vx degrees every frame, while the horizontal damping of 6 per
            // second slows both the spin and the drift.
            this.partsTransforms[i].Rotate(0.0f, 0.0f, -partVelocities[i].x * 1f);
            partVelocities[i].x -= partVelocities[i].x * 6.0f * deltaTime;
            var colors = meshes[i].colors;
            for (int j = 0; j < colors.Length; ++j)
            {
                // Alpha drops by 6 × deltaTime of itself each frame, so it fades roughly
                // exponentially rather than reaching zero.
                colors[j].a -= colors[j].a * 6f * deltaTime;
            }
            meshes[i].colors = colors;
        }
        var v1 = 1.5f;
        var v2 = 0.5f;
        var ss1 = new Vector3(v1, v1, 1f);
        var ss2 = new Vector3(v2, v2, 1f);
        // Parts 0 and 1 grow toward 1.5 and parts 2 and 3 shrink toward 0.5, easing by deltaTime
        // each frame.
        this.partsTransforms[0].localScale = Vector3.Lerp(this.partsTransforms[0].localScale, ss1, deltaTime);
        this.partsTransforms[1].localScale = Vector3.Lerp(this.partsTransforms[1].localScale, ss1, deltaTime);
        this.partsTransforms[2].localScale = Vector3.Lerp(this.partsTransforms[2].localScale, ss2, deltaTime);
        this.partsTransforms[3].localScale = Vector3.Lerp(this.partsTransforms[3].localScale, ss2, deltaTime);
    }

    /// <summary>
    /// Shows the whole heart again, hides the parts, and returns to EXPLOSION.
    /// </summary>
    private void UpdateReburn()
    {
        heartRenderer.enabled = true;
        foreach (var r in partsRenderers)
        {
            r.enabled = false;
        }
        this.time = 0f;
        this.state = AnimState.EXPLOSION;
    }

    private void Update()
    {
        switch (state)
        {
            case AnimState.NORMAL:
                UpdateNormal();
                break;

            case AnimState.PULSE:
                UpdatePulse();
                break;

            case AnimState.EXPLOSION:
                UpdateExplosion();
                break;

            case AnimState.SIMULATION:
                UpdateSimulation();
                break;

            case AnimState.REBURN:
                UpdateReburn();
                break;
        }
    }
    
    /// <summary>
    /// Destroys the mesh copies made in Awake, since they belong to this component.
    /// </summary>
    private void OnDestroy() 
    {
    	if (meshes != null)
    	{
	        for (int i = 0 ; i < meshes.Length; ++i) 
	        {
	            Destroy(meshes[i]);
	        }
	        
	        meshes = null;
        }
    }
}
