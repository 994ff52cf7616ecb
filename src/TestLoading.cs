/*
 * Defines a component whose Start method has no body.
 */
using UnityEngine;

public class TestLoading : MonoBehaviour
{
    void Start()
    {
    }
}
