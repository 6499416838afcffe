// Written from its callers: marks one of the two rope holders of a Ropers obstacle; callers only look it up.
using UnityEngine;

public class Roper : MonoBehaviour
{
}
