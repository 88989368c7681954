/*
 * Inspector data for one tutorial step: its index, matched against saved data, the TutorialStep
 * subclass to create, description settings, next-button and override-sprite choices, and the guide
 * image follow offset.
 */
using System;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.Localization;
using UnityEngine;

namespace Nordedor.Framework.TutorialManager
{
    [Serializable]
    public class TutorialStepDefinition
    {
        public int Index;
        [ClassExtends(typeof(TutorialStep))]
        public ClassTypeReference StepType;
        public StepDescription Description;
        public bool HasNextClick;
        public bool HasOwerideGraphic;
        public Sprite OwerideGraphic;

        public Vector3 FollowingObjectOffset;
    }
}
