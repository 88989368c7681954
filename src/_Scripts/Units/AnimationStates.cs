/*
 * Gives each animator state parameter one shared read-only State instance, whose Name is the
 * string passed to the animator.
 */
namespace _Scripts.Units
{
    /// <summary>
    /// Names of the unit animator's state parameters.
    /// </summary>
    public static class AnimationStates
    {
        public class State
        {
            /// <summary>
            /// Set only in the constructor; readonly keeps each shared instance's name fixed.
            /// </summary>
            public readonly string Name;

            public State(string name)
            {
                Name = name;
            }
        }

        /// <summary>
        /// Each name string here is the same as its field name.
        /// </summary>
        public static readonly State Flip = new State("Flip");
        public static readonly State RandomOffset = new State("RandomOffset");
        public static readonly State Orientation = new State("Orientation");
        public static readonly State Attack = new State("Attack");
        public static readonly State Defend = new State("Defend");
        public static readonly State Move = new State("Move");
    }
}
