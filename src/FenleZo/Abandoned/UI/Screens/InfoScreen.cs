/*
 * A credits screen whose back button returns to the main menu.
 */
namespace FenleZo.Abandoned.UI.Screens
{
    public class InfoScreen : BaseScreen
    {
        void Start()
        {
            BackAction = MenuController.Instance.mainMenuScreen.ShowScreen;
        }
    }
}
