/*
 * View model for a picker dialog that lists NowLib_Query rows and hands the chosen row to an
 * editor dialog. Navigation passes an InitParameter, whose rows are copied into a bindable
 * collection and whose other fields are kept as context. When a row is selected through the
 * command, this dialog closes and the editor matching chooseNowLibType opens, receiving the row
 * plus that context. InitializeAsync must run first: until it stores an InitParameter, selections
 * are ignored.
 */
using System;
using System.Collections.Generic;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;
using Business;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
namespace Stock
{
    public class ChooseNowLibViewModel : ViewModelBase
    {
        /// <summary>
        /// Which fields are read depends on chooseNowLibType: zhang and 顾客ID for 销售出库 and 销售退货,
        /// zhangIn and 供应商 for 采购退货, and only zhangIn for 报损 and 报溢.
        /// </summary>
        public class InitParameter
        {
            public Business.ZhangOutQuery zhang { get; set; }
            public Query_ZhangIn zhangIn { get; set; }
            public IList<NowLib_Query> chooseNowLibs { get; set; }
            public int 顾客ID { get; set; }
            public SupplierQuery 供应商 { get; set; }
            public ChooseNowLibType chooseNowLibType { get; set; }

            public InitParameter()
            {
                // Defaulting here means a caller that never sets the type gets the 销售出库 branch in
                // SelectedNowLib.
                chooseNowLibType = ChooseNowLibType.销售出库;
            }
        }
        public enum ChooseNowLibType
        {
            销售出库,
            销售退货,
            采购退货,
            报损,
            报溢
        }
        ObservableCollection<NowLib_Query> _chooseNowLibs;
        public ObservableCollection<NowLib_Query> chooseNowLibs
        {
            get { return _chooseNowLibs; }
            set
            {
                _chooseNowLibs = value;
                OnPropertyChanged(nameof(chooseNowLibs));
            }
        }

        InitParameter _initParameter;
        public ICommand SelectedNowLib_Command
        {
            get
            {
                // Each read of the property builds a new Command, and the lambda awaits
                // SelectedNowLib with whatever parameter the view binds, typically the tapped row.
                return new Command<object>(async (object info) => { await SelectedNowLib(info); });
            }
        }
        public InitParameter initParameter
        {
            get { return _initParameter; }
            set
            {
                _initParameter = value;
                OnPropertyChanged(nameof(initParameter));
            }
        }

        double _backgroudWidth;
        public double BackGroudWidth
        {
            get { return _backgroudWidth; }
            set
            {
                _backgroudWidth = value;
                OnPropertyChanged(nameof(BackGroudWidth));
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // The check is for the exact type, so a subclass instance or any other object is
            // ignored and the previous initParameter and rows stay as they were.
            if(navigationData != null && navigationData.GetType() == typeof(InitParameter))
            {
                initParameter = (InitParameter)navigationData;
                // The rows are copied into an ObservableCollection so the bound list gets change
                // notifications; a null chooseNowLibs makes this constructor throw
                // ArgumentNullException.
                chooseNowLibs = new ObservableCollection<NowLib_Query>(initParameter.chooseNowLibs);
            }
        }

        async Task SelectedNowLib(object obj = null)
        {
            // Only an exact NowLib_Query is accepted; anything else, including null, returns
            // without navigating.
            if (obj == null ||obj.GetType()!=typeof( NowLib_Query ))
            {
                return;
            }
            if (initParameter == null)
            {
                return;
            }
            // Each branch builds its editor's own parameter type, so adding a ChooseNowLibType
            // value needs a new branch here or selecting a row does nothing.
            if (initParameter.chooseNowLibType == ChooseNowLibType.销售出库)
            {
                var addInitParameter = new EditZhangOutViewModel.AddInitParameter();
                addInitParameter.zhang = initParameter.zhang;
                addInitParameter.nowLib = (NowLib_Query)obj;
                addInitParameter.顾客ID = initParameter.顾客ID;
                // The picker dialog is closed and awaited before the editor dialog is shown, so
                // the editor replaces this dialog.
                await Service_界面跳转.CloseDialog();
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutViewModel), addInitParameter);
            }
            else if (initParameter.chooseNowLibType == ChooseNowLibType.销售退货)
            {
                var addInitParameter = new EditZhangOutTuiHuoViewModel.AddInitParameter();
                addInitParameter.zhang = initParameter.zhang;
                addInitParameter.nowLib = (NowLib_Query)obj;
                addInitParameter.顾客ID = initParameter.顾客ID;
                await Service_界面跳转.CloseDialog();
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangOutTuiHuoViewModel), addInitParameter);
            }
            else if (initParameter.chooseNowLibType == ChooseNowLibType.采购退货)
            {
                // Purchase returns carry the inbound record and supplier instead of the outbound
                // record and customer ID.
                var addInitParameter = new EditZhangInTuiHuoViewModel.AddZhangInInitParameter();
                addInitParameter.zhangIn = initParameter.zhangIn;
                addInitParameter.nowLib = (NowLib_Query)obj;
                addInitParameter.supplier = initParameter.供应商;
                await Service_界面跳转.CloseDialog();
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangInTuiHuoViewModel), addInitParameter);
            }
            else if (initParameter.chooseNowLibType == ChooseNowLibType.报损)
            {
                // No customer or supplier is passed for 报损; only zhangIn and the chosen row.
                var addInitParameter = new EditZhangLossViewModel.AddZhangLossInitParameter();
                addInitParameter.zhangIn = initParameter.zhangIn;
                addInitParameter.nowLib = (NowLib_Query)obj;
                await Service_界面跳转.CloseDialog();
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangLossViewModel), addInitParameter);
            }
            else if (initParameter.chooseNowLibType == ChooseNowLibType.报溢)
            {
                // 报溢 mirrors 报损, passing zhangIn and the chosen row to its own editor.
                var addInitParameter = new EditZhangSpilloverViewModel.AddZhangSpilloverInitParameter();
                addInitParameter.zhangIn = initParameter.zhangIn;
                if (obj != null)
                {
                    addInitParameter.nowLib = (NowLib_Query)obj;
                }
                await Service_界面跳转.CloseDialog();
                Service_界面跳转.ShowDialog(TitleView, typeof(EditZhangSpilloverViewModel), addInitParameter);
            }
        }
    }
}
