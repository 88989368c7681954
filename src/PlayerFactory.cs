/*
 * Builds the player objects for a battle: the human side from the account's hero, and the opposing
 * side from a generated opponent's hero. Each setup pairs a HeroesPlayer with its hero's army
 * units. Hero effects stay off until the account's won battles reach
 * ProgresConstants.HeroEffectsTurnOnWinsNeeded. The opponent's controller is picked from the same
 * won-battles count.
 */
using DefaultNamespace;
using External_Assets.TBS_Framework.Scripts.Core;
using JetBrains.Annotations;
using Opencoding.CommandHandlerSystem;
using Nordedor.Framework.Core.Configurations;
using UnityEngine;
using Zenject;
using _Scripts;
using _Scripts.Cards;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Players;
using _Scripts.Trophies;

public class PlayerFactory : MonoBehaviour
{
    /// <summary>
    /// Shared effects object given to every player built here; as a public MonoBehaviour field it
    /// can be set in the Unity inspector.
    /// </summary>
    public BasicEffects BasicHeroEffects;

    /// <summary>
    /// This overload returns a bare HeroesPlayer rather than a setup and never sets TurnOffEffects,
    /// so that flag keeps whatever default HeroesPlayer gives it.
    /// </summary>
    public HeroesPlayer ConstructDefaultPlayer(int playerNumber, IPlayerAccount playerAccount)
    {
        return new HeroesPlayer
        {
            
            Player = new HeroesHumanPlayer(),
            HeroEffects = BasicHeroEffects,  
            PlayerNumber = playerNumber,
            playerHero = playerAccount.PlayerHero
        };
    }

    /// <summary>
    /// PersistLoses is true only for player number 0, so only the first slot's losses are marked to
    /// persist.
    /// </summary>
    public CardHeroesPlayerSetup ConstructDefaultPlayer(int playerNumber, PlayerDetails playerAccount)
    {
        return new CardHeroesPlayerSetup()
        {

            Player = ConstructHeroesPlayer
                (playerNumber, playerAccount),
            PersistLoses = playerNumber == 0,
            Units = playerAccount.PlayerHero.Units.Army
        };
    }

    private HeroesPlayer ConstructHeroesPlayer(int playerNumber, PlayerDetails playerAccount)
    {
        // Effects are switched off while BattlesWon is below the threshold constant and switched
        // on once it reaches it.
        return new HeroesPlayer()
        {
            TurnOffEffects = playerAccount.BattleProgress.Progress.BattlesWon < ProgresConstants.HeroEffectsTurnOnWinsNeeded,
            Player = new HeroesHumanPlayer(),
            HeroEffects = BasicHeroEffects,
            PlayerNumber = playerNumber,
            playerHero = playerAccount.PlayerHero
        };
    }

    public CardHeroesPlayerSetup ConstructDefaultOponent(int playerNumber, GeneratedOponent oponent, PlayerDetails playerAccount)
    {
        return new CardHeroesPlayerSetup()
        {
           Player =  ConstructDefaultOponentPlayer
                (playerNumber, oponent, playerAccount),
            Units = oponent.OponentHero.Units.Army
        };
    }

    /// <summary>
    /// The opponent uses its own hero, but its effects switch is driven by the human account's
    /// BattlesWon, the same as for the human player.
    /// </summary>
    private HeroesPlayer ConstructDefaultOponentPlayer(int playerNumber, GeneratedOponent oponent, PlayerDetails playerAccount)
    {
        HeroesBasePlayer oponentBrain = GetOponentBrain(playerAccount, oponent);

        return new HeroesPlayer
        {
            TurnOffEffects = playerAccount.BattleProgress.Progress.BattlesWon < ProgresConstants.HeroEffectsTurnOnWinsNeeded,
            Player = oponentBrain,
            HeroEffects = BasicHeroEffects,
            PlayerNumber = playerNumber,
            playerHero = oponent.OponentHero
        };
    }

    /// <summary>
    /// With 0 wins this returns the tutorial brain, with 1 to 4 wins the simple AI, and from 5 wins
    /// the caster AI using the opponent's CastChance. For example, 3 wins gives
    /// HeroesSimpleAiPlayer. The 5 here is separate from the effects threshold.
    /// </summary>
    private static HeroesBasePlayer GetOponentBrain(PlayerDetails playerAccount, GeneratedOponent opopnent)
    {
        if (playerAccount.BattleProgress.Progress.BattlesWon == 0)
            return new HeroesTutorialAiBrain();

        if (playerAccount.BattleProgress.Progress.BattlesWon < 5)
            return new HeroesSimpleAiPlayer();

        return new HeroesSimpleCasterAi() {CastChance = opopnent.CastChance};
    }
}
