/*
 * Decorates a UI Image that shows a reward's type.
 */
using UnityEngine;


namespace Nordedor.Framework.MetaRewards
{
    public interface IRewardTypeDecoration
    {
        void Decorate(UnityEngine.UI.Image typeImage);
    }
}
