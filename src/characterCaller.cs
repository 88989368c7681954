using UnityEngine;

public class characterCaller : MonoBehaviour
{
    public instantiateEffectCaller2 EffectCaller;
    public string parameterCaller;
    public Animator thisAnimator;

    // Use this for initialization
    void Start()
    {
        //Getting the animator component so we can set triggers/control the animator
        thisAnimator = this.gameObject.GetComponent<Animator>();
        // Both components must be on this GameObject, or releasing Fire1 throws.
        EffectCaller = this.gameObject.GetComponent<instantiateEffectCaller2>();
    }

    // Update is called once per frame
    void Update()
    {
        //If the Fire1 button is released
        if (Input.GetButtonUp("Fire1"))
        {
            //Then set the trigger we want.
            thisAnimator.SetTrigger(parameterCaller);
            // Timers are reset on every release before fired is raised.
            EffectCaller.ResetTimers();
            EffectCaller.fired = true;
        }
    }
}
