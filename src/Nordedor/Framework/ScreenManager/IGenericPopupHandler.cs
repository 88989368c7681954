/*
 * Shows a generic popup built from a GenericPopupSetup and returns the popup instance.
 */
using Nordedor.Framework.ScreenManager.GenericPopup;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.ScreenManager
{
    public interface IGenericPopupHandler
    {
        /// <summary>
        /// The returned instance lets the caller keep a reference to the popup it opened.
        /// </summary>
        GenericPopup.GenericPopup ShowGenericPopup(GenericPopupSetup setup);
    }
}
