/*
 * Opens the GenericPopup screen through the injected IScreenManager with no init params, then
 * passes it to the supplied GenericPopupSetup and returns whatever its Setup produces.
 */
using Nordedor.Framework.ScreenManager.GenericPopup;

namespace Nordedor.Framework.ScreenManager
{ 
    public class GenericPopupHandler : IGenericPopupHandler
    {
        private readonly IScreenManager _screenManager;

        public GenericPopupHandler(IScreenManager screenManager)
        {
            _screenManager = screenManager;
        }

        public GenericPopup.GenericPopup ShowGenericPopup(GenericPopupSetup setup)
        {
            var genericPopup = _screenManager.ShowScreen<GenericPopup.GenericPopup>(null);
            return setup.Setup(genericPopup);
        }
    }
}
