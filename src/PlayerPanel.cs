/*
 * Fills a player row's icon, name and "Lvl N" label from an account or a details record; the
 * details overload leaves the icon as it was.
 */
using TMPro;
using _Scripts.Game;
using _Scripts.Players;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPanel : MonoBehaviour
{
    public Image PlayerIcon;
    public TextMeshProUGUI PlayerNameText;
    public TextMeshProUGUI PlayerLevelText;
    
    
    public void SetPlayerDetails(IPlayerAccount player)
    {
        PlayerIcon.sprite = player.SelectedHero.Icon;
        PlayerNameText.text = player.Username;
        PlayerLevelText.text = $"Lvl {player.Level}";
    }
    
    public void SetPlayerDetails(PlayerDetails player)
    {
        PlayerNameText.text = player.Username;
        PlayerLevelText.text = $"Lvl {player.Level}";
    }
}
