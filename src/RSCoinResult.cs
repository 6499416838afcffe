/*
 * Shows a coin amount at a start point, flies it to a target point and then credits it. Awake
 * wires two Interpolator components found on the object and starts hidden. Show makes the coin
 * visible, and Update keeps it pinned to startPoint. MoveToTarget stops the pinning and plays both
 * interpolators. When the position interpolator finishes, InterpolationEnd plays the effect and
 * hides the coin; if the text parses as an integer, it plays the take sound and passes the amount
 * to MarketPlace. SetText supplies that amount, so it has to be called before the flight ends.
 */
using UnityEngine;

public class RSCoinResult : MonoBehaviour, IInterpolationListener {

    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private Transform targetPoint;
    [SerializeField]
    private ParticleSystem effect;

   exSpriteFont textSprite;
   Transform selfTransform;

    /// <summary>
    /// Indices into the array returned by GetComponents&lt;Interpolator&gt;, so the position
    /// interpolator must be the first Interpolator on the object and the scale one the second.
    /// </summary>
    const int InterpolatorPosition = 0;
    const int InterpolatorScale = 1;
    Interpolator[] interpolators;

    exPlane[] childs;

    /// <summary>
    /// Update pins the coin only while both flags are true; MoveToTarget clears updatePosition
    /// while isShowed stays true.
    /// </summary>
    bool isShowed = false;
    bool updatePosition = false;

    AudioSource sourceTake;

    const string SOUNDS_SUPERCOIN_TAKE = "Objects/Coin/TakeSuper";
    /// <summary>
    /// Shared by all instances; -2 marks that the folder index has not been looked up yet, so the
    /// lookup in Awake runs only once for all coins.
    /// </summary>
    static int soundSuperCoinTake = -2;
    SoundsPlayer player;
    // Use this for initialization
    void Awake() {
        if (startPoint == null || targetPoint == null) {
            Debug.LogWarning("RSCoinResult: start or tartet point is null !");
        }

        interpolators = GetComponents<Interpolator>();
        if (interpolators[InterpolatorPosition] == null) {
            Debug.LogWarning("RSCoinResult no interpolator position");
        }
        else {
            // Only the position interpolator reports back to this object; its end triggers the
            // crediting in InterpolationEnd.
            interpolators[InterpolatorPosition].SetListener(this);
        }
        if (interpolators[InterpolatorScale] == null) {
            Debug.LogWarning("RSCoinResult no interpolator scale");
        }
        else {
            interpolators[InterpolatorScale].LerpPosition = false;
            interpolators[InterpolatorScale].LerpRotation = false;
            interpolators[InterpolatorScale].LerpScale = true;
            // Scale only, growing from 1.2 to 1.5 in x and y while z stays 1.
            interpolators[InterpolatorScale].SetScaleFromTo(new Vector3(1.2f, 1.2f, 1f), new Vector3(1.5f, 1.5f, 1f));
            interpolators[InterpolatorScale].SetState(InterpolationState.ShowUp);
        }

        childs = GetComponentsInChildren<exPlane>();
        // Children are collected on the line above so this hide can switch them off; passing true
        // skips the check on the position interpolator.
        Hide(true);
        selfTransform = this.transform;
        textSprite = GetComponentInChildren<exSpriteFont>();
        if (textSprite == null) {
            Debug.LogWarning("Can't found text in RSCoinResult");
        }

        sourceTake = ObjectsSourcesStorage.Instance.AudioSourceCoin;
        player = SoundsPlayer.Instance;
        if (soundSuperCoinTake == -2) {
            soundSuperCoinTake = player.GetFoldexIndex(SOUNDS_SUPERCOIN_TAKE);
        }
    }

    public void SetText(string text)
    {
        if (textSprite != null)
        {
            textSprite.text = text;
        }
    }

    public void Show()
    {
        // The world offset from the parent to startPoint becomes the local position, and the
        // current local z is kept.
        Vector3 distance = startPoint.position - this.transform.parent.position;
        distance.z = selfTransform.localPosition.z;
        selfTransform.localPosition = distance; 

        if(childs != null)
        {
            foreach(var child in childs)
            {
                child.enabled = true;
                child.renderer.enabled = true;
            }
        }
        this.enabled = true;
        this.renderer.enabled = true;

        updatePosition = true;
        interpolators[InterpolatorScale].SetState(InterpolationState.ShowUp);
        interpolators[InterpolatorScale].Play();

        isShowed = true;
    }
    public void Hide(bool forced = false)
    {
        // A non-forced hide is ignored while the position interpolator plays, so it cannot cut a
        // running flight short.
        if(forced || interpolators[InterpolatorPosition] == null || interpolators[InterpolatorPosition].isPlaying == false)
        {
            if (childs != null)
            {
                foreach (var child in childs)
                {
                    child.enabled = false;
                    child.renderer.enabled = false;
                }
            }
            this.enabled = false;
            this.renderer.enabled = false;
            updatePosition = false;
            isShowed = false;
        }
    }

    void Update()
    {
        if(updatePosition == false || isShowed == false)
        {
            return;
        }
        Vector3 distance = startPoint.position - this.transform.parent.position;
        distance.z = selfTransform.localPosition.z;
        selfTransform.localPosition = distance;
    }

    public void MoveToTarget()
    {
        // Ignored while a flight is already running or while the coin is hidden, so repeated calls
        // do not restart the flight.
        if(interpolators[InterpolatorPosition] == null || interpolators[InterpolatorPosition].isPlaying || isShowed == false)
        {
            return;
        }
        updatePosition = false;
        Vector3 from = startPoint.position - this.transform.parent.position;
        Vector3 to = targetPoint.position - this.transform.parent.position;
        Vector3 z = selfTransform.localPosition;
        // Both ends share the current local z, so the coin moves only in x and y.
        from.z = to.z = z.z;


        interpolators[InterpolatorPosition].SetFrom(from);
        interpolators[InterpolatorPosition].SetTo(to);
        interpolators[InterpolatorPosition].SetState(InterpolationState.ShowUp);
        interpolators[InterpolatorPosition].Play();

        interpolators[InterpolatorScale].SetState(InterpolationState.ShowUp);
        interpolators[InterpolatorScale].Play();
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        if(interpolator == interpolators[InterpolatorPosition])
        {
            if(effect != null)
            {
                // The effect is placed 1 unit left of and 0.25 below the coin, at z -10.
                effect.transform.localPosition = new Vector3(selfTransform.localPosition.x - 1f, selfTransform.localPosition.y - .25f, -10f);
                effect.Play();
            }
            Hide(true);
            if (textSprite != null)
            {
                string text = textSprite.text;
                int coin = 0;
                // Text "25" gives coin 25, which plays the sound and is credited; text such as
                // "x25" credits nothing, but the badges below still refresh.
                if (int.TryParse(text, out coin))
                {
                    player.PlayFolder(sourceTake, soundSuperCoinTake, QueueType.NotEnqueueForce);
                    MarketPlace.Instance.SetCoin(coin);
                }
                MarketVisualModel.Instance.UpdateBadges();
            }
        }
    }
}
