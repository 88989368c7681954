using System;
using UnityEngine;

namespace Nordedor.Framework.Core.Localization
{
    [Serializable]
    public class TextReference
    {
        public TextReferenceType Type;

        [SerializeField] private string _value;
        [SerializeField] private TextResource _resource;

        /// <summary>
        /// For ResourceKey, _value is the key looked up in _resource. For String and LongString it
        /// is returned as is.
        /// </summary>
        public string Value
        {
            get
            {
                if(Type != TextReferenceType.ResourceKey)
                    return _value;
                
                return _resource.GetByKey(_value);
            }
        }
    
    }
}
