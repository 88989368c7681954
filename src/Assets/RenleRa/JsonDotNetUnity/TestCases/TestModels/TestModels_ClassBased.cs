/*
 * Sample models built only from public auto-properties. SampleBase holds text, number and Vector3
 * values. SampleChild adds a list and an int-keyed dictionary of SimpleClassObject, which repeats
 * SampleBase's three properties without inheriting them. The collection properties stay null until
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels
{
    #region Test Class Based Samples
    public class SampleBase
    {
        public string TextValue { get; set; }
        public int NumberValue { get; set; }

        public Vector3 VectorValue { get; set; }
    }

    public class SampleChild : SampleBase
    {
        public List<SimpleClassObject> ObjectList { get; set; }

        public Dictionary<int, SimpleClassObject> ObjectDictionary { get; set; }
    }

    public class SimpleClassObject
    {
        public string TextValue { get; set; }
        public int NumberValue { get; set; }

        public Vector3 VectorValue { get; set; }
    }
    #endregion Test Class Based Samples
}
