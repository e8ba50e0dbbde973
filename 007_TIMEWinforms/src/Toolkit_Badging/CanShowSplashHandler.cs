/*
 * Declares a handler signature that receives the sender and ShowSplashArgs.
 */
namespace TIME.Winforms.Toolkit_Badging
{
    public delegate void CanShowSplash(object sender, ShowSplashArgs e);
}
