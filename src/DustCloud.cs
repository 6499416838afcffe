/*
 * Fades this sprite's alpha linearly from 1 to 0 over one second, then destroys its game object;
 * at 0.25 s, alpha is 0.75.
 */
using UnityEngine;

public class DustCloud : MonoBehaviour
{
    private const float HIDE_TIME = 1f;
    
    private float time;

    private exSprite sprite;

    private Color color = new Color(1f, 1f, 1f, 1f);
    
    private void Awake()
    {
        sprite = GetComponent<exSprite>();
    }

	void Update()
    {
        time += Time.deltaTime;
        if (time > HIDE_TIME)
        {
            Destroy(gameObject);
            return;
        }
        
        color.a = 1 - time / HIDE_TIME;
        sprite.color = color;
    }
}
