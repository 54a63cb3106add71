/*
 * Shows the unfinished PanDian records loaded from Biz_所有业务.nowLib_盘点 and drives creating and
 * editing them through dialogs whose results come back over MessagingCenter. InitializeAsync
 * registers the subscriptions and then loads the list; OnEvent_关闭页 removes them, so the two lists
 * of message names must stay matched. AddPanDian_Command opens ChoosePanDianCreateTypeModel, whose
 * "CreatePanDianType" reply creates a record, reloads the list and opens ChoosePanDianLibViewModel
 * for the new ID. That dialog's "ChoosePanDianLib" reply opens the PianDianEditorViewModel window,
 * and "RefreshPanDian" messages reload the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;
namespace Stock
{
    public  class PanDianMangerViewModel:ViewModelBase
    {
        /// <summary>
        /// Each read of this property builds a new Command. The string argument is ignored, and the
        /// dialog's answer arrives later through the "CreatePanDianType" subscription rather than
        /// here.
        /// </summary>
        public ICommand AddPanDian_Command
        {
            get
            {
                return new Command<string>(async msg =>
                {
                    Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianCreateTypeModel), null, "盘点方式");
                });
            }
        }
        public ICommand EditPiao_Command
        {
            get
            {
                return new Command<object>(async obj =>
                {
                    // The command parameter must be a PanDian, or this cast throws inside the
                    // async lambda.
                    PanDian 盘点类型=(PanDian )obj;
                    this.open_盘点单编辑(盘点类型.盘点ID);
                });
            }
        }
        private ObservableCollection<PanDian> _PanDians;
        public ObservableCollection<PanDian> PanDians
        {
            set
            {
                _PanDians = value;
                OnPropertyChanged("PanDians");
            }
            get
            {
                return _PanDians;
            }
        }
        /// <summary>
        /// The finally block clears IsBusy even if subscribing or loading throws.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            try
            {
                this.do_注册消息订阅();
                this.refreshData();
             
            }
            finally { IsBusy = false; }
        }
        private void refreshData()
        {
            // The collection is replaced before the query, so on an error or an empty result the
            // view shows an empty list rather than stale rows.
            this.PanDians = new ObservableCollection<PanDian>();
            BizResult<IList<PanDian>>result=Biz_所有业务.nowLib_盘点.Query_未完成盘点单 ();
            if (!string.IsNullOrEmpty(result.ErrorMessage)) 
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                return;
            }
            this.PanDians.AddRange(result.Result_Data);//加载数据
         
        }
        private void open_盘点单编辑(int 盘点单ID)
        {    
            Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianLibViewModel), 盘点单ID,"选择仓库");
           
        }
        /// <summary>
        /// Unsubscribing before the base close stops the handlers from reloading this page after it
        /// has gone.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            this.do_注销消息订阅();
            return base.OnEvent_关闭页();
        }
        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<ChoosePanDianCreateTypeModel, ChoosePanDianCreateTypeModel.Result >(this, "CreatePanDianType");
            MessagingCenter.Unsubscribe<ChoosePanDianLibViewModel, ChoosePanDianLibViewModel.Result>(this, "ChoosePanDianLib");
            MessagingCenter.Unsubscribe<PianDianEditorViewModel>(this, "RefreshPanDian");
            MessagingCenter.Unsubscribe<PanDianShenHeViewModel>(this, "RefreshPanDian");
        }
        private void do_注册消息订阅() 
        {
            // Both senders use the same message name, and Subscribe is keyed by sender type. Each
            // one therefore needs its own registration and its own matching Unsubscribe.
            MessagingCenter.Subscribe<PanDianShenHeViewModel>(this,"RefreshPanDian" , async (sender) =>
            {
                this.refreshData();
            });
            MessagingCenter.Subscribe<PianDianEditorViewModel>(this, "RefreshPanDian", async (sender) =>
            {
                this.refreshData();
            });
            //选择仓库
            MessagingCenter.Subscribe<ChoosePanDianLibViewModel, ChoosePanDianLibViewModel.Result>(this, "ChoosePanDianLib", async (sender,arg) =>
            {
                if (arg == null) 
                {
                    this.Toast("传入参数为空");
                    return;
                }
                var result=arg;
                Service_界面跳转.ShowWindows(typeof(PianDianEditorViewModel), result, false, "盘点详情");
               
            });
            //创建盘点单
            MessagingCenter.Subscribe<ChoosePanDianCreateTypeModel, ChoosePanDianCreateTypeModel.Result>(this, "CreatePanDianType", async (sender, arg) =>
            {
                if (arg == null)
                {
                    this.Toast("传入创建盘点单参数为空");
                    return;
                }
                var result = arg;
                // On success, Result_Data holds the new record's ID, which is handed to open_盘点单编辑
                // below.
                var r = Biz_所有业务.nowLib_盘点.Create_盘点单(result.是否区分供应商, result.是否区分批号, global_Set.Instance.ChainModeLibID);
                if (!string.IsNullOrEmpty(r.ErrorMessage)) 
                {
                    this.Toast(r.ErrorMessage);
                    return;
                }
                // The list is reloaded before the dialog opens, so the new record already appears
                // behind it.
                this.refreshData();
                this.open_盘点单编辑(r.Result_Data);
                

            });
        }
    }
}
