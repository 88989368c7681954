using UnityEngine;

/// <summary>
/// Runs in edit mode too, so gradient edits show at once in the inspector.
/// </summary>
[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour
{
    [System.Serializable] //As a serializable class this can be modified in the editor
    public class colorChange
    {
        public string Name;
        public ParticleSystem[] colored_ParticleSystem;
        public Gradient customer_Gradient;
        //Create a public Particle System and Gradient for the color.
    }

    public colorChange[] colorChangeList;

    private void Update()
    {
        // Every entry and its particle system array must be non-null, or the loop throws.
        for (int i = 0; i < colorChangeList.Length; i++)
        {
            for (int x = 0; x < colorChangeList[i].colored_ParticleSystem.Length; x++)
            {
                //Update the important statistics.
                ParticleSystem.ColorOverLifetimeModule tc = colorChangeList[i].colored_ParticleSystem[x].colorOverLifetime;
                // The module is a handle, so assigning through this copy changes the particle
                // system itself.
                tc.color = colorChangeList[i].customer_Gradient;
            }
        }
    }
}
