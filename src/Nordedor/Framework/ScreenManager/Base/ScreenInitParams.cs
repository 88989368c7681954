/*
 * Empty base type for the typed parameters passed to a screen's Init.
 */
using UnityEngine.UI;

namespace Nordedor.Framework.ScreenManager.Base
{
	public class ScreenInitParams
	{
	}
}
