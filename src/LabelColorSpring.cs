/*
 * Colours a label to match the toggle on its parent object. Awake finds both components, Start
 * waits half a second before colouring the label for the first time, and SetColor repeats that
 * step. The label takes the UIButton default colour when the toggle is on and its disabled colour
 * when it is off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 排行榜按钮文字颜色
/// </summary>
public class LabelColorSpring : MonoBehaviour
{
    public UIToggle BtnAttach;
    public UILabel ThisLabel;

    void Awake()
    {
        BtnAttach = transform.parent.GetComponent<UIToggle>();
        ThisLabel = this.GetComponent<UILabel>();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        if (BtnAttach.value)
        {
            ThisLabel.color = BtnAttach.GetComponent<UIButton>().defaultColor;
        }
        else
        {
            ThisLabel.color = BtnAttach.GetComponent<UIButton>().disabledColor;
        }
    }

    /// <summary>
    /// 设置文字颜色
    /// </summary>
    public void SetColor()
    {
        if (BtnAttach.value)
        {
            ThisLabel.color = BtnAttach.GetComponent<UIButton>().defaultColor;
        }
        else
        {
            ThisLabel.color = BtnAttach.GetComponent<UIButton>().disabledColor;
        }
    }
}
