/*
 * Switches background sound connections as screens change. Start subscribes to the screen manager
 * and captures a default connection: the current one or, if that has no sounds, the one for the
 * active scene. On each change, the first configured entry whose Screen type matches the new
 * screen plays its named connection; otherwise the default plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Pipelines;
using Nordedor.Framework.ScreenManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.EditorAtributes;

namespace _Scripts.Sound
{
    [Serializable] public class SoundConectionScreen
    {
        public string Connection;
        [ClassExtends(typeof(ScreenView))] public ClassTypeReference Screen;
    }

    public class SoundFader : MonoBehaviour
    {
        /// <summary>
        /// Searched in order on each screen change, so the earliest matching entry wins.
        /// </summary>
        [BetterList] public List<SoundConectionScreen> ScrrenFades;

        [Inject] private IScreenManager screenManager;
        private SoundConnection deafulConnection;
        
        void Start ()
		{
            screenManager.OnScreenChange += OnScreenChange;
            deafulConnection = SoundManager.GetCurrentSoundConnection();
            if (deafulConnection.soundsToPlay == null)
            {
                deafulConnection = SoundManager.GetSoundConnectionForThisLevel(SceneManager.GetActiveScene().name);
            }
		}

        private void OnScreenChange(object sender, ScreenChangeArgs e)
        {
            // IsInstanceOfType also matches subclasses, so an entry for a base screen type covers
            // its derived screens.
            if (ScrrenFades.Any(x => x.Screen.Type.IsInstanceOfType(e.To)))
            {
                SoundManager.PlayConnection(ScrrenFades.First(x => x.Screen.Type.IsInstanceOfType(e.To)).Connection);
            }
            else
            {
                SoundManager.PlayConnection(deafulConnection);
            }
        }
    }
}
