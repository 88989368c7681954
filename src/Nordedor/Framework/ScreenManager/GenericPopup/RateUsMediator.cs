using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.GenericPopup
{
    /// <summary>
    /// Records in PlayerPrefs that the player pressed "rate us".
    /// </summary>
    public class RateUsMediator : Singleton<RateUsMediator>
    {
        private const string RatedKey = "RateUsMediator.Rated";

        public void RateClicked()
        {
            PlayerPrefs.SetInt(RatedKey, 1);
            PlayerPrefs.Save();
        }
    }
}
