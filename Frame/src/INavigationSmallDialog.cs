/*
 * Shows a ContentView as a small dialog, closes it, and reports visibility.
 */
using Xamarin.Forms;

namespace Frame
{
    public interface INavigationSmallDialog
    {
        void ShowSmallDialog(ContentView contentView);
        void CloseSmallDialog();
        bool IsVisibleDialog();
    }
}
