/*
 * Screen view contract with Init from loose params or a ScreenInitParams, access to its
 * ViewAttribute, and a background Image.
 */
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;

namespace Nordedor.Framework.ScreenManager
{
    public interface IScreenView
    {
        /// <summary>
        /// Both Init overloads share one name; a call with no arguments can bind to either, so pass
        /// arguments explicitly where it matters.
        /// </summary>
        void Init(params object[] initParams);

        void Init(ScreenInitParams initParams = null);

        ViewAttribute GetAttribute();

        UnityEngine.UI.Image RenderBackground();
    }
}
