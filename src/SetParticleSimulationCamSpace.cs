/*
 * Moves the listed particle systems into the camera parent's space at Start, so their particles
 * travel with the camera rig.
 */
using UnityEngine;

public class SetParticleSimulationCamSpace : MonoBehaviour
{
    public ParticleSystem[] listParticle;

    void Start()
    {
        for (int i = 0; i < listParticle.Length; i++)
        {
            // MainModule is a struct, but its setters write straight to the particle system, so no
            // reassignment is needed.
            var main = listParticle[i].main;

            main.simulationSpace = ParticleSystemSimulationSpace.Custom;
            main.customSimulationSpace = Camera.main.transform.parent;
        }
    }
}
