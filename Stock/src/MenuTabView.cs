/*
 * Builds the main screen's category tabs. Each tab lists the menus the current operator has rights
 * to, filtered to one MenuButtonType, and tapping a row opens the screen whose view-model type
 * name the row carries. The list is queried again on every OnAppearing, so rights changes show
 * when the user returns to the tab. Four subclasses fix the category, and the settings tab adds a
 * logout button bound to QuitLogin_Command on whatever binding context the page has.
 */
using System;
using System.Linq;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 主界面的一个分类页：列出当前操作员有权限的该类菜单，点击后按视图模型名打开（同首页按钮）
    /// </summary>
    public class MenuTabView : ContentPage
    {
        readonly MenuButtonType buttonType;
        protected readonly StackLayout layout = new StackLayout();
        readonly ListView list = new ListView { ItemTemplate = new DataTemplate(typeof(TextCell)) };

        public MenuTabView(MenuButtonType buttonType)
        {
            this.buttonType = buttonType;
            list.ItemTemplate.SetBinding(TextCell.TextProperty, "Title");
            list.ItemTapped += List_ItemTapped;
            layout.Children.Add(list);
            Content = layout;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The ?. leaves ItemsSource null when the rights query returns null, which shows an
            // empty list.
            list.ItemsSource = Biz_所有业务.sys_操作员.Get_操作员已有权限(MenuButton_菜单或业务.菜单)?.Where(item => item.ButtonType == buttonType).ToList();
        }

        async void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var temM = (MenuButtonRight)e.Item;
            global_Set.Instance.PageTitle = temM.Title;
            // Type.GetType resolves a plain type name only in the calling assembly or the core
            // library; otherwise it needs an assembly-qualified name. A miss gives null and the
            // not-implemented alert.
            var temType = Type.GetType(temM.ViewModel);
            if (temType == null)
                await DisplayAlert("暂未实现该功能：" + temM.Title, "提示", "确认");
            else if (temM.Title.Equals("打印设置") && Device.RuntimePlatform == Device.iOS)
                Service_对话框.Toast("IOS目前不支持打印！");
            else if (temM.Title.Equals("记收入"))
                await Service_界面跳转.ShowWindows(temType, JingYingFenLeiType.JingYingShouRu, false, temM.Title);
            else if (temM.Title.Equals("记支出"))
                await Service_界面跳转.ShowWindows(temType, JingYingFenLeiType.JingYingFenvelioChu, false, temM.Title);
            else
                await Service_界面跳转.ShowWindows(temType, null, false, temM.Title);
        }
    }

    public class ZiLiaoView : MenuTabView { public ZiLiaoView() : base(MenuButtonType.资料) { } }

    public class KaiDanView : MenuTabView { public KaiDanView() : base(MenuButtonType.制单) { } }

    public class ChaXunView : MenuTabView { public ChaXunView() : base(MenuButtonType.查询) { } }

    /// <summary>
    /// 设置页：设置类菜单，另有退出登录
    /// </summary>
    public class SheZhiView : MenuTabView
    {
        public SheZhiView() : base(MenuButtonType.设置)
        {
            var quit = new Button { Text = "退出登录" };
            quit.SetBinding(Button.CommandProperty, "QuitLogin_Command");
            layout.Children.Add(quit);
        }
    }
}
