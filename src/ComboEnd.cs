/*
 * Shows a coin-reward line at the camera's x and y, then grows it and fades it out over 1.5
 * seconds before disabling the font component. PlayCombo resets position, scale, text, timer and
 * alpha, and Update drives the whole animation from the elapsed time alone.
 */
using UnityEngine;

public class ComboEnd : MonoBehaviour
{
    private const float MAX_TIME = 1.5f;

    private Transform	selfTransform;
    private Vector3		camPos;
    
    private exSpriteFont exText;
    private Vector2 defaultScale;
    
    private float time;
    private Color color = new Color(1f, 1f, 0f, 1f);

	void Awake()
    {
        selfTransform = transform;

        // The camera position is read only once, so every later PlayCombo places the text where
        // the camera was at Awake.
        camPos = UIComponentCamera.GetInstance().transform.position;
        
        exText = GetComponent<exSpriteFont>();
        defaultScale = exText.scale;
    }

    /// <summary>
    /// Вывести текст о количестве набранных очков.
    /// </summary>
    /// <param name="coins">Количество набранных очков.</param>
    public void PlayCombo(int coins)
    {
        Vector3 pos = camPos;
        pos.z = 0;

        exText.enabled = true;

        selfTransform.position = pos;
        
        exText.scale = defaultScale;
        exText.text = string.Format("奖励 {0} 金币!", coins);
      
        time = 0;
        color.a = 1;
        exText.botColor = color;
        exText.topColor = color;
    }
    
    void Update()
    {
        time += Time.deltaTime;
        if (time < MAX_TIME)
        {
            // Up to 0.75 s the scale grows linearly to 1.5x. After that, t runs from 0 to 1, alpha
            // falls from 0.8 and the scale adds 5t. At 1.125 s: t = 0.5, alpha 0.3, scale factor 1
            // + 0.75 + 2.5 = 4.25.
            if (time > .75f)
            {
                float t = 2 * time / MAX_TIME - 1;
                color.a = .8f - t;
                exText.botColor = color;
                exText.topColor = color;
                exText.scale = defaultScale * (1 + time / MAX_TIME + t * 5);
            }
            else
            {
                exText.scale = defaultScale * (1 + time / MAX_TIME); 
            }
        }
        else
        {
            exText.enabled = false;
        }
    }
}
