/*
 * Both Unity callbacks are empty, so this component does nothing.
 */
using UnityEngine;

public class SmartCameraFollow : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
