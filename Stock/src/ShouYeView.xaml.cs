/*
 * Builds the home page's grid of menu tiles, filtered by the operator's rights, and sends taps on
 * tiles, side-menu entries and gestures either to page navigation or to commands on the
 * MainViewModel binding context. RefreshButton runs on a worker thread. It reads the width of
 * wrapLayout and builds the tiles, then hands the swap of the layout's children to the main
 * thread. It runs from OnAppearing and whenever wrapLayout gets a positive width. The shared
 * IsShowMenu flag records whether the side menu is slid open. Most tap handlers only close that
 * menu while it is open, instead of doing their own action.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business;
using Frame;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShouYeView : ContentPage, INavigationModal
    {

        /// <summary>
        /// Eye-toggle state. It starts true, is flipped by the eye tap, is passed to Query_Command
        /// and Switch睁眼闭眼_Command, and decides whether a swipe refresh runs.
        /// </summary>
        public bool IsShow { get; set; } = true;

        public ShouYeView()
        {
            InitializeComponent();

            // Size changes can report a width of zero or less before layout has run, so only a
            // positive width triggers a rebuild. Each rebuild starts from scratch on the thread
            // pool.
            wrapLayout.SizeChanged += (s, e) =>
            {
                if (wrapLayout.Width > 0)
                {
                    Task.Run(() => RefreshButton());
                }
            };

            // The message subscription is made once per page instance, in the constructor, with
            // this page as the subscriber.
            do_注册消息();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(!Biz_所有业务.sys_操作员.isHaveRight_菜单_预警提醒())
            {
                Layout_库存预警.IsVisible = false;
                Layout_库存预警.IsVisible = false;
            }

            // The tile set is rebuilt on every appearance so that it follows the current
            // operator's rights. The lookup and tile building run off the UI thread.
            Task t1 = new Task(() =>
            {
                RefreshButton();
            });
            t1.Start();

            // On each appearance the icon comes from the operator's right. The eye tap later flips
            // it together with IsShow.
            Image_眼睛.Source = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权() ? "zhengyan.png" : "biyan.png";
        }

        void RefreshButton()
        {
            // The full list of home-page entries is fetched and then filtered by Get_操作员权限. The
            // order of the filtered list is the order of the tiles.
            IList<MenuButtonRight> menuButtonRight = Biz_操作员和权限.Instance.Get_ShouYe_MenuButtonRight();

            menuButtonRight = Biz_所有业务.sys_操作员.Get_操作员权限(menuButtonRight);


            IList<Menubutton> addList = new List<Menubutton>();

            // The width is read once on a worker thread. If layout has not run yet it is still
            // unset, and the grid is built later when the layout's size changes. Every tile size
            // below comes from this one value.
            double width = wrapLayout.Width;

            if (width <= 0)
            {
                return;
            }

            // The Margin is a UI property, so it is set on the main thread. It pads the bottom of
            // the scroll area by kNavigationHeight.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                scrolllayout.Margin = new Thickness(0, 0, 0, global_Set.Instance.kNavigationHeight);
            });


            for (int i = 0; i < menuButtonRight.Count; i++)
            {
                Menubutton temMenubutton = new Menubutton();

                temMenubutton.ImageSource = menuButtonRight[i].ImageSource;
                temMenubutton.ImagePadding = 20;
                // Tiles are square and sized for three per row: 10 is subtracted from the width
                // and the rest is divided by 3. For example, a width of 370 gives tiles of 120 by
                // 120.
                temMenubutton.WidthRequest = (width - 10) / 3;
                temMenubutton.HeightRequest = (width - 10) / 3;
                temMenubutton.Title = menuButtonRight[i].Title;
                // Btn_click reads Tag to find the target view model. Padding tiles get no Tag, so
                // taps on them do nothing.
                temMenubutton.Tag = menuButtonRight[i];
                temMenubutton.click += Btn_click;
                addList.Add(temMenubutton);
            }

            int count = addList.Count;

            // Fewer than nine real tiles are padded with untitled tiles up to a full
            // three-by-three grid: 5 real tiles get 4 blanks, and 0 get 9. From nine upward, only
            // the last row is filled out: 10 tiles get 3 - 1 = 2 blanks, which makes 12.
            if (count < 9)
            {
                for (int i = 0; i < 9 - count; i++)
                {
                    Menubutton temMenubutton = new Menubutton();
                    temMenubutton.WidthRequest = (width - 10) / 3;
                    temMenubutton.HeightRequest = (width - 10) / 3;
                    temMenubutton.Title = "";
                    addList.Add(temMenubutton);
                }
            }
            else
            {
                //剩余的按钮
                if (count % 3 != 0)
                {
                    for (int i = 0; i < 3 - count % 3; i++)
                    {
                        Menubutton temMenubutton = new Menubutton();
                        temMenubutton.WidthRequest = (width - 10) / 3;
                        temMenubutton.HeightRequest = (width - 10) / 3;
                        temMenubutton.Title = "";
                        addList.Add(temMenubutton);
                    }
                }
            }

            // The list built on the worker is applied on the main thread. Clearing first removes
            // the earlier tiles, so repeated rebuilds never add tiles on top of old ones.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                wrapLayout.Children.Clear();
                foreach (Menubutton menubutton in addList)
                {
                    wrapLayout.Children.Add(menubutton);
                }
            });

        }

        /// <summary>
        /// While the side menu is open, a tap only closes it: the menu slides to -250 and the main
        /// layout back to 0, and both animations are awaited. Otherwise the ViewModel name in the
        /// tile's Tag is resolved to a type. A name that does not resolve shows an alert. 记收入 and
        /// 记支出 each pass their own JingYingFenLeiType, and every other tile passes null.
        /// </summary>
        private async void Btn_click(object Sender)
        {
            if (IsShowMenu)
            {
                await MenuLayout.TranslateTo(-250, 0, 350, null);
                await MainLayout.TranslateTo(0, 0, 350, null);
                IsShowMenu = false;
            }
            else if (Sender != null)
            {

                if (Sender.GetType() != typeof(Menubutton))
                {
                    return;
                }

                Menubutton temSender = (Menubutton)Sender;

                if (temSender.Tag == null)
                {
                    return;
                }

                MenuButtonRight temM = (MenuButtonRight)temSender.Tag;

                global_Set.Instance.PageTitle = temM.Title;

                try
                {
                    // Type.GetType returns null when the name cannot be resolved, which leads to
                    // the alert branch below.
                    var temType = Type.GetType(temM.ViewModel);

                    if (temType != null)
                    {
                        // On iOS, the 打印设置 tile only shows a toast and opens no page.
                        if (temSender.Title.Equals("打印设置") && Device.RuntimePlatform == Device.iOS)
                        {
                            Service_对话框.Toast("IOS目前不支持打印！");
                        }
                        else
                        {
                            if (temSender.Title.Equals("记收入"))
                            {
                                await Service_界面跳转.ShowWindows(temType, JingYingFenLeiType.JingYingShouRu, false, temSender.Title);
                            }
                            else if (temSender.Title.Equals("记支出"))
                            {
                                await Service_界面跳转.ShowWindows(temType, JingYingFenLeiType.JingYingFenvelioChu, false, temSender.Title);
                            }
                            else
                            {
                                await Service_界面跳转.ShowWindows(temType, null, false, temSender.Title);
                            }
                        }
                    }
                    else
                    {
                        await DisplayAlert("暂未实现该功能：" + temM.Title, "提示", "确认");
                    }


                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// The four navigation members implement INavigationModal by forwarding to this page's
        /// Navigation.
        /// </summary>
        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushModalAsync(page, is_执行页面动画);
        }

        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true)
        {
            await Navigation.PushAsync(page, is_执行页面动画);
        }

        public async Task PopModalAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopModalAsync(is_执行页面动画);
        }

        public async Task PopAsync(bool is_执行页面动画 = true)
        {
            await Navigation.PopAsync(is_执行页面动画);
        }

        /// <summary>
        /// Like the other tap handlers, this one first closes an open side menu and skips its own
        /// action. The translations here are not awaited, so the flag changes at once.
        /// </summary>
        private void HomePage_Query_Tapped(object sender, EventArgs e)
        {

            if (IsShowMenu)
            {
                MenuLayout.TranslateTo(-250, 0, 350, null);
                MainLayout.TranslateTo(0, 0, 350, null);
                IsShowMenu = false;
            }
            else
            {
                ((MainViewModel)BindingContext).Query_Command.Execute(IsShow);
            }
        }

        public bool IsShowMenu { get; set; }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The flag, the icon and the view model are updated together, so all three agree after
            // each tap.
            IsShow = !IsShow;

            if (IsShow)
            {
                Image_眼睛.Source = "zhengyan.png";
            }
            else
            {
                Image_眼睛.Source = "biyan.png";
            }

            ((MainViewModel)BindingContext).Switch睁眼闭眼_Command.Execute(IsShow);
        }

        private void 库存预警_Clicked(object sender, EventArgs e)
        {
            if (IsShowMenu)
            {
                MenuLayout.TranslateTo(-250, 0, 350, null);
                MainLayout.TranslateTo(0, 0, 350, null);
                IsShowMenu = false;
            }
            else
            {
                ((MainViewModel)BindingContext).QueryNowLibWarning_Command.Execute(null);
            }
        }

        /// <summary>
        /// Opening the menu moves the menu and the main layout right by 250, so the content slides
        /// along with the menu. Closing puts the menu back at -250 and the main layout at 0.
        /// </summary>
        private void MenuLayout_Clicked(object sender, EventArgs e)
        {
            if (!IsShowMenu)
            {
                MenuLayout.TranslateTo(250, 0, 350, null);
                MainLayout.TranslateTo(250, 0, 350, null);
                IsShowMenu = true;
            }
            else
            {
                MenuLayout.TranslateTo(-250, 0, 350, null);
                MainLayout.TranslateTo(0, 0, 350, null);
                IsShowMenu = false;
            }
        }

        /// <summary>
        /// Closes the menu only if it is open. When it is already closed, nothing happens.
        /// </summary>
        private void CloseMenuLayout(object sender, EventArgs e)
        {
            if (IsShowMenu)
            {
                MenuLayout.TranslateTo(-250, 0, 350, null);
                MainLayout.TranslateTo(0, 0, 350, null);
                IsShowMenu = false;
            }
        }

        /// <summary>
        /// Side-menu image buttons are dispatched by their message string, which also becomes
        /// PageTitle. 隐私政策 opens a web page in the system-preferred browser mode, and any string
        /// not listed shows an alert.
        /// </summary>
        private async void MyImageButton_click(string msg)
        {

            global_Set.Instance.PageTitle = msg;

            switch (msg)
            {
                case "购买软件":
                    await Service_界面跳转.ShowWindows(typeof(GouMaiRuanJianViewModel), null, false, "购买软件");
                    break;

                case "联系客服":
                    await Service_界面跳转.ShowWindows(typeof(LianXiKeFuViewModel), null, false, "联系客服");
                    break;

                case "关于":
                    await Service_界面跳转.ShowWindows(typeof(AboutViewModel), null, false, "关于");
                    break;

                case "隐私政策":
                    await Browser.OpenAsync("https://service.example/apple/xieyi.html", BrowserLaunchMode.SystemPreferred);
                    break;

                default:
                    await DisplayAlert("暂未实现该功能：" + msg, "提示", "确认");
                    break;
            }
        }

        /// <summary>
        /// The scan action is handed straight to the view model's Scan_Command.
        /// </summary>
        private void Scan_Clicked(object sender, EventArgs e)
        {
            ((MainViewModel)BindingContext).Scan_Command.Execute(null);
        }

        /// <summary>
        /// A swipe refresh runs only while IsShow is true. It shows the label, slides the main
        /// layout down 60 and spins the loading image five turns over 5000 ms. Then it runs
        /// RefrshData_Command and hides the label. The layout is moved back up by the
        /// RefreshShouYeData message, not here.
        /// </summary>
        private async void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            if (IsShow)
            {
                Label_刷新销售.IsVisible = true;
                await MainLayout.TranslateTo(0, 60, 200, null);
                await image_loading.RelRotateTo(360 * 5, 5000);
                (this.BindingContext as MainViewModel).RefrshData_Command.Execute(null);

                Label_刷新销售.IsVisible = false;
            }
        }

        public void do_注册消息()
        {

            MessagingCenter.Subscribe<MainViewModel>(this, "RefreshShouYeData", async (sender) =>
            {
                // The main layout returns to 0 over 200 ms, undoing the 60-unit offset from the
                // swipe refresh.
                await MainLayout.TranslateTo(0, 0, 200, null);

            });


        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Every Menubutton child gets a transparent background when the view scrolls. Other
            // child types are left as they are.
            foreach (View temView in wrapLayout.Children)
            {
                if (temView.GetType() == typeof(Menubutton))
                {
                    temView.BackgroundColor = Color.Transparent;
                }
            }
        }
    }
}
