/*
 * Data a player takes on when turning into this object.
 */
using UnityEngine;

public class Object : MonoBehaviour
{
    public string id;
    public GameObject vfx;
    public float latitude;
    public Vector3 colliderDimensions;
}
