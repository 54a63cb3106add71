/*
 * Wraps Acr.UserDialogs for alerts, confirms and action sheets, and shows a custom MenuDialog
 * anchored to a TopTitleButtonView through Service_界面跳转.ShowdgvDialog. Both menu methods copy the
 * options into a MenuDialogParameter. ActionSheet looks up the anchor on the current page, while
 * ActionSheetNew takes it from the caller. Toasts are marshalled to the main thread and handed to
 * the platform IDevice service.
 */
using Acr.UserDialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    public class Service_对话框
    {
        public static Task ShowAlertAsync(string message, string title = null, string okText = null)
        {
            return UserDialogs.Instance.AlertAsync(message, title, okText);
        }
        public static Task<bool> ShowConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }
        public static Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            return UserDialogs.Instance.ActionSheetAsync(title, cancel, destructive, null, buttons);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions. With no
        /// buttons, or with no anchor view on the page, nothing is shown.
        /// </summary>
        public static async void ActionSheet(Type  viewModelType,string title = "", params ActionSheetOption[] buttons)
        {
            if (buttons == null || buttons.Length == 0)
            {
                return;
            }

            MenuDialog.MenuDialogParameter menuparameter = new MenuDialog.MenuDialogParameter(); //传递给对话框的参数定义
            if (!string.IsNullOrEmpty(title)) //传入标题赋值
            {
                menuparameter.title = title;
            }

            menuparameter.actionSheetOptions = new System.Collections.Generic.List<ActionSheetOption>(); //传入按钮赋值
            foreach (ActionSheetOption item in buttons)
            {
                menuparameter.actionSheetOptions.Add(item);
            }

            TopTitleButtonView tb = null;
            // With no modal page open the root page is used. The page must be a
            // BaseContentPage whose Content is a Layout, or the casts throw.
            Layout lay = (Layout)Service_界面跳转.当前页面().Content; //获取当前界面对象
            // Only direct children of the page layout are searched, and the first match wins. The
            // exact runtime type is compared, so a subclass of TopTitleButtonView is not found.
            for (int i = 0; i < lay.Children.Count; i++) //从当前界面对象中，检索到界面上的快捷菜单
            {
                if (lay.Children[i].GetType() == typeof(TopTitleButtonView))
                {
                    tb  =(TopTitleButtonView) lay.Children[i];
                    break;
                }
            }

            if (tb != null)
            {
                 await Service_界面跳转.ShowdgvDialog(tb, (new MenuDialog(menuparameter,viewModelType)));   
            }
        }


        /// <summary>
        /// Same steps as ActionSheet, but the caller supplies the anchor, so no page lookup or
        /// Layout cast takes place.
        /// </summary>
        public static async void ActionSheetNew( TopTitleButtonView view, Type viewModelType, string title = "", params ActionSheetOption[] buttons) 
        {
            if (buttons == null || buttons.Length == 0)
            {
                return;
            }

            MenuDialog.MenuDialogParameter menuparameter = new MenuDialog.MenuDialogParameter(); //传递给对话框的参数定义
            if (!string.IsNullOrEmpty(title)) //传入标题赋值
            {
                menuparameter.title = title;
            }

            menuparameter.actionSheetOptions = new System.Collections.Generic.List<ActionSheetOption>(); //传入按钮赋值
            foreach (ActionSheetOption item in buttons)
            {
                menuparameter.actionSheetOptions.Add(item);
            }

            await Service_界面跳转.ShowdgvDialog(view, (new MenuDialog(menuparameter, viewModelType)));
        }



        public static void Toast(string msg)
        {
            Toast(msg, 2000, Color.Gray);
        }

        /// <summary>
        /// The toast is a UI call, so it is queued on the main thread; the message is shown through
        /// the device service's ShortAlert.
        /// </summary>
        public static void Toast(string msg, int millis, Color color)
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                ToolHepler.Get_接口对应的实例<IDevice>().ShortAlert(msg);
            });
        }
    }
}
