namespace Stock
{
    using System;
    using System.Windows.Input;

    using Xamarin.Forms;

    using Frame;
    using Business;
    /// <summary>
    /// Dialog view model for adding or editing one asset record; InitializeAsync must run first,
    /// since both commands read Finance_ZiChanData.
    /// </summary>
    public class EditBankViewModel : ViewModelBase
    {
        #region 所有事件

        /// <summary>
        /// 保存资金设置
        /// </summary>
        public ICommand SaveFinance_ZiChan_Command
        {
            get
            {
                // The getter builds a new Command on each read. On a save error the toast shows
                // and the dialog stays open; only success closes it.
                return new Command(async (obj) =>
                {
                    var result = Biz_所有业务.finance_资金管理.Save_资产(Finance_ZiChanData);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    SetReturnValue(false);
                    await Service_界面跳转.CloseDialog();
                });
            }
        }

        public ICommand DeleteFinance_ZiChan_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Deletes by the ID copied in during InitializeAsync, so it relies on an
                    // existing record having been loaded.
                    var result = Biz_所有业务.finance_资金管理.Delete_资产(Finance_ZiChanData.资产分类ID);
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    SetReturnValue(false);
                    await Service_界面跳转.CloseDialog();
                });
            }
        }
        #endregion

        private SaveFinance_ZiChan _Finance_ZiChanData;
        public SaveFinance_ZiChan Finance_ZiChanData
        {
            get { return _Finance_ZiChanData; }
            set
            {
                _Finance_ZiChanData = value;
                // Only replacing the whole object raises this notification here; setting its
                // fields afterwards does not go through this setter.
                OnPropertyChanged(nameof(Finance_ZiChanData));
            }
        }

        private bool _IsEditable;
        public bool IsEditable
        {
            get { return _IsEditable; }
            set
            {
                _IsEditable = value;
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        public override void InitializeAsync(object obj)
        {
            // A fresh object for every call, so data from an earlier record never carries over. A
            // null argument means a new record, and editing stays off.
            Finance_ZiChanData = new SaveFinance_ZiChan();

            if (obj == null)
            {
                IsEditable = false;
                return;
            }

            // The argument must be a boxed int ID; any other type makes this cast throw.
            var result = Biz_所有业务.finance_资金管理.Query_资产ByID((int)obj);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }

            // Copies four fields into the save object. If the query fails, IsEditable keeps its
            // earlier value.
            Finance_ZiChanData.资产分类ID = result.Result_Data.资产分类ID;
            Finance_ZiChanData.名称 = result.Result_Data.名称;
            Finance_ZiChanData.备注 = result.Result_Data.备注;
            Finance_ZiChanData.停用 = result.Result_Data.停用;
            IsEditable = true;
        }
    }
}
