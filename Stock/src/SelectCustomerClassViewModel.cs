/*
 * Backs a dialog that searches customer categories by the pinYiMa text and returns the chosen one
 * through MessagingCenter. Refreshing queries the customer tree, shows a toast on error or an
 * empty result, and otherwise refills CustomerClasses. Selecting an item sends it under
 * "SelectCustomerClass" with this view model as sender, then closes the dialog.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SelectCustomerClassViewModel : ViewModelBase
    {
        public ICommand RefreshCustomerClass_Command
        {
            get
            {
                // Each read of the property builds a new Command; the query call is not awaited,
                // so it finishes before the handler continues.
                return new Command(async obj =>
                {
                    var result = Biz_所有业务.doc_顾客.Query_CustomerTree(pinYiMa);
                    // On an error or an empty result the previous list stays shown.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    if (result.Result_Data == null || result.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }

                    // Created only once; later refreshes clear and refill the same instance, so
                    // the setter's notification fires only on the first load.
                    if (this.CustomerClasses == null)
                        this.CustomerClasses = new ObservableCollection<CustomerTree>();

                    this.CustomerClasses.Clear();
                    this.CustomerClasses.AddRange(result.Result_Data);
                });
            }
        }

        public ICommand SelectedCustomerClass_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // A parameter that is not a CustomerTree throws InvalidCastException here.
                    var cs = (CustomerTree)obj;
                    MessagingCenter.Send(this, "SelectCustomerClass", cs);
                    await Service_界面跳转.CloseDialog();
                });
            }
        }

        #region
        private ObservableCollection<CustomerTree> _CustomerClasses;
        public ObservableCollection<CustomerTree> CustomerClasses
        {
            get { return _CustomerClasses; }
            set
            {
                _CustomerClasses = value;
                this.OnPropertyChanged("CustomerClasses");
            }
        }

        private string _pinYiMa;
        public string pinYiMa
        {
            get { return _pinYiMa; }
            set
            {
                // Changing the text does not search by itself; the refresh command reads it.
                _pinYiMa = value;
                this.OnPropertyChanged("pinYiMa");
            }
        }
        #endregion
    }
}
