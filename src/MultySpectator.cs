/*
 * Spectator that, on each refresh, swaps its sprite to one of the listed atlas names, chosen by
 * scaling the shared random double.
 */
using UnityEngine;

public class MultySpectator : Spectator {
    [SerializeField]
    public string[] textureNames;

    public override void Refresh() {
        var sprite = GetComponent<exSprite>();
        var a = sprite.atlas;
        int len = textureNames.Length - 1;
        var r = (float)random.NextDouble();
        int i = (int)(r * len);
        sprite.SetSprite(a, a.GetIndexByName(textureNames[i]));
    }

    public override void Disable()
    {
    }
}
