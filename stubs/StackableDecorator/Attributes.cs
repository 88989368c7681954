// Stand-in for the StackableDecorator asset's inspector attributes (its MessageType and IValidateProperty
// are in src/StackableDecorator): the attribute classes the code applies, with the constructors and named
// values it uses. They only change how the Unity editor draws a field, so they carry no behaviour.
using UnityEngine;

namespace StackableDecorator
{
    public abstract class StackableDecoratorAttribute : PropertyAttribute
    {
    }

    public class StackableFieldAttribute : PropertyAttribute
    {
    }

    public class BoxAttribute : StackableDecoratorAttribute
    {
        public BoxAttribute(int left, int right, int top, int bottom)
        {
        }
    }

    public class LabelAttribute : StackableDecoratorAttribute
    {
        public string title;
        public string icon;
    }

    public class ColorAttribute : StackableDecoratorAttribute
    {
        public ColorAttribute(float r, float g, float b, float a = 1f)
        {
        }
    }

    public class HeadingAttribute : StackableDecoratorAttribute
    {
        public float width;
        public float height;
        public string style;

        public HeadingAttribute(float left, float right, float top, float bottom)
        {
        }
    }
}
