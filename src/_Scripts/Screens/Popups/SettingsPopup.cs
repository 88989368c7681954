/*
 * Binds the sound, music and FPS toggles and the username field to the settings manager. The
 * toggles mean "feature on", so values are inverted both ways: a stored SoundOff of true shows an
 * unticked toggle, and ticking it calls MuteSound(false).
 */
using _Scripts.Events.Signals;
using _Scripts.Players;
using _Scripts.Strings;
using _Scripts.Utils;
using Nordedor.Framework.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Core = Nordedor.Framework.Core.Core;
using TMPro;

namespace _Scripts.Screens.Popups
{
    [View("SettingsPopup", true, false)]
    public class SettingsPopup : BasePopupScreen
    {
        public Toggle SoundTogle;
        public Toggle MusicToggle;
        public Toggle FpsCapToggle;
        public TMP_InputField UsernameInput;

        [Inject] private PlayerSettingsManager settingsManager;
        [Inject] private PlayerDetails player;

        // Use this for initialization
        void Start()
        {
            // Listeners are added before the initial values are assigned. Assigning isOn or text
            // fires onValueChanged when the value differs, which writes the stored values back
            // through these handlers.
            SoundTogle.onValueChanged.AddListener(OnSoundChanged);
            MusicToggle.onValueChanged.AddListener(OnMusicChanged);
            UsernameInput.onValueChanged.AddListener(OnUsernameChanged);
            FpsCapToggle.onValueChanged.AddListener(CapFps);
            SoundTogle.isOn = !settingsManager.Settings.SoundOff;
            MusicToggle.isOn = !settingsManager.Settings.MusicOff;
            // A ticked FPS toggle means uncapped, so CappedMode is inverted.
            FpsCapToggle.isOn = !settingsManager.Settings.CappedMode;
            UsernameInput.text = player.Username;
        }

        private void CapFps(bool value)
        {
            // Ticked means uncapped, so the cap is set to the opposite of the toggle.
            settingsManager.SetFpsCap(!value);
        }

        private void OnSoundChanged(bool value)
        {
            settingsManager.MuteSound(!value);
        }

        private void OnMusicChanged(bool value)
        {
            settingsManager.MuteMusic(!value);
        }

        private void OnUsernameChanged(string value)
        {
            settingsManager.ChangeUsername(value);
        }
    }
}
