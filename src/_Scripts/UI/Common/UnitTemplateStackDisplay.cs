/*
 * Closes the generic display over IUnitTemplate so Unity can attach it as a component.
 */
using _Scripts.Units;

namespace _Scripts.UI.Common
{
    public class UnitTemplateStackDisplay : UnitStackDisplay<IUnitTemplate>
    {
        
    }
}
