// Stand-in for the Android Native Functions plug-in (global namespace): there is no device advertising id,
// so AndroidAdvertisementId answers "" (the game then keeps Infinario's own cookie).
public static class AndroidNativeFunctions
{
    public static string AndroidAdvertisementId()
    {
        return "";
    }
}
