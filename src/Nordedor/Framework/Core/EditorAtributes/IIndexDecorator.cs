/*
 * Contract that maps one integer index to another integer.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.EditorAtributes
{
    public interface IIndexDecorator
    {
        int Decorate(int index);
    }
}
