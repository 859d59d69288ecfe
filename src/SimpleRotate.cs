/*
 * Copies the target's world rotation onto this object every frame.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {
    public Transform target;

    void Update () {
      transform.rotation = target.rotation;
    }
}
