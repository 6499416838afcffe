/*
 * Handlers for choosing a sign, with all state held on the shared EditsAndSubmitofUserAccount
 * instance, which must exist before any handler runs. Each of the twelve handlers writes one sign
 * name into that instance's UserConstellationInput label and then calls Close. Close destroys the
 * list that InitConstellationChoose created and re-enables the collider that opens it.
 */
using UnityEngine;

public class ConstellationList : MonoBehaviour {

    /// <summary>
    /// 关闭面板，销毁面板
    /// </summary>
    public void Close()
    {
        if (EditsAndSubmitofUserAccount.instance.ConstellationListObject != null)
        {
            Destroy(EditsAndSubmitofUserAccount.instance.ConstellationListObject);
            EditsAndSubmitofUserAccount.instance.ConsteCollider.enabled = true;
        }
    }

    /// <summary>
    /// 12个按钮事件
    /// </summary>
    public void Conste1()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "白羊座";
        Close();
    }
    public void Conste2()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "金牛座";
        Close();
    }
    public void Conste3()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "双子座";
        Close();
    }
    public void Conste4()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "巨蟹座";
        Close();
    }
    public void Conste5()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "狮子座";
        Close();
    }
    public void Conste6()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "处女座";
        Close();
    }
    public void Conste7()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "天秤座";
        Close();
    }
    public void Conste8()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "天蝎座";
        Close();
    }
    public void Conste9()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "射手座";
        Close();
    }
    public void Conste10()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "摩羯座";
        Close();
    }
    public void Conste11()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "水瓶座";
        Close();
    }
    public void Conste12()
    {
        EditsAndSubmitofUserAccount.instance.UserConstellationInput.text = "双鱼座";
        Close();
    }
}
