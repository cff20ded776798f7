/*
 * Each frame turns this object to face directly away from target, comparing their local positions.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour {

public Transform target;


    void Update () {
        Vector3 relativePos = transform.localPosition - target.localPosition;
        Quaternion rotation = Quaternion.LookRotation(relativePos);
        transform.localRotation = rotation;
    }
}
