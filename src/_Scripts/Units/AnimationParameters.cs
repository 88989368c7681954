namespace _Scripts.Units
{
    /// <summary>
    /// Names of the unit animator's other parameters.
    /// </summary>
    public static class AnimationParameters
    {
        public class Parameter
        {
            public readonly string Trigger;

            public Parameter(string trigger)
            {
                Trigger = trigger;
            }
        }

        public static readonly Parameter Speed = new Parameter("Speed");
    }
}
