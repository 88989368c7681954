/*
 * Switches three particle systems between states chosen by an integer id: 0 stops all of them, 1
 * plays ClosedFX, 2 swaps ClosedFX for OpenFX, and 3 adds RewardFX; any other id does nothing.
 */
using UnityEngine;

public class ChestParticleFX : MonoBehaviour
{
    public ParticleSystem ClosedFX;
    public ParticleSystem OpenFX;
    public ParticleSystem RewardFX;

    public void PlayParticles(int id)
    {
        switch (id)
        {
            case 0:
                {
                    // StopEmittingAndClear removes live particles at once, while RewardFX only
                    // stops emitting so its existing particles finish.
                    ClosedFX.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    OpenFX.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    RewardFX.Stop(true);
                    break;
                }
            case 1:
                {
                    ClosedFX.Play(true);
                    OpenFX.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    break;
                }
            case 2:
                {
                    ClosedFX.Stop(true);
                    OpenFX.Play(true);
                    break;
                }
            case 3:
                {
                    RewardFX.Play(true);
                    break;
                }
        }
    }
}
