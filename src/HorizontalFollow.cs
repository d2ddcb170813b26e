/*
 * Each frame copies the target's x position onto this object, keeping its own y and z; with no
 * target it stays put.
 */
using UnityEngine;

public class HorizontalFollow : MonoBehaviour
{
    public Transform target;

    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
    }

    private void Update()
    {
        if (target != null)
            _transform.position = new Vector3(target.position.x, _transform.position.y, _transform.position.z);
    }
}
