/*
 * Button style choices; zero, the default value, maps to Default.
 */
namespace Assets.Nordedor.Framework.UnityComponents.UI.FlexibleUI
{
    public enum ButtonType
    {
        Default = 0,
        Confirm = 1,
        Decline = 2,
        Text = 3,
        Icon = 4,
        IconAndText = 5
    }
}
