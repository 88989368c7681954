/*
 * Serializable wrapper for the list of all tutorial records.
 */
using System.Collections.Generic;


namespace Nordedor.Framework.TutorialManager
{
    [System.Serializable]
    public struct TutorialManagerData
    {
        public List<TutorialData> Tutorials;
    }
}
