using System;
using UnityEngine;

namespace Nordedor.Framework.Core.EditorAtributes
{
    /// <summary>
    /// Draws a list with element labels: ElementLabelFormat ("Rank {0}") filled with the value of
    /// LabelPropertyName, which may be a dotted path ("Chest.Type.Name"). Editor only.
    /// </summary>
    public class BetterListAttribute : PropertyAttribute
    {
        public string ElementLabelFormat;
        public string LabelPropertyName;

        public BetterListAttribute()
        {
        }

        public BetterListAttribute(string elementLabelFormat, string labelPropertyName)
        {
            ElementLabelFormat = elementLabelFormat;
            LabelPropertyName = labelPropertyName;
        }
    }

    /// <summary>
    /// Draws each list element of ElementType on one line; ElementLabel and IndexDecorator (an
    /// IIndexDecorator type) shape the element labels. Editor only.
    /// </summary>
    public class BetterListOneLineAttribute : PropertyAttribute
    {
        public Type ElementType;
        public string ElementLabel { get; set; }
        public Type IndexDecorator { get; set; }

        public BetterListOneLineAttribute()
        {
        }

        public BetterListOneLineAttribute(Type elementType)
        {
            ElementType = elementType;
        }
    }

    /// <summary>
    /// Shows the field only while the bool field ConditionalSourceField is true; HideInInspector
    /// hides instead of greying out, Inverse flips the condition. Editor only.
    /// </summary>
    public class ConditionalHideAttribute : PropertyAttribute
    {
        public string ConditionalSourceField;
        public bool HideInInspector;
        public bool Inverse;

        public ConditionalHideAttribute(string conditionalSourceField)
        {
            ConditionalSourceField = conditionalSourceField;
        }

        public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
            : this(conditionalSourceField)
        {
            HideInInspector = hideInInspector;
        }

        public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
            : this(conditionalSourceField, hideInInspector)
        {
            Inverse = inverse;
        }
    }

    /// <summary>
    /// Shows the field read-only. Editor only.
    /// </summary>
    public class DisableInInspectorAttribute : PropertyAttribute
    {
    }

    /// <summary>
    /// Draws a pair-like element on one row: TypePropertyName's field on the left taking Ratio of
    /// the width, ValuePropertyName's on the right. Editor only.
    /// </summary>
    public class OneRowEditorAttribute : PropertyAttribute
    {
        public string TypePropertyName { get; set; }
        public string ValuePropertyName { get; set; }
        public float Ratio { get; set; }

        public OneRowEditorAttribute()
        {
            Ratio = 0.5f;
        }

        public OneRowEditorAttribute(string typePropertyName, string valuePropertyName)
            : this()
        {
            TypePropertyName = typePropertyName;
            ValuePropertyName = valuePropertyName;
        }
    }

    /// <summary>
    /// Draws each list element of ElementType on one line. Editor only.
    /// </summary>
    public class OneLineListAttribute : PropertyAttribute
    {
        public Type ElementType;

        public OneLineListAttribute(Type elementType)
        {
            ElementType = elementType;
        }
    }
}
