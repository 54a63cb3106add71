/*
 * Builds a page's title bar, with a host under it for stacked in-page dialogs. Except for the back
 * button, the bar's fixed buttons bind their visibility to IsShow* properties of the inherited
 * BindingContext and call ViewModelBase hooks when clicked. The menu buttons are rebuilt from
 * ItemsSource whenever that property or its collection changes. Showing a dialog replaces the
 * host's content and pushes the previous content onto coveredDialogs; closing pops it back, so the
 * host shows the newest open dialog and IsShowDialog tracks whether one is open.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 页面标题栏：返回、标题、菜单按钮（ItemsSource）、新增/编辑/查询/扫描/菜单按钮（按 ViewModel 的 IsShow* 显示），
    /// 以及小窗口的宿主（IsShowDialog）
    /// </summary>
    public class TopTitleButtonView : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TopTitleButtonView), "");
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(ObservableCollection<Menubtn>), typeof(TopTitleButtonView), null,
                propertyChanged: (b, o, n) => ((TopTitleButtonView)b).FillMenu());
        public static readonly BindableProperty IsShowDialogProperty =
            BindableProperty.Create(nameof(IsShowDialog), typeof(bool), typeof(TopTitleButtonView), false);
        public static readonly BindableProperty IsShowQueryProperty =
            BindableProperty.Create(nameof(IsShowQuery), typeof(bool), typeof(TopTitleButtonView), false);
        public static readonly BindableProperty CloseCommandProperty =
            BindableProperty.Create(nameof(CloseCommand), typeof(ICommand), typeof(TopTitleButtonView), null);

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public ObservableCollection<Menubtn> ItemsSource { get { return (ObservableCollection<Menubtn>)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public bool IsShowDialog { get { return (bool)GetValue(IsShowDialogProperty); } set { SetValue(IsShowDialogProperty, value); } }
        public bool IsShowQuery { get { return (bool)GetValue(IsShowQueryProperty); } set { SetValue(IsShowQueryProperty, value); } }
        /// <summary>
        /// 返回键的命令；未设置时关闭小窗口或当前页
        /// </summary>
        public ICommand CloseCommand { get { return (ICommand)GetValue(CloseCommandProperty); } set { SetValue(CloseCommandProperty, value); } }

        readonly StackLayout menuLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };
        readonly ContentView dialogHost = new ContentView { IsVisible = false };
        // 小窗口上再开的小窗口关闭后，回到下面那个
        readonly System.Collections.Generic.Stack<View> coveredDialogs = new System.Collections.Generic.Stack<View>();

        public TopTitleButtonView()
        {
            var back = new Button { Text = "<", StyleId = "返回" };
            back.Clicked += async (s, e) =>
            {
                // A bound CloseCommand fully replaces the default close; without one, the page or
                // dialog that holds this bar is closed through the navigation service.
                if (CloseCommand != null) CloseCommand.Execute(null);
                else await Service_界面跳转.Close(this);
            };
            var title = new Label { VerticalOptions = LayoutOptions.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var bar = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 40, Children = { back, title, menuLayout } };
            bar.Children.Add(ViewModelButton("新增", "IsShowCreate", vm => vm.OnEvent_执行新增命令()));
            bar.Children.Add(ViewModelButton("编辑", "IsShowEdit", vm => vm.OnEvent_执行编辑命令()));
            bar.Children.Add(ViewModelButton("查询", "IsShowQuery", vm => vm.OnEvent_执行查询命令()));
            bar.Children.Add(ViewModelButton("扫描", "IsShowScan", vm => vm.OnEvent_执行扫描命令()));
            // 文字菜单是本页菜单按钮的文字（liebiao.png 收款记录，whitedelete.png 删除）：点它执行该按钮的命令
            var textMenu = ViewModelButton("", "IsShowTextMenu", vm => ItemsSource?.FirstOrDefault()?.选中事件?.Execute(null));
            textMenu.SetBinding(Button.TextProperty, "MenuText");
            bar.Children.Add(textMenu);
            bar.Children.Add(ViewModelButton("菜单", "IsShowMenu", vm => vm.OnEvent_请求弹出菜单列表()));

            dialogHost.SetBinding(IsVisibleProperty, new Binding(nameof(IsShowDialog), source: this));
            Content = new StackLayout { Spacing = 0, Children = { bar, dialogHost } };
        }

        Button ViewModelButton(string text, string isShowPath, Action<ViewModelBase> action)
        {
            var button = new Button { Text = text, StyleId = text, IsVisible = false };
            // The path resolves against the inherited BindingContext, so the button stays hidden
            // until the view model sets its IsShow* property to true.
            button.SetBinding(IsVisibleProperty, isShowPath);
            // Clicks are ignored while the BindingContext is not a ViewModelBase.
            button.Clicked += (s, e) => { if (BindingContext is ViewModelBase vm) action(vm); };
            return button;
        }

        void FillMenu()
        {
            menuLayout.Children.Clear();
            if (ItemsSource == null) return;
            // Removing the handler before adding it keeps a single handler on the collection
            // however often FillMenu runs, so one change causes one rebuild.
            ItemsSource.CollectionChanged -= ItemsSource_CollectionChanged;
            ItemsSource.CollectionChanged += ItemsSource_CollectionChanged;
            foreach (var item in ItemsSource)
            {
                // Each button gets its Menubtn as BindingContext, so its visibility follows
                // Is_是否显示 and a click runs 选中事件; the image path serves as both its text and its
                // StyleId.
                var button = new Button { Text = item.图片路径, StyleId = item.图片路径, BindingContext = item };
                button.SetBinding(IsVisibleProperty, "Is_是否显示");
                button.SetBinding(Button.CommandProperty, "选中事件");
                menuLayout.Children.Add(button);
            }
        }

        /// <summary>
        /// Any add, remove, move or reset rebuilds every menu button from scratch.
        /// </summary>
        void ItemsSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) { FillMenu(); }

        /// <summary>
        /// 在标题栏下弹出小窗口
        /// </summary>
        public void ShowDialogView(ContentView contentView)
        {
            // Example: showing A and then B leaves B in the host and A on the stack; closing then
            // brings A back.
            if (dialogHost.Content != null) coveredDialogs.Push(dialogHost.Content);
            dialogHost.Content = contentView;
            IsShowDialog = true;
        }

        /// <summary>
        /// 弹出浮在提示之上的小窗口
        /// </summary>
        public void ShowDialogViewTop(ContentView contentView) { ShowDialogView(contentView); }

        /// <summary>
        /// 关闭小窗口，通知其 ViewModel
        /// </summary>
        public void CloseLayotu_Clicked(object sender, EventArgs e)
        {
            // The closing dialog's BindingContext is read before its view is replaced.
            var dialog = dialogHost.Content?.BindingContext;
            dialogHost.Content = coveredDialogs.Count > 0 ? coveredDialogs.Pop() : null;
            // Stays true while a covered dialog is restored and becomes false only once the stack
            // is empty, which hides the host through its binding.
            IsShowDialog = dialogHost.Content != null;
            // A dialog without its own view model (e.g. the menu) inherits the page's: that one stays open.
            if (dialog != BindingContext)
                (dialog as ViewModelBase)?.OnEvent_关闭页();
        }
    }
}
