/*
 * Swaps the material used by the assigned particle system renderer.
 */
using UnityEngine;

public class ExplosionShip : MonoBehaviour
{
    public ParticleSystemRenderer particle;

    public void ChangeMaterial(Material mat)
    {
        particle.material = mat;
    }
}
