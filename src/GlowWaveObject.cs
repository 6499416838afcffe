// Written from its callers: the component SaveMeButton requires beside itself; no script calls a member of it.
using UnityEngine;

public class GlowWaveObject : MonoBehaviour
{
}
