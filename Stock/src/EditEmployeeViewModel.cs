/*
 * Backs a page that creates or edits one employee record. InitializeAsync must run first: it fills
 * the two gender choices and sets either a new Employee (no navigation data) or the passed-in one.
 * Save copies the selected gender onto the record and stores it, while delete asks for
 * confirmation before removing it. After either succeeds, the page sends "RefreshEmployee" and
 * closes. Both the menu button and the popup action sheet lead to the same delete command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Business;
using Frame;
using System.Collections.ObjectModel;

namespace Stock
{
    public class EditEmployeeViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until InitializeAsync runs, and both commands check it before doing anything.
        /// </summary>
        Employee _employee = null;
        ObservableCollection<string> _EmployeeGenders;
        string _EmployeeGender_Now;
        bool _IsCreate;
        public ICommand SaveEmployee_Command
        {
            get
            {
                // Each read of the property builds a new command. A non-empty ErrorMessage on the
                // result is shown as a toast and leaves the page open.
                return new Xamarin.Forms.Command<object>(async (obj) =>
                {
                    if (employee == null)
                    {
                        Toast("页面数据为空，请重新打开");
                        return;
                    }
                    // The picker's selection lives in EmployeeGender_Now, so it is copied onto the
                    // record just before saving.
                    employee.性别 = EmployeeGender_Now;
                    var m_ret = Biz_所有业务.doc_员工.Save_员工(employee);
                    if (!String.IsNullOrEmpty(m_ret.ErrorMessage))
                    {
                        Toast(m_ret.ErrorMessage);
                        return;
                    }
                    // Subscribers to this message with this sender type are told before the page
                    // closes.
                    MessagingCenter.Send<EditEmployeeViewModel>(this, "RefreshEmployee");

                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public ICommand DeleteEmployee_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async obj =>
                {
                    // A null record or a 员工ID of zero stops the delete before any confirmation is
                    // shown.
                    if (employee == null || employee.员工ID == 0)
                    {
                        Toast("数据异常，请重新打开");
                        return;
                    }
                    // Only the confirm button continues; cancel returns without deleting.
                    if (!await ShowConfirmAsync("确认删除此员工吗?", "提示", "确认", "取消"))
                        return;

                    var m_ret = Biz_所有业务.doc_员工.Delete_员工(employee.员工ID);
                    if (!String.IsNullOrEmpty(m_ret.ErrorMessage))
                    {
                        Toast(m_ret.ErrorMessage);
                        return;
                    }
                    MessagingCenter.Send<EditEmployeeViewModel>(this, "RefreshEmployee");

                    await Service_界面跳转.CloseWindows();
                });
            }
        }

        public Employee employee
        {
            get => _employee;
            set
            {
                _employee = value;
                OnPropertyChanged("employee");
            }
        }

        public ObservableCollection<string> EmployeeGenders
        {
            get => _EmployeeGenders;
            set
            {
                _EmployeeGenders = value;
                OnPropertyChanged("EmployeeGenders");
            }
        }
        public string EmployeeGender_Now
        {
            get => _EmployeeGender_Now;
            set
            {
                _EmployeeGender_Now = value;
                OnPropertyChanged("EmployeeGender_Now");
            }
        }

        public bool IsCreate
        {
            get => _IsCreate;
            set
            {
                _IsCreate = value;
                OnPropertyChanged("IsCreate");
            }
        }

        public EditEmployeeViewModel()
        {
            // The getter creates a fresh command instance for this menu button.
            this.MenubtnLists.Add(new Menubtn("liebiao.png", true, DeleteEmployee_Command));
        }

        public override void InitializeAsync(object navigationData)
        {
            IsShowMenu = true;
            EmployeeGenders = new ObservableCollection<string>
            {
                 "男","女"
            };
            // The first choice is the default for new records. When editing, the stored gender on
            // the record overwrites it below.
            EmployeeGender_Now = EmployeeGenders[0];
            if (navigationData == null)
            {
                IsCreate = true;
                employee = new Employee();
                return;
            }
            IsCreate = false;
            employee = navigationData as Employee;
            EmployeeGender_Now = employee.性别;
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // The sheet's single option runs the same delete command, so its checks and
            // confirmation still apply.
            Service_对话框.ActionSheet(GetType(), "", new Acr.UserDialogs.ActionSheetOption("删除",
                () => DeleteEmployee_Command.Execute(null), null));
        }
    }
}
