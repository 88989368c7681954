/*
 * Keeps the player's account state (level, experience, username, owned heroes, the selected hero
 * and the campaign index) and persists it as PlayerData. Start either loads saved data or builds
 * defaults on a first run. OnLoaded and OnSave map between the live objects and the serialized
 * form, rebuilding heroes, armies and spells from asset names through the scriptable object
 * loader. Hero experience can raise the selected hero's level and fire a level-up event. State is
 * saved when the app pauses or quits.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Game.Levels;
using _Scripts.Game.Units;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Utils;
using _Scripts.Units;
using antilunchbox;
using Nordedor.Framework.Core.ComponentService;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.ServiceLocator;
using Nordedor.Framework.UnityComponents.Components.ScriptableObjects;
using UnityEngine;
using Zenject;
using Nordedor.Framework.MetaCards;

namespace _Scripts.Game
{
    public class PlayerAccount : PersistentMonoBehaviour<PlayerData>, IPlayerAccount
    {
        public Hero[] DefaultHeroes;
        public string DefaultUsername;
        public int Campaing;
        public LevelConfiguartion HeroLevelConfig;
        public LevelDefinitions[] CampaingConfig;
        public UnitCosts UnitCostsDef;

        public PlayerHeroLevelUpEvent HeroLevelupEvent;
        
        [Inject] private ICampaingProgress progress;
        /// <summary>
        /// Indexes CampaingConfig by Campaing, so Campaing must stay within the array's bounds
        /// wherever this is read.
        /// </summary>
        public LevelDefinitions CampaingDef => CampaingConfig[Campaing];
        
        public int Level { get; set; }
        public int Experience { get; private set; }
        public string Username { get; set; }

        public ICampaingProgress Progress => progress;
        public Hero SelectedHero => PlayerHero.Hero;
        public List<IPlayerHero> PlayerHeroes { get; private set; } = new List<IPlayerHero>();
        public UnitCosts UnitCosts => UnitCostsDef;
        public IPlayerHero PlayerHero { get; set; }

        /// <summary>
        /// A first run creates level 1 heroes from cloned defaults and selects the first as PlayerHero.
        /// </summary>
        private void Start()
        {
            if (Load() == false)
            {
                Level = 1;
                Username = DefaultUsername;
                PlayerHeroes.AddRange(DefaultHeroes.Select(x =>  new PlayerHero() {Hero = x.Clone(), Level = 1}));
                PlayerHero = PlayerHeroes.First();
            }
            else
            {
                // Only the loaded path pushes the campaign definition to progress; the first-run
                // path leaves progress untouched.
                progress.SetCampaing(CampaingDef);
            }
        }

        public void AddAccountExperience(int exp)
        {
            Experience += exp;
        }

        public void AddHeroExperience(int experiance)
        {
            PlayerHero.Experience += experiance;
            // Compares cumulative experience with the threshold for the current level and never
            // subtracts it, so one call raises at most one level. At level 2 with a threshold of
            // 100, experience 90 plus 30 gives 120: the hero reaches level 3, gains one stat point
            // and fires an event from 2 to 3. The next call checks 120 against the level 3
            // threshold.
            if (PlayerHero.Experience >=
                HeroLevelConfig.GetNextLevelExperience(PlayerHero.Level))
            {
                int fromLevel = PlayerHero.Level;
                PlayerHero.Level++;
                PlayerHero.StatsToDistribute += 1;
                HeroLevelupEvent.Invoke(new HeroLevelUpArgs() { Hero = PlayerHero, FromLevel = fromLevel, ToLevel = PlayerHero.Level});
            }
        }

        public void ChnageHero(IPlayerHero hero)
        {
            PlayerHero = hero;
        }

        public void SetCampaing(int campaing)
        {
            // The index is set first because CampaingDef reads it when the definition is pushed.
            Campaing = campaing;
            progress.SetCampaing(CampaingDef);
        }

        protected override void OnLoaded(PlayerData loadeData)
        {
            Level = loadeData.Level;
            Experience = loadeData.Experience;
            Username = loadeData.Username;
            // Replaces the hero list rather than merging, then picks the selected hero by its
            // saved name; First throws if no loaded hero has that name.
            PlayerHeroes = loadeData.Heroes.Select(ConvertDataToHero).ToList();
            PlayerHero = PlayerHeroes.First(x => x.Hero.name == loadeData.HeroName);
            Campaing = loadeData.Campaing;
        }

        protected override PlayerData OnSave()
        {
            // HeroName comes from the selected hero, so PlayerHero must be set before saving.
            return new PlayerData()
            {
                Level = Level,
                Experience = Experience,
                Username = Username,
                HeroName = SelectedHero.name,
                Campaing = Campaing,
                Heroes = PlayerHeroes.Select(ConvertHeroToData).ToList()
            };
        }

        private HeroData ConvertHeroToData(IPlayerHero hero)
        {
            // The cast requires every stored hero to be a PlayerHero, because the army is read
            // from its concrete Units. Armies and spells are stored by asset name.
            var playerHero = (PlayerHero) hero;
            return new HeroData()
            {
                HeroName = hero.Hero.name,
                Level = hero.Level,
                Experience = hero.Experience,
                Stats = hero.Hero.Stats,
                StatsToDistribute = hero.StatsToDistribute,
                Army = playerHero.Units.Army.Select(x => new ArmyUnit() {UnitName = x.UnitTemplate.name, UnitCount = x.Count }).ToList(),
                Spells = hero.Spells.Collection.Select(x => x.Spell.name).ToList()
            };
        }

        private IPlayerHero ConvertDataToHero(HeroData hero)
        {
            // The hero asset is found by name and cloned, and the saved stats are written onto the
            // clone.
            Hero myHero = Singleton<HeroesScriptableObjectsLoader>.Instance.Get<Hero>(hero.HeroName).Clone();
            myHero.Stats = hero.Stats;
            UnitArmy army = new UnitArmy(hero.Army.Select(x =>
                new UnitStack() { Count = x.UnitCount, UnitTemplate = Singleton<HeroesScriptableObjectsLoader>.Instance.Get<UnitTemplate>(x.UnitName) }));
            // Army stacks and spells are looked up by their saved names, and every spell gets
            // fresh dynamic stats at level 1.
            return (new PlayerHero()
            {
                Hero = myHero,
                Level = hero.Level,
                Experience = hero.Experience,
                StatsToDistribute = hero.StatsToDistribute,
                Units = army,
                Spells = new SpellBook(hero.Spells.Select(x => new DynamicHeroSpell(){Spell = Singleton<HeroesScriptableObjectsLoader>.Instance.Get<HeroSpell>(x), Stats = new GameCardDynamicStats {Level = 1}}))
            });
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Saves only when the app goes into pause, not when it resumes.
            if (pauseStatus)
            {
                Save();
            }
        }
        void OnApplicationQuit()
        {
            Save();
        }
        public new bool Save()
        {
            // Forwards to the persistence base Save and returns its result.
            return base.Save();
        }
    }
}
