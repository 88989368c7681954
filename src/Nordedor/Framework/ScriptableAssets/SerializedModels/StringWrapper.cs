/*
 * String holder that announces every assignment through OnStateChanged, letting a
 * PersistentStateScriptableObject save it; the event is raised even when the new string equals the
 * old.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
    [Serializable]
    public class StringWrapper:IPersistentState, ICloneable
    {
        [SerializeField] private string _string;

        public string String
        {
            get { return _string; }
            set
            {
                var from = _string;
                _string = value;
                ChangeStateRaise(from, value);
            }
        }

        public object Clone()
        {
            // string.Copy throws on null, so _string must be set before cloning; the copy starts
            // with its own empty event, without the original's subscribers.
            return new StringWrapper(){_string = string.Copy(_string)};
        }

        public event EventHandler<PersistentStateChangedEventArgs> OnStateChanged = delegate { };

        public void ChangeStateRaise(object from, object to)
        {
            OnStateChanged(this,new PersistentStateChangedEventArgs(){ChangedFrom = from,ChangedTo = to });
        }
    } 
}
