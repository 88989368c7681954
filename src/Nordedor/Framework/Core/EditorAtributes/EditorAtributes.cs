using System;

namespace Nordedor.Framework.Core.EditorAtributes
{

    //Display not only set field, but also button for run method 
    //with selected title
    [AttributeUsage(AttributeTargets.Method)]

    public class ShowAsButtonAttribute : Attribute
    {
        public string Description;
        public string BtnTitle;

        public ShowAsButtonAttribute()
        {

        }

        public ShowAsButtonAttribute(string description)
        {
            Description = description;
        }

        /// <summary>
        /// Chains to the one-argument constructor, so Description is set before BtnTitle.
        /// </summary>
        public ShowAsButtonAttribute(string description, string btnTitle) : this(description)
        {
            BtnTitle = btnTitle;
        }
    }

    /// <summary>
    /// Marker attribute with no members; only its presence on a class is meaningful.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UniqueIdAttribute : Attribute
    {
    }
}
