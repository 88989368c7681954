/*
 * Visual marking states for a cell, cleared again with UnMark.
 */
namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IMarkableCell
    {
        void MarkAsReachable();
        void MarkAsPath();
        void MarkAsHighlighted();
        void UnMark();
    }
}
