/*
 * Carries old and new values as System.Object, since only System is imported, so value types
 * arrive boxed.
 */
using System;

namespace Nordedor.Framework.ScriptableAssets.SerializedModels
{
    public class PersistentStateChangedEventArgs:EventArgs
    {
        public Object ChangedFrom;
        public Object ChangedTo;
    } 
}
