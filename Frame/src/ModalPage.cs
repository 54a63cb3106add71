/*
 * Builds its whole layout in the constructor from one supplied content view plus a bound title
 * bar.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// Service_导航 的宿主页：标题栏在上，内容视图在下
    /// </summary>
    public class ModalPage : BaseContentPage
    {
        public ModalPage(ContentView content)
        {
            var layout = new StackLayout { Spacing = 0 };
            var titleView = new TopTitleButtonView();
            // These bindings resolve against the page's BindingContext, which needs Title and
            // MenubtnLists properties for the bar to fill.
            titleView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            titleView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");
            layout.Children.Add(titleView);
            layout.Children.Add(content);
            Content = layout;
        }
    }
}
