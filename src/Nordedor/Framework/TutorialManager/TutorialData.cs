/*
 * Serializable tutorial record with id, name, step list, and started and completed flags.
 */
using System.Collections.Generic;

namespace Nordedor.Framework.TutorialManager
{
    [System.Serializable]
    public struct TutorialData
    {
        public int Id;
        public string Name;
        /// <summary>
        /// Steps is a reference-type list, so copies of this struct share the same steps.
        /// </summary>
        public List<TutorialStepData> Steps;
        public bool Started;
        public bool Completed;
    }
}
