/*
 * Backs a supplier-picking dialog. The refresh command queries suppliers matching the pinYiMa
 * filter text and publishes them through Suppliers. The select command passes the chosen item back
 * as the return value and closes the dialog. Both properties raise change notifications so bound
 * views update, and InitializeAsync clears them.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SelectSupplierViewModel : ViewModelBase
    {
        ObservableCollection<SupplierChoose> _suppliers;
        String _pinYiMa;

        public override void InitializeAsync(object navigationData)
        {
            this.Suppliers = null;
            this.pinYiMa = "";
        }
        public ICommand RefreshSupplier_Command
        {
            get
            {
                // A new Command instance is built on every read of this property.
                return new Command<object>(async info =>
                {
                    await RefreshSupplierAsync(info);
                });
            }
        }




        public ICommand SelectedSupplier_Command
        {
            get
            {
                return new Command<object>(async info =>
                {
                    await SelectedSupplierAsync(info);
                });
            }
        }
        public ObservableCollection<SupplierChoose> Suppliers
        {
            get
            {
                return _suppliers;
            }

            set
            {
                _suppliers = value;
                OnPropertyChanged("Suppliers");
            }
        }
        public String pinYiMa
        {
            get
            {
                return _pinYiMa;
            }

            set
            {
                _pinYiMa = value;
                OnPropertyChanged("pinYiMa");
            }
        }
        private async Task RefreshSupplierAsync(object obj = null)
        {

            // Replacing the list first means an error or an empty result leaves an empty list
            // rather than the previous results.
            this.Suppliers = new ObservableCollection<SupplierChoose>();

            BizResult<IList<SupplierChoose>> biz_r = Biz_所有业务.doc_供应商.Query_开单选择供应商(this.pinYiMa);
            if (!String.IsNullOrEmpty(biz_r.ErrorMessage))
            {
                this.Toast(biz_r.ErrorMessage);
                return;
            }
            // A null or zero-count result keeps the empty collection set above.
            if (biz_r.Result_Data != null && biz_r.Result_Data.Count > 0)
            {
                this.Suppliers = new ObservableCollection<SupplierChoose>(biz_r.Result_Data);
            }


        }
        private async Task SelectedSupplierAsync(object obj)
        {
            // A command parameter that is not a SupplierChoose throws InvalidCastException here; a
            // null parameter passes through as null.
            SupplierChoose supplier = (SupplierChoose)obj;
            this.SetReturnValue(supplier);
            await Service_界面跳转.CloseDialog();
        }
    }
}
