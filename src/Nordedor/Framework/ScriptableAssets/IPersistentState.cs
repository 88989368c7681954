/*
 * Cloneable state that raises OnStateChanged, passing the old and new values through
 * ChangeStateRaise.
 */
using System;
using Nordedor.Framework.ScriptableAssets.SerializedModels;

namespace Nordedor.Framework.ScriptableAssets
{
    public interface IPersistentState : ICloneable
    {
        event EventHandler<PersistentStateChangedEventArgs> OnStateChanged;
        /// <summary>
        /// from and to are plain objects, so handlers must cast them to the expected type.
        /// </summary>
        void ChangeStateRaise(object from, object to);
    }
}
