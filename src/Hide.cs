/*
 * Runs the Hide extension from RaldeNix.Extensions on this component during Unity's Awake.
 */
using RaldeNix.Extensions;
using UnityEngine;

public class Hide : MonoBehaviour
{
    void Awake()
    {
        this.Hide();
    }
}
