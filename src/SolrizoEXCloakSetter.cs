/*
 * On Start, adds the cloak sprite animation to the model through AddObjectToParent at index 0,
 * initializes every OutfitItem under the model, and starts the cloak animation. RequireComponent
 * guarantees the ModelSheme that Start fetches.
 */
using UnityEngine;

[RequireComponent(typeof(ModelSheme))]
public class SolrizoExCloakSetter : MonoBehaviour
{
    private const string EX_AMIN_CLOAK = "anim_cloak_single";

    [SerializeField]
    private exSpriteAnimation m_exCloak;

    private ModelSheme solrizoModel;

    void Start () {
        solrizoModel = GetComponent<ModelSheme>();

        solrizoModel.AddObjectToParent(m_exCloak.transform, 0);

        OutfitItem[] items = solrizoModel.GetComponentsInChildren<OutfitItem>();
        for (int i = 0, iLen = items.Length; i < iLen; i++) 
        {
            items[i].Initialize(true);
        }

        m_exCloak.Play(EX_AMIN_CLOAK);
    }
}
