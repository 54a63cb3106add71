/*
 * Navigates on the platform's own modal stack rather than a private page list: full pages are
 * pushed onto the last modal page, or onto MainPage when none is open, and closed by popping that
 * same stack. Small dialogs are shown through the TopTitleButtonView found among the current
 * page's layout children, located through 当前页面 and a scan for that exact type. The View for a
 * ViewModel is found by dropping "Model" from the ViewModel's full name; BindingContext is set
 * before display and InitializeAsync runs after it. The ViewModel-type ShowWindows drops non-root
 * pushes that arrive within one second of the last accepted one. Errors surface as red toasts
 * rather than exceptions, except in the ContentPage ShowWindows overload, which has no catch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
//↑↑↑----- 上下文 -----↑↑↑↑

//命名空间必须唯一
namespace Frame
{
    public class Service_界面跳转
    {
        /// <summary>
        /// Time of the last accepted non-root push by the ViewModel-type ShowWindows; starting at
        /// MinValue lets the first call pass. The ContentPage overload neither reads nor updates
        /// it.
        /// </summary>
        private static DateTime dt_Window = DateTime.MinValue;

        /// <summary>
        /// 下级跳转浅蓝色小窗口
        /// </summary>
        /// <param name="topTitleView"></param>
        /// <param name="contentView"></param>
        /// <returns></returns>
        public static async Task ShowDialog(TopTitleButtonView topTitleView,ContentView contentView)
        {
            try
            {
                //先找到当前页面的基类TopTitleButtonView对象
                Layout layout = (Layout)当前页面().Content;
                // A matching child replaces the topTitleView argument, and the argument is used
                // only when the page has no direct layout child whose type is exactly
                // TopTitleButtonView; the GetType comparison does not match subclasses. The
                // current page must be a BaseContentPage whose Content is a Layout, otherwise a
                // cast throws and the catch shows a toast.
                for (int i = 0; i < layout.Children.Count; i++)
                {

                    if (layout.Children[i].GetType() == typeof(TopTitleButtonView))
                    {

                        topTitleView = (TopTitleButtonView)layout.Children[i];
                        break;
                    }
                }

                //弹出小窗口
                if (topTitleView != null)
                {
                    // The caller's view is shown as it is, with no ViewModel or binding set here;
                    // only an IContentView_Funcation view gets an initialization call, with a null
                    // parameter, after display.
                    topTitleView.ShowDialogView(contentView);
                }
                else
                {
                    AppLog.Write("界面弹出失败 请重新登录", false);
                    Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                    return;
                }

                //ViewModel初始化，相当于OnAppearing，给
                //建议ViewModel的初始化工作放到InitializeAsync
                if (contentView is IContentView_Funcation funcation)
                    funcation.View_InitializeAsync(null);
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
                await Task.Delay(3000);
            }    
        }

        /// <summary>
        /// 弹出小型模态 窗口
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <param name="parameter"></param>
        /// <param name="title">标题，暂未使用</param>
        /// <param name="isTop">toast开启, isTop:为真就加在上面而不是下面</param>
        public static ViewModelBase ShowDialog(TopTitleButtonView topTitleView,Type viewModelType, object parameter = null, string title = "", bool isTop = false)
        {
            ViewModelBase newViewModel = null;
            try
            {
                //先找到当前页面的基类TopTitleButtonView对象
                Layout layout = (Layout)当前页面().Content;
                // Same title-control scan as the ContentView overload. It runs first, but a
                // missing control is detected only after the ViewModel and View below have been
                // built.
                for (int i = 0; i < layout.Children.Count; i++)
                {

                    if (layout.Children[i].GetType() == typeof(TopTitleButtonView))
                    {
                        topTitleView = (TopTitleButtonView)layout.Children[i];
                        break;
                    }
                }

                //根据输入的类型实例化
                newViewModel = Create_ViewModel(viewModelType);

                //根据viewModelType类型创建对应的content view
                var newContentView = Crete_ContentView(viewModelType);

                //绑定ViewModel
                newContentView.BindingContext = newViewModel;

                //弹出小窗口
                if (topTitleView != null)
                {
                    //小窗口是悬浮的，在toast显示时要在上面
                    if(isTop)
                    {
                        // isTop chooses ShowDialogViewTop over the standard ShowDialogView; the
                        // choice is made only once a title control has been found.
                        topTitleView.ShowDialogViewTop(newContentView);
                    }
                    else
                    {
                        topTitleView.ShowDialogView(newContentView);
                    }
                    
                }
                else
                {
                    AppLog.Write("没找到当前页面的标题控件", false);
                    Service_对话框.Toast("没找到当前页面的标题控件", 3000, Color.Red);
                    // Null is returned here although a ViewModel was already created. The catch
                    // below instead returns whatever ViewModel had been assigned, so a non-null
                    // result alone does not show that the dialog appeared.
                    return null;
                }

                //ViewModel初始化，相当于OnAppearing，给
                //建议ViewModel的初始化工作放到InitializeAsync
                (newContentView.BindingContext as ViewModelBase).InitializeAsync(parameter);
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
            }
            return newViewModel;
        }


        /// <summary>
        /// 弹出非模态浅蓝色窗口 表格属性组件 设置字段显示顺序
        /// </summary>
        /// <param name="topTitleView"></param>
        /// <param name="contentView"></param>
        /// <returns></returns>
        public static async Task ShowdgvDialog(TopTitleButtonView topTitleView, ContentView contentView)
        {
            // Uses the caller's topTitleView directly, without scanning the current page, and
            // calls no initialization hook on the view. The body contains no await, so the
            // returned task is already complete when the method returns.
            try
            {
                //弹出小窗口
                if (topTitleView != null)
                {
                    topTitleView.ShowDialogView(contentView);
                }
                else
                {
                    AppLog.Write("界面弹出失败 请重新登录", false);
                    Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                    return;
                }

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
            }
        }

        //关闭对话框
        public static async Task Close(TopTitleButtonView topTitleView)
        {
            // The choice is based on the caller's topTitleView, while CloseDialog searches the
            // current page for its own. A null argument makes is_已弹出小窗口 return false, so
            // CloseWindows runs and the top page is popped.
            try
            {
                //弹出小窗口
                if (is_已弹出小窗口(topTitleView))
                {
                    //关闭小窗口
                    await CloseDialog();
                }
                else
                {
                    //关闭模态窗口
                    await CloseWindows();
                }
            }

            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
                await Task.Delay(3000);
            }
        }

        //关闭对话框
        public static async Task CloseDialog()
        {
            try
            {
                //先找到当前页面的基类TopTitleButtonView对象
                TopTitleButtonView topTitleView = null;
                // When the current page has no TopTitleButtonView child, nothing is closed and no
                // toast appears. Otherwise the control's close click handler is called directly
                // with a null sender and null arguments.
                Layout layout = (Layout)当前页面().Content;
                for (int i = 0; i < layout.Children.Count; i++)
                {
                    if (layout.Children[i].GetType() == typeof(TopTitleButtonView))
                    {
                        //找到后直接退出就行了
                        topTitleView = (TopTitleButtonView)layout.Children[i];
                        break;
                    }
                }

                //弹出小窗口
                if (topTitleView != null)
                {
                    //关闭新窗口、恢复常态
                    topTitleView.CloseLayotu_Clicked(null, null);
                }
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
                await Task.Delay(3000);
            }
        }

        /// <summary>
        /// The top modal page; with none open, the root page, which on iOS sits inside MainPage's
        /// NavigationPage.
        /// </summary>
        internal static BaseContentPage 当前页面()
        {
            // Pages pushed by this class use PushModalAsync on both platforms, so they sit on the
            // modal stack, and the NavigationPage case covers only the root. The final cast throws
            // InvalidCastException when the resolved page is not a BaseContentPage, which the
            // callers' catch blocks turn into a toast.
            IReadOnlyList<Page> stackPages = Application.Current.MainPage.Navigation.ModalStack;
            return (BaseContentPage)(stackPages.Count > 0 ? stackPages.Last() : (Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Application.Current.MainPage);
        }

        /// <summary>
        /// 查询当前是否有子页面弹出，防止按返回键导致bug
        /// </summary>
        /// <returns></returns>
        public static bool is_已弹出小窗口(TopTitleButtonView topTitleView)
        {
            // Only the caller-supplied control is checked; no page scan happens here, and a null
            // control counts as no dialog shown.
            if (topTitleView == null)
                return false;
            return topTitleView.IsShowDialog;
        }

        //下级跳转浅窗口
        public static async Task ShowWindows(ContentPage page)
        {
            // Pushes the caller's page modally onto the last modal page, or onto MainPage when
            // none is open. There is no debounce, ViewModel, initialization hook or try/catch, so
            // exceptions from the push reach the caller. Both platform branches make the same
            // call, and any other platform pushes nothing.
            Page curPage = null;
            //找到当前页面
            if (Application.Current.MainPage.Navigation.ModalStack.Count < 1)
            {
                curPage = Application.Current.MainPage;
            }
            else
            {
                curPage = Application.Current.MainPage.Navigation.ModalStack.Last();
            }

            //跳转页面
            if (curPage != null)
            {
                //以模态方式显示一个新界面
                if (Device.RuntimePlatform == Device.Android)
                {
                    await curPage.Navigation.PushModalAsync(page, false);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    await curPage.Navigation.PushModalAsync(page, false);
                }
            }
            else
            {
                Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
            }
        }


        /// <summary>
        /// 导航 ViewModel 指针显示窗口
        /// </summary>
        /// <param name="viewModelType">ViewModel类型</param>
        /// <param name="is_App根页面">
        /// 是否app根页面，
        /// 如果是根页面，则弹出独立页面
        /// 如果不是则跳转下级页面
        /// </param>
        /// <returns></returns>
        public static async Task<ViewModelBase> ShowWindows(Type viewModelType, object parameter = null, bool is_App根页面 = false, string title = "")
        {
            // Returns the new ViewModel once it has been shown and its initialization started. It
            // returns null when the debounce drops the call, no root page could be created, no
            // host page was found, or an exception occurred.
            ViewModelBase newViewModel = null;
            //防止误触，短时间内不能重复弹出同类型窗口
            if (!is_App根页面)
            {
                // Debounce example: with the last accepted push at t = 0 ms, a call at t = 400 ms
                // returns null and leaves the timestamp at 0. A call at t = 1000 ms passes, since
                // 1000 is not below 1000, and moves the timestamp to 1000 ms.
                TimeSpan timeSpan = DateTime.Now - dt_Window;
                if (timeSpan.TotalMilliseconds < 1000)
                    return null;
                dt_Window = DateTime.Now;
            }
            
            try
            {
                //根据输入的类型实例化
                newViewModel = Create_ViewModel(viewModelType);               

                if (is_App根页面)
                {
                    //根据viewModelType类型 创建 content view
                    var newViewPage = Create_Page(viewModelType, parameter);
                    if (newViewPage == null)
                        return null;

                    // The title comes from global_Set, and the title argument applies only to
                    // non-root pages. Android sets the page as MainPage directly, while iOS wraps
                    // it in a NavigationPage that 当前页面 unwraps through CurrentPage. Any other
                    // platform leaves MainPage unchanged while the ViewModel is still initialized.
                    newViewPage.Title = global_Set.Instance.PageTitle;

                    //绑定ViewModel
                    newViewPage.BindingContext = newViewModel;
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        Application.Current.MainPage = newViewPage;
                    }

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        //封装一个导航试图
                        var iosNavigationPage = new NavigationPage(newViewPage);

                        Application.Current.MainPage = iosNavigationPage;
                    }

                    //ViewModel初始化，相当于OnAppearing，给
                    //建议ViewModel的初始化工作放到InitializeAsync
                    (newViewPage.BindingContext as ViewModelBase).InitializeAsync(parameter);
                }
                else
                {
                    //根据viewModelType类型创建对应的content view
                    var newContentView = Crete_ContentPage(viewModelType);

                    //绑定ViewModel
                    newContentView.BindingContext = newViewModel;
                    // The View here must derive from ContentPage and is pushed itself, not wrapped
                    // in another page; the title argument goes onto the ViewModel.
                    newViewModel.Title = title;

                    // The host is chosen as in the ContentPage overload: the last modal page, or
                    // MainPage when the modal stack is empty. PushModalAsync is used on both
                    // platforms, matching the PopModalAsync in CloseWindows.
                    Page curPage = null;
                    //找到当前页面
                    if (Application.Current.MainPage.Navigation.ModalStack.Count < 1)
                    {
                        curPage = Application.Current.MainPage;
                    }
                    else
                    {
                        curPage = Application.Current.MainPage.Navigation.ModalStack.Last();
                    }

                    //跳转页面
                    if (curPage != null)
                    {
                        //以模态方式显示一个新界面
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            await curPage.Navigation.PushModalAsync(newContentView, false);
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            await curPage.Navigation.PushModalAsync(newContentView, false);
                        }
                    }
                    else
                    {
                        Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                        return null;
                    }

                    //ViewModel初始化，相当于OnAppearing，
                    //建议ViewModel的初始化工作放到InitializeAsync
                    (newContentView.BindingContext as ViewModelBase).InitializeAsync(parameter);
                }
                // Reached by both branches once InitializeAsync has been started on the ViewModel.
                return newViewModel;
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新page出错:", 3000, Color.Red);
                await Task.Delay(3000);
                return null;
            }
        }

        /// <summary>
        /// 返回上一级模态 窗口
        /// </summary>
        /// <returns></returns>
        //关闭模型 窗口
        public static async Task CloseWindows()
        {
            // The target is the last modal page, or MainPage when no modal page is open.
            try
            {
                //关闭的页面
                Page contentPage;
                if (Application.Current.MainPage.Navigation.ModalStack.Count < 1)
                {
                    contentPage = Application.Current.MainPage;
                }
                else
                {
                    contentPage = Application.Current.MainPage.Navigation.ModalStack.Last();
                }

                //关闭新的View类
                if (contentPage != null)
                {
                    try
                    {
                        // The ViewModel is notified while the page is still displayed; after the
                        // pop the page is disposed if it implements IDisposable. An exception from
                        // the notification, the pop or the disposal is swallowed by the inner
                        // catch, so the keyboard is still closed below.
                        ViewModelBase viewModelBase = contentPage.BindingContext as ViewModelBase;
                        if (viewModelBase != null)
                        {
                            //通知ViewModel页面即将关闭
                            viewModelBase.OnEvent_关闭页();
                        }
                        await contentPage.Navigation.PopModalAsync(false);
                        (contentPage as IDisposable)?.Dispose();
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    AppLog.Write("没找到待关闭的模式页？", false);
                    Service_对话框.Toast("没找到待关闭的模式页？", 3000, Color.Red);
                }

                // Runs on every path that reaches this point, whether or not a page was popped.
                Service_硬件访问.do_安卓关闭软键盘();
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("关闭模式页出错", 3000, Color.Red);
                await Task.Delay(3000);
            }
        }    

        #region 通过两个类型创建对应的实例函数，注意异常

        /// <summary>
        /// Returns null when no View type matches the ViewModel name, or silently when the View
        /// does not derive from ContentPage; a constructor failure shows a toast and returns null.
        /// </summary>
        private static ContentPage Crete_ContentPage(Type contentPageType)
        {
            Type viewPageType = GetViewType_ByViewModel(contentPageType);
            if (viewPageType == null)
            {
                return null;
            }

            try
            {
                //根据viewModelType类型创建对应的content view
                return Activator.CreateInstance(viewPageType) as ContentPage;
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("实例化ContentView失败:" + contentPageType.ToString(), 3000, Color.Red);
                Task.Delay(3000);
                return null;
            }
        }


        /// <summary>
        /// 给出一个ViewModel, 创建对应的View实例
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        static private Page Create_Page(Type viewModelType, object parameter)
        {
            // The View must derive from Page, so a View built on ContentPage also works for root
            // navigation; a failure shows a toast and returns null.
            var viewType = GetViewType_ByViewModel(viewModelType);
            if (viewType == null)
            {
                return null;
            }

            try
            {
                //实例化view页面
                return Activator.CreateInstance(viewType) as Page;
            }
            catch
            {
                Service_对话框.Toast("实例化view页面失败:" + viewType.ToString(), 3000, Color.Red);
                Task.Delay(3000);
                return null;
            }
        }
        /// <summary>
        /// 根据一个ViewModel的类型来返回对应的View的类型
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <returns></returns>
        static Type GetViewType_ByViewModel(Type viewModelType)
        {
            //XXViewModel-------->XXView
            try
            {
                //获取基类名称并转换 View住类名
                string viewName = viewModelType.FullName.Replace("Model", string.Empty);
                //转换程序集名称，根方法一致
                var viewModelAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
                //同样的名字，同样的所属程序集，就得到了View的类型名称
                var viewType = Type.GetType(String.Format(CultureInfo.InvariantCulture, "{0}, {1}", viewName, viewModelAssemblyName));
                // Example: Frame.OrderViewModel becomes Frame.OrderView, looked up in the
                // ViewModel's assembly; every "Model" substring is removed, including any inside a
                // namespace segment. A missing type makes Type.GetType return null rather than
                // throw.
                return viewType;
            }
            catch
            {
                Service_对话框.Toast("获取view页面类型失败:" + viewModelType.ToString(), 3000, Color.Red);
                Task.Delay(3000);
                return null;
            }
        }
        /// <summary>
        /// 根据输入的类型实例化ViewModel，并言当前方法封装处理了异常
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <returns></returns>
        static ViewModelBase Create_ViewModel(Type viewModelType)
        {
            // The type needs a public parameterless constructor. A type outside ViewModelBase
            // gives null with no toast, while a throwing constructor gives null with a toast.
            try
            {
                //根据输入的类型实例化
                return Activator.CreateInstance(viewModelType) as ViewModelBase;
            }
            catch
            {
                Service_对话框.Toast("实例化viewModel失败:" + viewModelType.ToString(), 3000, Color.Red);
                Task.Delay(3000);
                return null;
            }
        }
        /// <summary>
        /// 参考 ViewModel创建对应的View类，转换为ContentView
        /// 类型同维护
        /// </summary>
        /// <param name="contentViewType"></param>
        /// <returns></returns>
        static ContentView Crete_ContentView(Type contentViewType)
        {
            // Used by the ViewModel-type ShowDialog; the View must derive from ContentView, so a
            // View built on ContentPage yields null here.
            Type viewType = GetViewType_ByViewModel(contentViewType);
            if (viewType == null)
            {
                return null;
            }

            try
            {
                //根据viewModelType类型创建对应的content view
                return Activator.CreateInstance(viewType) as ContentView;
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("实例化ContentView失败:" + contentViewType.ToString(), 3000, Color.Red);
                Task.Delay(3000);
                return null;
            }
        }
        #endregion
    }
}
