/*
 * Serializable data for one tutorial step: a localized text reference, the Ofset flag and a target
 * position.
 */
using System;
using Nordedor.Framework.Core.Localization;
using UnityEngine;

namespace Nordedor.Framework.TutorialManager
{
    [Serializable]
    public class StepDescription
    {
        public TextReference Text;
        public bool Ofset;
        public Vector3 TargetPosition;
    }
}
