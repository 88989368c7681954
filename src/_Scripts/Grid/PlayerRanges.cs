/*
 * A ScriptableObject asset that maps player numbers to the cell range each player owns.
 */
using System;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;
namespace _Scripts.Grid
{
[Serializable]
public class PlayerRange
{
    public int PlayerNumber;
    public CellRange CellRange;
}
    [CreateAssetMenu(menuName = "Heroes/Grid/Player Ranges", fileName = "PlayerRanges")]
    public class PlayerRanges : ScriptableObject
    {
        public PlayerRange[] Ranges;
        public CellRange GetRange(int playerNumber)
        {
            // If no entry has the number, the null-conditional returns null instead of throwing;
            // with duplicate numbers, the earliest array entry wins.
            return Ranges.FirstOrDefault(x => x.PlayerNumber == playerNumber)?.CellRange;
        }
    }
}
