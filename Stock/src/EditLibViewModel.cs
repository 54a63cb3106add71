/*
 * View model for a dialog that fills a SaveLib. InitializeAsync must run first: it always replaces
 * LibData and, when given a Lib, copies four of its fields in and sets IsEditable. The save and
 * delete commands each call Biz_所有业务.doc_仓库. On an empty error message they raise event_refreshLib
 * and close the dialog; otherwise they show the message with Toast.
 */
using Business;
using Frame;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class EditLibViewModel : ViewModelBase
    {
        #region 方法
        public override void InitializeAsync(object obj)
        {
            LibData = new SaveLib();
            // A null argument leaves LibData as a new SaveLib and IsEditable false.
            if (obj == null)
            {
                IsEditable = false;
                return;
            }

            // Throws InvalidCastException if obj is not a Lib. Only these four fields are copied
            // into a new SaveLib, so edits do not touch the passed Lib.
            LibData.仓库ID = ((Lib)obj).仓库ID;            
            LibData.仓库名称 = ((Lib)obj).仓库名称;
            LibData.备注 = ((Lib)obj).备注;
            LibData.已停用 = ((Lib)obj).已停用;
            IsEditable = true;
        }
        #endregion

        #region 命令
        public ICommand SaveLib_Command
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(async (obj) =>
                {
                    BizResult<bool> res = Biz_所有业务.doc_仓库.Save_仓库(LibData);
                    if(string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        // Listeners are notified before the dialog closes; with no subscriber the
                        // call is skipped.
                        event_refreshLib?.Invoke();
                        await Service_界面跳转.CloseDialog();
                    }
                    else
                    {
                        Toast(res.ErrorMessage);
                    }                    
                });
            }
        }
        public ICommand DeleteLib_Command
        {
            get
            {
                return new Command(async(obj) =>
                {
                    BizResult<bool> res = Biz_所有业务.doc_仓库.Delete_仓库(LibData.仓库ID);
                    if (string.IsNullOrEmpty(res.ErrorMessage))
                    {
                        event_refreshLib?.Invoke();
                        await Service_界面跳转.CloseDialog();
                    }
                    else
                    {
                        Toast(res.ErrorMessage);
                    }

                });
            }
        }
        #endregion

        #region 事件
        public delegate void DelegateRefreshLibs();
        public event DelegateRefreshLibs event_refreshLib;      
        #endregion

        #region 属性
        private SaveLib _LibData;
        public SaveLib LibData
        {
            get
            { return _LibData; }
            set
            {
                _LibData = value;
                // Raising the change notification lets bound views pick up the replaced object.
                OnPropertyChanged("LibData");
            }
        }

        private bool _IsEditable;
        public bool IsEditable
        {
            get { return _IsEditable; }
            set
            {
                _IsEditable = value;
                OnPropertyChanged("IsEditable");
            }
        }
        #endregion
    }
}
