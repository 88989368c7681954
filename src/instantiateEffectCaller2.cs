using UnityEngine;

/// <summary>
/// Once fired, instantiates each of its effects at this object when its delay has passed.
/// </summary>
public class instantiateEffectCaller2 : MonoBehaviour
{
    public GameObject[] effects = new GameObject[0];
    public float[] delays = new float[0];
    public bool fired;
    private float timer;

    public void ResetTimers()
    {
        timer = 0;
    }

    void Update()
    {
        if (!fired)
            return;

        var before = timer;
        timer += Time.deltaTime;
        var pending = false;
        for (var i = 0; i < effects.Length; i++)
        {
            var delay = i < delays.Length ? delays[i] : 0;
            if (delay >= before && delay < timer)
                Instantiate(effects[i], transform.position, transform.rotation);
            pending |= delay >= timer;
        }
        fired = pending;
    }
}
