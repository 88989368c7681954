/*
 * Generic popup kinds; YesNo aliases Confirm with the same value, 0.
 */
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.GenericPopup
{
    public enum GenericPopupType
    {
        Confirm,
        Toast,
        Ok,
        RateUs,
        TwoActions,
        YesNo = Confirm
    }
}
