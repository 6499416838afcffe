/*
 * Static callbacks that report a share result as a "share" event through Keen.Send. A cancel sets
 * is_canceled, and a completed share records its type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShareListener {
    public static void ShareCanceled() {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        properties.Add("is_canceled", true);

        Keen.Send("share", properties);
    }

    public static void ShareComplete(string type) {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        properties.Add("type", type);

        Keen.Send("share", properties);
    }
}
