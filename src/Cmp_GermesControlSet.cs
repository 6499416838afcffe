/*
 * Owns the single active control instance and picks its prefab. In mission mode with the HERMES
 * pack, a per-level prefab is created whenever the level changes; otherwise the survival prefab is
 * used if no control exists yet. Creating a control destroys the previous one, parents the new
 * one, gives it a coin emitter and initializes it. Awake clears the control's static listener
 * list.
 */
using UnityEngine;

/// <summary>
/// Compponet for managing germes behaviour
/// </summary>
public class Cmp_GermesControlSet : ComponentBase
    {

        [SerializeField]
        private Cmp_GermesControl germesSurvival;

        [SerializeField]
        private Cmp_GermesControl[] germesLevel;

        /// <summary>
        /// The only live control; InstantiateControl destroys it before replacing it.
        /// </summary>
        private Cmp_GermesControl currentGermesControl;

        private void Awake()
        {
            Cmp_GermesControl.ClearListenerList();
        }

        [SerializeField]
        private Material changedMaterial;

        [SerializeField]
        private Texture2D originalTexture;

        [SerializeField]
        private Texture2D newTexture;

        /// <summary>
        /// Starts at -1, so the first HERMES level always creates a control.
        /// </summary>
        private int currentLevel = -1;

        /// <summary>
        /// Gets the germes control.
        /// </summary>
        /// <returns>The germes control.</returns>
        public Cmp_GermesControl GetGermesControl()
        {
            if (LevelController.IsMission)
            {
                int levelPack, level;
                levelPack = level = -1;
                // With no mission pack found, both stay -1 and no control is made here. In that
                // case, the survival control is used below when none exists yet.
                LevelController.GetLevelPackLevel(out levelPack, out level);

                if (levelPack > 0)
                {
                    Constants.LevelPack enumElement = (Constants.LevelPack)levelPack;
                    if (enumElement == Constants.LevelPack.HERMES)
                    {
                        if (level != currentLevel)
                        {
                            // Levels beyond the prefab array use the last prefab: with 3 prefabs,
                            // level 5 uses index 2.
                            int indexLevel = Mathf.Min(germesLevel.Length - 1, level);
                            InstantiateControl(germesLevel[indexLevel]);
                            currentLevel = level;
                        }
                    }
                }
            }
            // Outside HERMES missions, the survival prefab is created only when no control exists,
            // so an existing level control is kept.
            if (!currentGermesControl)
            {
                InstantiateControl(germesSurvival);
            }

            // Reassigned on every call, so the control always uses the set's material and
            // textures.
            currentGermesControl.changedMaterial = changedMaterial;
            currentGermesControl.originalTexture = originalTexture;
            currentGermesControl.newTexture = newTexture;

            return currentGermesControl;
        }

        /// <summary>
        /// Initialize the specified firstInit.
        /// </summary>
        /// <param name="firstInit">If set to <c>true</c> first init.</param>
        public override void Initialize(bool firstInit)
        {

        }

        /// <summary>
        /// Instantiates the control.
        /// </summary>
        /// <param name="germesControl">Germes control.</param>
        private void InstantiateControl(Cmp_GermesControl germesControl)
        {
            if (currentGermesControl)
            {
                Destroy(currentGermesControl.gameObject);
            }

            currentGermesControl = (Cmp_GermesControl)Instantiate(germesControl);
            Transform transform = currentGermesControl.transform;
            transform.parent = this.transform;
            transform.localPosition = new Vector3();

            // A prefab without an emitter gets a new one with the set's emit distance, and the
            // set's own emitter is disabled.
            if (transform.GetComponent<Cmp_CoinEmitter>() == null)
            {
                Cmp_CoinEmitter newCoinEmitter = transform.gameObject.AddComponent<Cmp_CoinEmitter>();
                Cmp_CoinEmitter oldCoinEmitter = this.GetComponent<Cmp_CoinEmitter>();
                newCoinEmitter.SetEmitDistance(oldCoinEmitter.GetEmitDistance());
                oldCoinEmitter.enabled = false;
            }

            // Initialized with the set's PlayObject and firstInit true, then again with false,
            // which turns its collider off and resets its timer.
            currentGermesControl.Initialize(this.GetComponent<PlayObject>(), true);
            currentGermesControl.Initialize(false);
            // The new control's active state follows the set's own GameObject.
            currentGermesControl.gameObject.SetActiveRecursively(this.gameObject.active);
        }

        void Update()
        {
        }
    }
