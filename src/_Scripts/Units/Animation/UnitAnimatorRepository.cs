/*
 * Picks the animator controller for a unit template. An explicit repository entry whose key's card
 * Id matches wins. Otherwise ranged units get DefaultRangedController, then flying units get
 * DefaulFlyingController, and all others get _Default.
 */
using System.Linq;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace _Scripts.Units.Animation
{
    [CreateAssetMenu(menuName = "Heroes/Animation/Unit Animators", fileName = "UnitAnimatorRepository")]
    public class UnitAnimatorRepository : ScriptableRepository<UnitTemplateCard, RuntimeAnimatorController, UnitAnimatorDefinition>
    {
        public RuntimeAnimatorController DefaulFlyingController;
        public RuntimeAnimatorController DefaultRangedController;
        public virtual RuntimeAnimatorController GetObject(IUnitTemplate id)
        {
            // Matching uses card Id, but the base lookup receives id cast to UnitTemplateCard, so
            // the cast must succeed whenever an entry matches.
            if (_IdRepository.Any(x => x.Key.Card.Id == id.Id))
            {
                return base.GetObject((UnitTemplateCard) id);
            }
            else if (id.UnitType.Ranged)
            {
                return DefaultRangedController;
            }
            else if (id.UnitType.Flying)
            {
                return DefaulFlyingController;
            }

            return _Default;
        }
    }
}
