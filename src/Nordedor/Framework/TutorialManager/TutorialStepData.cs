/*
 * Serializable step state: step index and a completion flag.
 */
namespace Nordedor.Framework.TutorialManager
{
    [System.Serializable]
    public struct TutorialStepData
    {
        public int Index;
        public bool Completed;
    }
}
