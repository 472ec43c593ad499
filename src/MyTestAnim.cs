/*
 * Plays the ParticleSystem on Particle at start and logs an error-level message.
 */
using UnityEngine;

public class MyTestAnim : MonoBehaviour
{
    public GameObject Particle;

    public void Start()
    {
        Particle.GetComponent<ParticleSystem>().Play();
        Debug.LogError("play");
    }
}
