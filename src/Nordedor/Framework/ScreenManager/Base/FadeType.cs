/*
 * Screen transition styles: ImageFade or MoveScreen.
 */
namespace Nordedor.Framework.ScreenManager.Base
{
    public enum FadeType
    {
        ImageFade,
        MoveScreen
    }
}
