/*
 * Base page that routes the hardware back key, small-dialog requests and navigation calls, using
 * the TopTitleButtonView found in its content.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 页面基类：硬件返回键先关小窗口、再关页面
    /// </summary>
    public class BaseContentPage : ContentPage, INavigationModal, INavigationSmallDialog
    {
        /// <summary>
        /// Looks only at direct children of a Layout&lt;View&gt; content and returns the first
        /// title view. It returns null when the content is another kind of view or has no title
        /// view.
        /// </summary>
        TopTitleButtonView FindTitleView()
        {
            return (Content as Layout<View>)?.Children.OfType<TopTitleButtonView>().FirstOrDefault();
        }

        protected override bool OnBackButtonPressed()
        {
            Service_界面跳转.Close(FindTitleView());
            // Returning true stops the platform's default back handling, so closing is left
            // entirely to Service_界面跳转.Close.
            return true;
        }

        /// <summary>
        /// With no title view found, the dialog calls do nothing and IsVisibleDialog returns false.
        /// </summary>
        public void ShowSmallDialog(ContentView contentView) { FindTitleView()?.ShowDialogView(contentView); }
        public void CloseSmallDialog() { FindTitleView()?.CloseLayotu_Clicked(null, null); }
        public bool IsVisibleDialog() { return FindTitleView()?.IsShowDialog == true; }

        public Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true) { return Navigation.PushModalAsync(page, is_执行页面动画); }
        public Task PushAsync(ContentPage page, bool is_执行页面动画 = true) { return Navigation.PushAsync(page, is_执行页面动画); }
        public Task PopModalAsync(bool is_执行页面动画 = true) { return Navigation.PopModalAsync(is_执行页面动画); }
        public Task PopAsync(bool is_执行页面动画 = true) { return Navigation.PopAsync(is_执行页面动画); }
    }
}
