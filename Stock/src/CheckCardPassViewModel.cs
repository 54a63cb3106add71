/*
 * Backs a dialog that re-checks the logged-in user's card number and password before a clearing
 * step is allowed. The two bound properties hold the entered values, and Check_Command runs the
 * checks in order. If every check passes, it broadcasts "checkPassWordSuccess" through
 * MessagingCenter and closes the dialog.
 */
using Business;
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class CheckCardPassViewModel: ViewModelBase
    {
        private string _str_UserCard;
        private string _str_PassWord;

        public ICommand Check_Command
        {
            get
            {
                // A new Command is built on each get. Each failed check shows a toast and stops,
                // so verification runs only for a non-empty card and password where the card
                // equals the logged-in card and is not the test card.
                return new Command<object>(async (obj) =>
                {
                    if(string.IsNullOrEmpty(str_UserCard) || string.IsNullOrEmpty(str_PassWord))
                    {
                        Toast("卡号或密码不能为空!");
                        return;
                    }
                    if(!str_UserCard.Equals(global_Set.Instance.NowUserCardID))
                    {
                        Toast("请输入当前登录的卡号!");
                        return;
                    }
                    if(str_UserCard.Equals(global_Set.Instance.TestCardName))
                    {
                        Toast("测试账号不能清除!");
                        return;
                    }
                    // Any error message wins over Result_Data, so success needs an empty message
                    // and true data.
                    BizResult<bool> result = Biz_所有业务.sys_登录验证.验证卡号密码(str_UserCard, str_PassWord);
                    if(!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if(!result.Result_Data)
                    {
                        Toast("验证失败");
                        return;
                    }
                    // Subscribers are notified while the dialog is still open, before CloseDialog
                    // runs.
                    MessagingCenter.Send(this, "checkPassWordSuccess");
                    await Service_界面跳转.CloseDialog();
                });
            }
        }

        public string str_UserCard
        {
            get
            {
                return _str_UserCard;
            }
            set
            {
                _str_UserCard = value;
                OnPropertyChanged("str_UserCard");
            }
        }

        public string str_PassWord
        {
            get
            {
                return _str_PassWord;
            }
            set
            {
                _str_PassWord = value;
                OnPropertyChanged("str_PassWord");
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
        }
    }
}
