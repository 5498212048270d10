/*
 * Waits two seconds after being shown, then switches to the main menu.
 */
namespace FenleZo.Abandoned.UI.Screens
{
    public class AutoSavesScreen : BaseScreen
    {
        protected override void BeforeShow()
        {
            // The wait starts before the view is shown, and the main menu replaces this screen
            // once it ends.
            StartCoroutine(DoWait(2, CheckNextScreen));
        }

        private void CheckNextScreen()
        {
            MenuController.Instance.ShowMainMenu();
        }
    }
}
