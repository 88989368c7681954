/*
 * Serializable pairing of a unit template card with its animator controller.
 */
using System;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace _Scripts.Units.Animation
{
    [Serializable]
    public class UnitAnimatorDefinition : KeyValueObject<UnitTemplateCard, RuntimeAnimatorController>
    {
        
    }
}
