/*
 * Persists the music, sound and capped-mode flags and applies them. Awake loads them or creates
 * defaults with the cap on. Start pushes the mute flags to SoundManager and applies frame rate and
 * resolution. The public setters change a flag and apply it at once.
 */
using System;
using antilunchbox;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.ServiceLocator;
using UnityEngine;
using Zenject;

namespace _Scripts.Players
{
    [Serializable]
    public class PlayerSettings
    {
        public bool MusicOff;
        public bool SoundOff;
        public bool CappedMode;
    }
	
    public class PlayerSettingsManager : PersistentMonoBehaviour<PlayerSettings>
    {
        public PlayerSettings Settings;
        
        [Inject] private PlayerDetails playerDetails; 

        private void Awake()
        {
            if(Load() == false)
            {
                Settings = new PlayerSettings();
                // Applies capped mode right away; Start applies it again.
                SetFpsCap(true);
            }
        }

        private void Start()
        {
            // Runs after Awake, so Settings is already loaded or created.
            SoundManager.MuteMusic(Settings.MusicOff);
            SoundManager.MuteSFX(Settings.SoundOff);
            AdjustOptimisedMode();
        }

        public void MuteMusic(bool mute)
        {
            Settings.MusicOff = mute;
            SoundManager.MuteMusic(Settings.MusicOff);
        }
        
        public void MuteSound(bool mute)
        {
            Settings.SoundOff = mute;
            SoundManager.MuteSFX(Settings.SoundOff);
        }

        public void ChangeUsername(string newUsername)
        {
            // Username changes go to PlayerDetails, not to these settings.
            playerDetails.ChangeUsername(newUsername);
        }

        protected override void OnLoaded(PlayerSettings loadeData)
        {
            Settings = loadeData;
        }

        protected override PlayerSettings OnSave()
        {
            return Settings;
        }

        public void SetFpsCap(bool capped)
        {
            Settings.CappedMode = capped;
            AdjustOptimisedMode();
        }

        private void AdjustOptimisedMode()
        {
            // Capped mode targets 30 fps at 1280x720 fullscreen; otherwise -1 leaves Unity's
            // platform default frame rate, at 1920x1080 fullscreen.
            Application.targetFrameRate = Settings.CappedMode ? 30 : -1;

            if (Settings.CappedMode)
            {
                Screen.SetResolution(1280, 720, true);
            }
            else
            {
                Screen.SetResolution(1920, 1080, true);
            }
        }
    }
}
