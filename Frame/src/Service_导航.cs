/*
 * Opens views by ViewModel type, pairing each ViewModel with a View whose type name is the
 * ViewModel's full name with "Model" removed, and keeps its own stack of the pages it opened. Full
 * pages are either pushed through the top recorded page's INavigationModal or, for root
 * navigation, made the app's MainPage. Small dialogs are handed to the top recorded page through
 * INavigationSmallDialog. Every ViewModel-driven path creates the ViewModel, creates the View,
 * sets BindingContext, displays it and only then calls InitializeAsync with the caller's
 * parameter. Failures are reported through red toasts and the log instead of exceptions reaching
 * callers.
 */
using System;
using System.Collections.Generic;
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
    public class Service_导航
    {
        /// <summary>
        /// Time of the last accepted non-root push, read and updated by both ShowWindows overloads,
        /// so a push through either one blocks the other for one second. It starts at the moment
        /// the class's static fields are initialized, and rejected calls leave it unchanged.
        /// </summary>
        private static DateTime dt_Window = DateTime.Now;
        //---------------------------------------------------------------------
        /// <summary>
        /// 页面的堆栈
        /// </summary>
        static List<Page> _pages = new List<Page>();

        /// <summary>
        /// 显示小型模态 窗口
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <param name="parameter"></param>
        /// <param name="title">标题，暂未使用</param>
        public static ViewModelBase ShowDialogNew(Type viewModelType, object parameter = null, string title = "")
        {
            // Declared outside the try so that a ViewModel created before a later step throws can
            // still be returned.
            ViewModelBase newViewModel = null;
            try
            {
                //根据输入的类型实例化
                newViewModel = Create_ViewModel(viewModelType);

                //根据viewModelType类型创建对应的content view
                var newContentView = Crete_ContentView(viewModelType);

                //绑定ViewModel
                newContentView.BindingContext = newViewModel;

                //弹出新的View类
                if (lastPage_get() is INavigationSmallDialog nav)
                {
                    // The dialog is displayed before InitializeAsync runs below, so the ViewModel
                    // initializes against a view that is already on screen.
                    nav.ShowSmallDialog(newContentView);
                }
                else
                {
                    // Reached when no page has been recorded yet (lastPage_get returns null, which
                    // fails the pattern) or the top page cannot host small dialogs; the ViewModel
                    // created above is still returned although nothing was shown.
                    AppLog.Write("界面弹出失败 请重新登录", false);
                    Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                    return newViewModel;
                }

                //ViewModel初始化，相当于OnAppearing，给
                //建议ViewModel的初始化工作放到InitializeAsync
                (newContentView.BindingContext as ViewModelBase).InitializeAsync(parameter);
            }
            catch (Exception ex)
            {
                // Exceptions from creation, binding, display or InitializeAsync all land here; the
                // method then returns whatever ViewModel had been assigned, possibly null.
                Service_对话框.Toast("导航到新窗口出错:" + viewModelType.ToString(), 3000, Color.Red);
            }
            return newViewModel;
        }

        /// <summary>
        /// Same sequence as ShowDialogNew without returning the ViewModel; after a failure it waits
        /// three seconds, the toast's duration, before completing, so awaiting callers resume after
        /// the message.
        /// </summary>
        public static async Task ShowDialog(Type viewModelType, object parameter = null, string title = "")
        {
            try
            {
                //根据输入的类型实例化
                ViewModelBase newViewModel = Create_ViewModel(viewModelType);

                //根据viewModelType类型创建对应的content view
                var newContentView = Crete_ContentView(viewModelType);

                //绑定ViewModel
                newContentView.BindingContext = newViewModel;



                //弹出新的View类
                if (lastPage_get() is INavigationSmallDialog nav)
                {
                    nav.ShowSmallDialog(newContentView);
                }
                else
                {
                    AppLog.Write("界面弹出失败 请重新登录", false);
                    Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                    return;
                }

                //ViewModel初始化，相当于OnAppearing，给
                //建议ViewModel的初始化工作放到InitializeAsync
                (newContentView.BindingContext as ViewModelBase).InitializeAsync(parameter);

            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新窗口出错:" + viewModelType.ToString(), 3000, Color.Red);
                await Task.Delay(3000);
            }
        }

        /// <summary>
        /// Shows a caller-built ContentView; no ViewModel is created or bound here. Only a view
        /// implementing IContentView_Funcation gets an initialization call, with a null parameter,
        /// after it is displayed.
        /// </summary>
        public static async Task ShowDialog(ContentView contentView)
        {
            try
            {

                //弹出新的View类
                if (lastPage_get() is INavigationSmallDialog nav)
                {
                    nav.ShowSmallDialog(contentView);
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

        //关闭小型模态 窗口
        public static async Task CloseDialog()
        {
            // Dialogs are never recorded in _pages, so closing one leaves the stack unchanged. The
            // Android soft keyboard is closed whether or not a dialog host was found.
            try
            {
                //关闭新的View类
                if (lastPage_get() is INavigationSmallDialog nav)
                {
                    nav.CloseSmallDialog();
                }
                else
                {
                    AppLog.Write("没找到待关闭的小窗口", false);
                    Service_对话框.Toast("没找到待关闭的小窗口", 3000, Color.Red);
                }

                Service_硬件访问.do_安卓关闭软键盘();
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
                await Task.Delay(3000); ;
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
        public static async Task ShowWindows(Type viewModelType, object parameter = null, bool is_App根页面 = false, string title = "")
        {
            //防止误触，短时间内不能重复弹出同类型窗口
            if (!is_App根页面)
            {
                // Debounce: if the last accepted push was at t = 0 ms, a call at t = 600 ms
                // returns without doing anything and leaves the timestamp at 0, while a call at t
                // = 1200 ms passes and moves it to 1200 ms. Root navigation neither checks nor
                // updates it.
                TimeSpan timeSpan = DateTime.Now - dt_Window;
                if (timeSpan.TotalMilliseconds < 1000)
                    return;
                dt_Window = DateTime.Now;
            }

            // Both branches create the ViewModel first; the root branch builds a full Page for the
            // View, the other builds a ContentView and wraps it in a ModalPage.
            try
            {
                //根据输入的类型实例化
                ViewModelBase newViewModel = Create_ViewModel(viewModelType);

                if (is_App根页面)
                {
                    //根据viewModelType类型 创建 content view
                    var newViewPage = Create_Page(viewModelType, parameter);
                    // No View type matched the ViewModel name, or it could not be created as a
                    // Page; nothing is shown and the stack is left as it was.
                    if (newViewPage == null)
                        return;

                    // Root pages take their title from global_Set; the title argument is used only
                    // on the non-root path.
                    newViewPage.Title = global_Set.Instance.PageTitle;

                    //绑定ViewModel
                    newViewPage.BindingContext = newViewModel;
                    // Android sets the page as MainPage directly; iOS wraps it in a NavigationPage
                    // so the PushAsync and PopAsync calls used elsewhere have a navigation stack.
                    // On any other platform MainPage is left unchanged while the page is still
                    // recorded and initialized.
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

                    //记录页面
                    lastPage_remove();
                    // The top entry is replaced instead of a new one being pushed, and entries
                    // below it are kept; with an empty stack lastPage_remove does nothing and the
                    // new root becomes the only entry.
                    lastPage_add(newViewPage);

                    //ViewModel初始化，相当于OnAppearing，给
                    //建议ViewModel的初始化工作放到InitializeAsync
                    (newViewPage.BindingContext as ViewModelBase).InitializeAsync(parameter);
                }
                else
                {
                    //根据viewModelType类型创建对应的content view
                    AppLog.Write("开始导航函数", true);
                    // The View for a non-root page must derive from ContentView; ModalPage turns
                    // it into a page that can be pushed.
                    var newContentView = Crete_ContentView(viewModelType);
                    AppLog.Write("完成 newContentView", false);
                    var newPage = new ModalPage(newContentView);
                    AppLog.Write("完成 newPage", false);

                    //绑定ViewModel
                    newPage.BindingContext = newViewModel;
                    // The title argument goes onto the ViewModel, not onto the page.
                    newViewModel.Title = title;

                    AppLog.Write("完成 Binding", false);

                    // The top recorded page hosts the push and must implement INavigationModal.
                    // Android pushes modally and iOS pushes onto the navigation stack, matching
                    // the platform-specific pops in CloseWindows; neither is animated.
                    if (lastPage_get() is INavigationModal nav)
                    {
                        //以模态方式显示一个新界面
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            await nav.PushModalAsync(newPage, false);
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            await nav.PushAsync(newPage, false);
                        }

                        // The page is recorded only after the awaited push, and from then on it is
                        // the target of later dialog, push and close calls.
                        AppLog.Write("完成 PushModalAsync", false);
                    }
                    else
                    {
                        // The debounce timestamp was already updated above, so a retry within one
                        // second of this failure is dropped as well.
                        AppLog.Write("界面弹出失败 请重新登录", false);
                        Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                        return;
                    }

                    //记录页面
                    lastPage_add(newPage);
                    AppLog.Write("完成lastPage_add, 开始InitializeAsync函数", false);
                    //ViewModel初始化，相当于OnAppearing，给
                    //建议ViewModel的初始化工作放到InitializeAsync
                    (newPage.BindingContext as ViewModelBase).InitializeAsync(parameter);
                }
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新窗口出错:" + viewModelType.ToString(), 3000, Color.Red);
                await Task.Delay(3000);
            }
        }

        //下级跳转浅窗口
        public static async Task ShowWindows(ContentPage page)
        {
            try
            {
                // The caller's page is pushed as it is: no ViewModel is created and no
                // initialization hook runs. It is recorded only when an INavigationModal host was
                // found.
                TimeSpan timeSpan = DateTime.Now - dt_Window;
                if (timeSpan.TotalMilliseconds < 1000)
                    return;
                dt_Window = DateTime.Now;

                if (lastPage_get() is INavigationModal nav)
                {
                    //以模态方式显示一个新界面
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        await nav.PushModalAsync(page, false);
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        await nav.PushAsync(page, false);
                    }
                }
                else
                {
                    AppLog.Write("界面弹出失败 请重新登录", false);
                    Service_对话框.Toast("界面弹出失败 请重新登录", 3000, Color.Red);
                    return;
                }

                //记录页面
                lastPage_add(page);
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("导航到新page:", 3000, Color.Red);
                await Task.Delay(3000);
            }
        }

        /// <summary>
        /// 返回上一级模态 窗口
        /// </summary>
        /// <returns></returns>
        //关闭模型 窗口
        [Obsolete("调用时：请使用ViewModelBase基类中的方法")]
        public static async Task CloseWindows()
        {
            // The pop goes through the top recorded page's INavigationModal with the call matching
            // the platform's push. Exceptions from the pop are swallowed by the inner catch, so
            // the stack entry is removed and the keyboard closed even when the pop fails.
            try
            {
                //关闭新的View类
                if (lastPage_get() is INavigationModal nav)
                {
                    try
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            await nav.PopModalAsync(false);
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            await nav.PopAsync(false);
                        }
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

                // Runs even when no INavigationModal host was found, so the top entry is dropped
                // in that case too.
                lastPage_remove();
                Service_硬件访问.do_安卓关闭软键盘();
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("关闭模式页出错", 3000, Color.Red);
                await Task.Delay(3000);
            }
        }

        #region 辅助类 用于获取页面堆栈：进栈、出栈
        /// <summary>
        /// 读取最上层的页面
        /// </summary>
        /// <returns></returns>
        static private Page lastPage_get()
        {
            // An empty stack yields null, which fails every type pattern in the callers and sends
            // them to their failure branch.
            if (_pages.Count < 1)
                return null;

            return _pages[_pages.Count - 1];
        }
        /// <summary>
        /// 出栈，删除顶层页面
        /// </summary>
        static private void lastPage_remove()
        {
            if (_pages.Count < 1)
                return;

            // Does nothing on an empty stack, so repeated close calls cannot throw here.
            _pages.RemoveAt(_pages.Count - 1);
        }
        static private void lastPage_add(Page contentPage)
        {
            // Appends with no duplicate check; the same page added twice takes two entries.
            _pages.Add(contentPage);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// 查询当前是否有子页面弹出，防止按返回键导致bug
        /// </summary>
        /// <returns></returns>
        public static bool is_已弹出小窗口()
        {
            try
            {
                // A top page that cannot host dialogs, or an empty stack, gives false together
                // with a red toast; an exception also gives false.
                if (lastPage_get() is INavigationSmallDialog nav)
                {
                    return nav.IsVisibleDialog();
                }
                else
                {
                    AppLog.Write("没找到待关闭的小窗口(is_已弹出小窗口)？", false);
                    Service_对话框.Toast("没找到待关闭的小窗口(is_已弹出小窗口)？", 3000, Color.Red);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Service_对话框.Toast("弹出小型自定义输入框失败", 3000, Color.Red);
                return false;
            }
        }

        #endregion

        #region 通过两个类型创建对应的实例函数，注意异常
        /// <summary>
        /// 给出一个ViewModel, 创建对应的View实例
        /// </summary>
        /// <param name="viewModelType"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        static private Page Create_Page(Type viewModelType, object parameter)
        {
            // Returns null without a toast when no View type matches. A View that is not a Page
            // also gives null silently through the as cast, while a constructor failure, such as a
            // missing public parameterless constructor, toasts and returns null.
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
                var viewName = viewModelType.FullName.Replace("Model", string.Empty);
                //转换程序集名称，根方法一致
                var viewModelAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
                //同样的名字，同样的所属程序集，就得到了View的类型名称
                var viewType = Type.GetType(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}", viewName, viewModelAssemblyName));
                // Every occurrence of "Model" in the full name is removed, namespaces included:
                // Frame.LoginViewModel becomes Frame.LoginView, and a type under Frame.Models
                // would be looked up under Frame.s. The View is searched in the ViewModel's own
                // assembly, and Type.GetType returns null when no such type exists, so a missing
                // View is not an exception.
                return viewType;
            }
            catch
            {
                // Reached only when the lookup itself throws, not when the View type is merely
                // absent.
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
            // Returns null with a toast when construction throws, and null with no toast when the
            // type does not derive from ViewModelBase. Callers use the result later inside their
            // own try blocks, so a null here ends in their catch and its navigation-error toast.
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
            // Same lookup as Create_Page, but the View must derive from ContentView; a View built
            // on a full Page yields null.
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
            catch(Exception ex)
            {
                Service_对话框.Toast("实例化ContentView失败:" + contentViewType.ToString(), 3000, Color.Red);
                Task.Delay(3000);
                return null;
            }
        }
        #endregion

    }
}
