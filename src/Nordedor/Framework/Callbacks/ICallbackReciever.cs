/*
 * Contract with a single parameterless, void Callback method for receivers to implement.
 */
using UnityEngine;

namespace NordeDor.Framework.Callbacks
{
    public interface ICallbackReciever
    {
        void Callback();
    }
}
