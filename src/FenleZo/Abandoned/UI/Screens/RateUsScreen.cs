/*
 * Shows the rate-us screen only the first time ShowRateUs is called, using a stored flag.
 */
namespace FenleZo.Abandoned.UI.Screens
{
    public class RateUsScreen : BaseScreen
    {
        public void ShowRateUs()
        {
            StorageValueBool storage = new StorageValueBool("storageFirstRateUs");
            if (storage.value)
            {
                return;
            }
            // The flag is set after showing, so every later call returns early.
            ShowScreen();
            storage.value = true;
        }

    }
}
