// Stand-in for the PrinceStars framework: the app's alert, a PrinceStarsPopUp over the current page.
namespace PrinceStars
{
    public static partial class AppGlobal
    {
        public static void DisplayAlert(string title, string message, string accept, string cancel = "", AppPathType pathType = AppPathType.None, PrinceStarsTheme theme = PrinceStarsTheme.Light)
        {
            throw new NotImplementedException();
        }
    }
}
