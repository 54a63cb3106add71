/*
 * Loads the Finance_ZiChan records of type ZiChanType.银行类 into a bindable collection and opens
 * EditBankViewModel dialogs to edit or add one. InitializeAsync runs the refresh command, and each
 * dialog's Event_CloseWindow calls Event_RefreshBank, so the list reloads whenever a dialog
 * closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class BankManagerViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until the first refresh creates it.
        /// </summary>
        ObservableCollection<Finance_ZiChan> _FinanceZiChans;

        public ICommand RefreshBank_Command
        {
            get
            {
                // Every read of the property builds a new Command. The lambda awaits nothing, so
                // Execute runs the query synchronously.
                return new Command<object>(async obj =>
                {
                    var result = Biz_所有业务.finance_资金管理.Query_资产(ZiChanType.银行类, "");
                    // On an error the toast is shown and the method returns before touching the
                    // collection, so the previous list stays on screen.
                    if (string.IsNullOrEmpty(result.ErrorMessage) == false)
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    if (this.FinanceZiChans == null)
                    {
                        this.FinanceZiChans = new ObservableCollection<Finance_ZiChan>();
                    }
                    // Clearing and refilling the same instance keeps the binding, so the setter's
                    // notification fires only when the collection is first created.
                    this.FinanceZiChans.Clear();
                    if (result.Result_Data != null && result.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange(this.FinanceZiChans, result.Result_Data);
                    }
                });
            }
        }

        public ICommand QueryBankDetail_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // A null parameter is ignored, and any non-null value must be a Finance_ZiChan
                    // or the cast throws.
                    if (obj == null)
                        return;
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditBankViewModel), ((Finance_ZiChan)obj).资产分类ID, "编辑银行(付款方式)", false).Event_CloseWindow += Event_RefreshBank;
                });

            }
        }

        public ICommand AddBank_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {                 
                    // Passing null navigation data, unlike the edit command's 资产分类ID, opens the
                    // dialog for a new entry.
                    Service_界面跳转.ShowDialog(this.TitleView, typeof(EditBankViewModel), null, "新增银行(付款方式)", false).Event_CloseWindow += Event_RefreshBank;
                });
            }
        }

        public ObservableCollection<Finance_ZiChan> FinanceZiChans
        {
            get { return _FinanceZiChans; }
            set
            {
                _FinanceZiChans = value;
                OnPropertyChanged(nameof(FinanceZiChans));
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            this.RefreshBank_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            return base.OnEvent_关闭页();
        }

        void Event_RefreshBank(object obj)
        {
            this.RefreshBank_Command.Execute(null);
        }

    }
}
