/*
 * Drives Service_界面跳转 on a fresh Application backed by the Phone stubs. The tests cover opening a
 * view model's view as a modal page, handing a return value back on close, refusing a second open
 * within a second, toasting when there is no view, and dialogs in the title bar. The tests expect
 * DemoViewModel to open DemoView, while NoViewViewModel opens nothing. Each test starts with
 * NewApp.
 */
using System.Linq;
using System.Threading;
using Frame;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class DemoViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the navigation data the service passes in, so a test can check it arrived.
        /// </summary>
        public object Parameter;
        public override void InitializeAsync(object navigationData) { Parameter = navigationData; }
    }

    public class DemoView : BaseContentPage
    {
        /// <summary>
        /// ShowDialog puts its dialog in this TopTitleButtonView, and the dialog test reaches it as
        /// the first child.
        /// </summary>
        public DemoView() { Content = new StackLayout { Children = { new TopTitleButtonView() } }; }
    }

    public class DemoDialogViewModel : ViewModelBase { }

    public class DemoDialogView : ContentView { }

    public class NoViewViewModel : ViewModelBase { }

    /// <summary>Service_界面跳转, the navigation every screen goes through.</summary>
    public class FrameTests
    {
        static Application NewApp()
        {
            Phone.Install();
            Thread.Sleep(1100); // past the one-second guard of an earlier test
            // Phone.Shown records every toast and tip, and it is cleared under its own lock so
            // each test sees only its own messages.
            lock (Phone.Shown) Phone.Shown.Clear();
            return new Application { MainPage = new ContentPage() };
        }

        [Fact]
        public void ShowWindows_opens_the_view_of_the_view_model_and_closing_hands_back_its_value()
        {
            var app = NewApp();
            var vm = (DemoViewModel)Service_界面跳转.ShowWindows(typeof(DemoViewModel), "p", false, "标题").Result;
            var page = app.MainPage.Navigation.ModalStack.Last();
            Assert.IsType<DemoView>(page);
            Assert.Same(vm, page.BindingContext);
            Assert.Equal(("p", "标题"), (vm.Parameter, vm.Title));

            object returned = null;
            vm.Event_CloseWindow += v => returned = v;
            // The value set here is what Event_CloseWindow hands back when CloseWindows closes the
            // page.
            vm.SetReturnValue(7);
            Service_界面跳转.CloseWindows().Wait();
            Assert.Empty(app.MainPage.Navigation.ModalStack);
            Assert.Equal(7, returned);
        }

        [Fact]
        public void ShowWindows_twice_within_a_second_opens_one_page()
        {
            var app = NewApp();
            Assert.NotNull(Service_界面跳转.ShowWindows(typeof(DemoViewModel)).Result);
            // The second call comes within the guard second, so its result is null and no page is
            // pushed.
            Assert.Null(Service_界面跳转.ShowWindows(typeof(DemoViewModel)).Result);
            Assert.Single(app.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void ShowWindows_without_a_view_toasts_and_opens_nothing()
        {
            var app = NewApp();
            Assert.Null(Service_界面跳转.ShowWindows(typeof(NoViewViewModel)).Result);
            Assert.Empty(app.MainPage.Navigation.ModalStack);
            Assert.Contains("toast: 导航到新page出错:", Phone.Shown);
        }

        [Fact]
        public void ShowDialog_opens_in_the_title_bar_of_the_top_page_and_CloseDialog_closes_it()
        {
            NewApp();
            Service_界面跳转.ShowWindows(typeof(DemoViewModel)).Wait();
            // Takes the title bar out of the top modal page through the layout DemoView builds.
            var title = (TopTitleButtonView)((StackLayout)((DemoView)Application.Current.MainPage.Navigation.ModalStack.Last()).Content).Children[0];
            var dialog = (DemoDialogViewModel)Service_界面跳转.ShowDialog(null, typeof(DemoDialogViewModel), null, "小窗口");
            Assert.True(title.IsShowDialog);
            bool closed = false;
            dialog.Event_CloseWindow += v => closed = true;

            Service_界面跳转.Close(title).Wait();   // closes the dialog first, the page stays
            Assert.False(title.IsShowDialog);
            Assert.True(closed);
            Assert.Single(Application.Current.MainPage.Navigation.ModalStack);
        }
    }
}
