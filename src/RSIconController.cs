/*
 * Holds an icon with star sprites and a completion marker; Awake finds the icon sprite on this
 * object and the star sprites among its children.
 */
using UnityEngine;

using UnityEngine;

public class RSIconController : IconController {
    [SerializeField]
    protected exSprite compleateSprite;
    
    void Awake()
    {
        try
        {
            m_icon = transform.GetComponent<exSprite>();

            // All children but one are taken as stars and looked up by the names Star1..StarN;
            // with 4 children it looks for Star1 to Star3. A missing star child throws and is
            // logged by the catch below.
            int count = transform.GetChildCount() - 1;
            m_stars = new exSprite[count];
            for (int i = 0; i < count; ++i)
            {
                string name = "Star" + (i + 1);
                m_stars[i] = transform.Find(name).GetComponent<exSprite>();
            }
        }
        catch(System.Exception ex)
        {
            Debug.LogError("Icon controller didn't initialize. Exception text " + ex.ToString());
        }
    }

    /// <summary>
    /// Completion is shown by enabling or disabling compleateSprite.
    /// </summary>
    public bool Compleated
    {
        set
        {
            compleateSprite.enabled = value;
        }
        get
        {
            return compleateSprite.enabled;
        }
    }
}
