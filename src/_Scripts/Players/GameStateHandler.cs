/*
 * Persists a GameState across sessions and manages a daily allowance of free refills. On Awake it
 * either creates a fresh state with four refills or, after a successful Load fills GameState
 * through OnLoaded, counts a new session and restores the refills once a day has passed. The
 * session end time is stamped on quit and on pause before the base class handles those events.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;

namespace _Scripts.Players
{
    public class GameStateHandler:PersistentMonoBehaviour<GameState>
    {
        public GameState GameState;
        void Awake()
        {
            if (!Load())
            {
                GameState = new GameState()
                {
                    FreeRefils = 4,
                    LastRefill = new SerializableDateTime(TimeService.Now)
                };
            }
            else
            {
                // Only loaded states are incremented, so a newly created state starts at session
                // 0.
                GameState.SessionNumber++;

                // The reset only happens when the saved LastRefill is a day or more before the current local
                // time.
                if ((GameState.LastRefill - DateTime.Now).TotalDays<=-1)
                {
                    // Both the count and the timestamp are reset together, so the next restore is
                    // again at least a day away.
                    GameState.FreeRefils = 4;
                    GameState.LastRefill = new SerializableDateTime(TimeService.Now);
                }
            }
            

        }

        protected override void OnLoaded(GameState loadeData)
        {
            GameState = loadeData;
        }

        protected override GameState OnSave()
        {
            return GameState;
        }

        protected override void OnApplicationQuit()
        {
            GameState.LastSessionEnded = new SerializableDateTime(TimeService.Now);
            base.OnApplicationQuit();
        }

        protected override void OnApplicationPause(bool pauseStatus)
        {
            GameState.LastSessionEnded = new SerializableDateTime(TimeService.Now);
            base.OnApplicationPause(pauseStatus);
        }
    }

    [Serializable]
    public class GameState
    {
        public int SessionNumber;
        public SerializableDateTime LastSessionEnded;
        public SerializableDateTime LastRefill;

        public int FreeRefils;
    }
}
