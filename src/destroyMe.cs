/*
 * Destroys its own game object once accumulated frame time reaches deathtimer seconds.
 */
using UnityEngine;

public class destroyMe : MonoBehaviour
{

    public float deathtimer = 10f;
    private float timer = 0f;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;
        if(timer >= deathtimer)
        {
            Destroy(this.gameObject);
        }
    }
}
