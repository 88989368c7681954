/*
 * Declares concrete serializable subclasses of SerializableCallback for RectTransform, bool, int
 * and string, so Unity can store them as fields without generic types.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Nordedor.Framework.UnityComponents.Callbacks
{
    [System.Serializable]
    public class RectTransformCallback : SerializableCallback<RectTransform>
    {

    }

    [System.Serializable]
    public class BoolCallback : SerializableCallback<bool>
    {

    }

    [System.Serializable]
    public class IntCallback : SerializableCallback<int>
    {

    }

    [System.Serializable]
    public class StringCallback : SerializableCallback<string>
    {
    }
}
