/*
 * Notification toggle in the cloud menu: a click flips
 * PushNotifications.Instance.EnableNotifications, and Refresh shows the state through the label
 * and tint.
 */
using UnityEngine;


public class iCloudPushButton : iCloudButton {
    public override void Show()
    {
        base.Show();
        this.Refresh();
    }

    public override void Click()
    {
        PushNotifications.Instance.EnableNotifications = !PushNotifications.Instance.EnableNotifications;
        this.Refresh();
        // Out restores the unpressed look after the toggle.
        base.Out();
    }

    public void Refresh()
    {
        this.text.text = "提醒: " + (PushNotifications.Instance.EnableNotifications ? "开" : "关");
        this.text.ForceUpdateMesh(this.text.GetComponent<MeshFilter>().sharedMesh);
        exSprite buttonСenter = this.left;
        Color color = PushNotifications.Instance.EnableNotifications ? new Color(1f, 1f, 1f, 1f) : new Color(0.5f, 1f, 0.5f, 0.8f);
        this.center.color = color;
        color = color;
        this.right.color = color;
        buttonСenter.color = color;
        this.left.ForceUpdateMesh(this.left.GetComponent<MeshFilter>().sharedMesh);
        this.right.ForceUpdateMesh(this.right.GetComponent<MeshFilter>().sharedMesh);
        this.center.ForceUpdateMesh(this.center.GetComponent<MeshFilter>().sharedMesh);
        // Refresh also pins the button to world y -1.4, keeping x and z, which replaces the local
        // y set by iCloudMenu in Awake once Show runs.
        var pos = base.transform.position;
        base.transform.position = new UnityEngine.Vector3(pos.x, -1.4f, pos.z);
    }
}
