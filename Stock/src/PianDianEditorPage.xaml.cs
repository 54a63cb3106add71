/*
 * Backs an inventory count editor page. It loads the detail rows for one count sheet and
 * warehouse, lets the user search or scan goods, and opens a goods dialog. Edited quantities come
 * back through MessagingCenter messages. PanDianDeails holds every loaded row and is the search
 * source; PandianList holds only counted rows and drives both the totals and the save. Saving
 * sends each row's change since load, and runs on close while counting is allowed and before the
 * review page opens. Subscriptions are registered in InitializeAsync and removed on close.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using System.Linq;

namespace Stock
{
    /// <summary>
    /// 盘点单Editor
    /// </summary>
    public class PianDianEditorViewModel : ViewModelBase
    {
        private string _searchWords;
        private int _盘点单ID;
        private int _仓库ID;
        private decimal _dec库存数量;
        private decimal _dec盘点数量;
        private decimal _dec差异数量;
        private decimal _rowHeitght;
        private Lib _Lib_Now;
        /// <summary>
        /// Every detail row returned for the sheet and warehouse, counted or not; ChooseGoods
        /// searches this in-memory collection.
        /// </summary>
        private ObservableCollection<Business.QueryPanDianDetail> _PanDianDeails;
        /// <summary>
        /// Rows that have a counted quantity. The message handlers update or append to it, and 合计信息
        /// and Save_盘点单 read only this collection.
        /// </summary>
        private ObservableCollection<Business.QueryPanDianDetail> _PandianList;

        #region 命令  
        /// <summary>
        /// Starts true. Opening the review page clears it so that closing the page skips the save,
        /// and the review page's CancelDianDetailEditor message sets it back.
        /// </summary>
        private bool _is允许盘点 = true;
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryGoods_Command => new Xamarin.Forms.Command<string>(async (msg) =>
        {
            // The command parameter is ignored; the search uses the bound searchWords property.
            ChooseGoods(searchWords);
        });
        /// <summary>
        /// 扫码
        /// </summary>
        public ICommand ScanGoods_Command => new Xamarin.Forms.Command<string>(async (msg) =>
        {

          IDevice iDevice = ToolHepler.Get_接口对应的实例<IDevice>();
            // The camera permission is checked only when a device implementation is resolved;
            // without one, the scan page opens unchecked.
            if (iDevice != null)
            {
                if (!iDevice.GrantedCamera())
                {

                    Service_对话框.Toast("缺少摄像头权限，请打开权限");
                    return;
                }
            }
            CustomScanPage scanPage = new CustomScanPage();
            // 开启了扫描的功能 只需这一句 当扫到想要的二维码时就会弹出相应的内容
            scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
            await Service_界面跳转.ShowWindows(scanPage);

        });

        /// <summary>
        /// 审核
        /// </summary>
        public ICommand ShenHe_Command => new Xamarin.Forms.Command<string>(async (msg) =>
         {
             // Pending changes are saved first; if the save fails, the review page is not opened
             // and is允许盘点 stays true.
             if (!Save_盘点单())
             {
                 return;
             }
             // Cleared before navigating so OnEvent_关闭页 does not save again while the review is
             // pending.
             is允许盘点 = false;
             PanDianShenHeViewModel.InitParameter parameter = new PanDianShenHeViewModel.InitParameter();
             parameter.仓库ID = this.仓库ID;
             parameter.盘点单ID = this.盘点单ID;
             parameter.仓库名称 = this.Lib_Now.仓库名称;
             Service_界面跳转.ShowWindows(typeof(PanDianShenHeViewModel), parameter, false, "有差异的商品");

         });
        public ICommand Delete_Command => new Xamarin.Forms.Command<string>(async (msg) =>
         {
             // Nothing is deleted unless the confirm dialog returns true.
             if (! (await ShowConfirmAsync("确认删除盘点单吗?", "提示", "确认", "取消")))
             {
                 return;
             }

             BizResult<bool> re = Biz_所有业务.nowLib_盘点.Delete_盘点单(this.盘点单ID);
             // On a business error the page stays open; on success, list pages get a
             // RefreshPanDian message before this window closes.
             if (!string.IsNullOrEmpty(re.ErrorMessage))
             {
                 Toast(re.ErrorMessage);
                 return;
             }
             Toast( "删除盘点单成功");
             MessagingCenter.Send<PianDianEditorViewModel>(this, "RefreshPanDian");
             await Service_界面跳转.CloseWindows();
         });
        /// <summary>
        /// 修改商品
        /// </summary>
        public ICommand EditGoods_Command => new Xamarin.Forms.Command<object>(async (obj) =>
         {
             // The parameter is expected to be a list row; anything else only shows a toast.
             QueryPanDianDetail detail = obj as QueryPanDianDetail;
             if (detail == null)
             {
                 Toast("选中商品出错！");
                 return;
             }
             // Opens the editor in 修改 mode; the edited row comes back through the
             // EditPanDianDetail message, which replaces the counted quantity.
             Service_界面跳转.ShowDialog(TitleView, typeof(EditPandianGoodsViewModel), new EditPandianGoodsViewModel.EditGoodsTypeData(detail, EditPandianGoodsViewModel.EditGoodsType.修改), "");
         });
        public string searchWords
        {
            get
            {
                return _searchWords;
            }
            set
            {
                // Bound to the search box; the ChoosePanDianDetail handler clears it after merging
                // into an existing row.
                _searchWords = value; OnPropertyChanged("searchWords");
            }
        }
        public int 盘点单ID
        {
            get
            {
                return _盘点单ID;
            }
            set
            {
                _盘点单ID = value; OnPropertyChanged("盘点单ID");
            }
        }
        public int 仓库ID
        {
            get
            {
                return _仓库ID;
            }
            set
            {
                _仓库ID = value; OnPropertyChanged("仓库ID");
            }
        }
        /// <summary>
        /// 是否允许盘点
        /// </summary>
        public bool is允许盘点
        {
            get
            {
                return _is允许盘点;
            }
            set
            {
                _is允许盘点 = value; OnPropertyChanged("is允许盘点");
            }
        }

        public decimal dec库存数量
        {
            get
            {
                return _dec库存数量;
            }
            set { _dec库存数量 = value; OnPropertyChanged("dec库存数量"); }
        }
        public decimal dec盘点数量
        {
            get
            {
                return _dec盘点数量;
            }
            set { _dec盘点数量 = value; OnPropertyChanged("dec盘点数量"); }
        }
        public decimal dec差异数量
        {
            get
            {
                return _dec差异数量;
            }
            set { _dec差异数量 = value; OnPropertyChanged("dec差异数量"); }
        }

        public decimal rowHeitght
        {
            get
            {
                return _rowHeitght;
            }
            set
            {
                // Set to 115 on initialization and lowered to 95 by LoadPanDian for rows without
                // batch or supplier.
                _rowHeitght = value; OnPropertyChanged("rowHeitght");
            }
        }

        public Lib Lib_Now
        {
            get
            {
                return _Lib_Now;
            }
            set
            {
                _Lib_Now = value; OnPropertyChanged("Lib_Now");
            }
        }

        /// <summary>
        /// 盘点产品集合
        /// </summary>
        public ObservableCollection<Business.QueryPanDianDetail> PanDianDeails
        {
            get
            {
                return _PanDianDeails;
            }
            set
            {
                _PanDianDeails = value; OnPropertyChanged("PanDianDeails");
            }
        }

        public ObservableCollection<Business.QueryPanDianDetail> PandianList
        {
            get
            {
                return _PandianList;
            }
            set
            {
                _PandianList = value;
                OnPropertyChanged("PandianList");
            }
        }
        #endregion

        public PianDianEditorViewModel()
        {

        }
        /// <summary>
        /// 初始化参数。
        /// </summary>
        public override async void InitializeAsync(object obj)
        {
            // The delete menu button and the subscriptions are added on every call. Loading
            // happens only when obj's exact type is ChoosePanDianLibViewModel.Result, because
            // GetType equality rejects subclasses. Any exception becomes a toast, and IsBusy is
            // always cleared.
            try
            {
                MenubtnLists.Add(new Frame.Menubtn("whitedelete.png", true, this.Delete_Command));
                is允许盘点 = true;
                IsShowTextMenu = true;
                MenuText = "删除";
                do_注册消息订阅();
                rowHeitght = 115;
                if (obj!=null &&obj.GetType()==typeof(ChoosePanDianLibViewModel.Result))
                {
                    var data = (ChoosePanDianLibViewModel.Result)obj;
                    this.盘点单ID = data.盘点单ID;
                    this.仓库ID = data.仓库ID;
                    LoadPanDian();
                }
                
            }
            catch (Exception ex)
            {
                Toast(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        void LoadPanDian()
        {
            // Both collections are replaced before the query, so a failed or empty load leaves the
            // page with empty lists and zero totals.
            PandianList = new ObservableCollection<Business.QueryPanDianDetail>();
            Lib_Now = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Biz_缓存资料.libList, this.仓库ID);
            PanDianDeails = new ObservableCollection<Business.QueryPanDianDetail>();
            Business.BizResult<IList<Business.QueryPanDianDetail>> re = Biz_所有业务.nowLib_盘点.Query_盘点明细(this.盘点单ID, this.仓库ID, false);
            if (!string.IsNullOrEmpty(re.ErrorMessage))
            {
                Toast(re.ErrorMessage);
                return;
            }
            var items = re.Result_Data;
            if (items == null || items.Count == 0)
            {
                Toast("当前仓库没有仓库，请选择有商品的仓库");
                return;
            }
            // Only the first row decides the row height, so all rows are assumed to share these
            // two flags.
            if (items[0].是否区分批号 == 0 && items[0].是否区分供应商 == 0)
            {
                rowHeitght = 95;
            }
            if (items != null)
            {
                foreach (var item in items)
                {
                    // Rows with a null count stay out of PandianList. For counted rows, 上次盘点数量
                    // records the loaded count as the baseline that Save_盘点单 subtracts; for
                    // example, loaded 5 and edited to 8 saves 3.
                    if (item.盘点数量!=null)
                    {
                        item.上次盘点数量 = item.盘点数量;
                        PandianList.Add(item);
                    }
                   
                }
                // PanDianDeails receives every row, including the same item objects that were
                // added to PandianList above.
                ToolHepler.AddRange<Business.QueryPanDianDetail>(PanDianDeails, re.Result_Data);
            }
           
            合计信息();
        }

        async void ScanPage_MyOnScanResult(string code)
        {
            Frame.Service_对话框.Toast("扫码返回值:" + code);
            searchWords = code;
            ChooseGoods(searchWords);

        }
        /// <summary>
        /// The parameter shadows the searchWords property, and null becomes an empty string. One
        /// match opens the editor in 新增 mode, several open a chooser, and none shows a toast. A
        /// null result returns silently.
        /// </summary>
        async void ChooseGoods(string searchWords)
        {
            if (searchWords == null)
            {
                searchWords = "";
            }
            IList<QueryPanDianDetail> re = Biz_所有业务.nowLib_盘点.Query_盘点明细(PanDianDeails, searchWords);
            if (re == null)
            {
                return;
            }
            if (re.Count != 0)
            {

                if (re.Count == 1)
                {
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditPandianGoodsViewModel), new EditPandianGoodsViewModel.EditGoodsTypeData( re[0],EditPandianGoodsViewModel.EditGoodsType.新增), "");
                }
                else
                {
                    Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianDetailViewModel), re, "");
                }

            }
            else
            {

                Toast("没有搜索到关于" + searchWords + "的商品");
            }

        }
        public override bool OnEvent_关闭页()
        {
            // The save runs only while counting is allowed. A failed save returns false before the
            // refresh message and before the subscriptions are removed.
            if (is允许盘点)
            {
                if (!Save_盘点单())
                {
                    return false;
                }
            }
            //刷新盘点列表
            MessagingCenter.Send<PianDianEditorViewModel>(this, "RefreshPanDian");

            // The subscriptions are removed after the refresh message and before the base close
            // runs.
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }
        /// <summary>
        /// Builds one PanDianSave per PandianList row whose count differs from its baseline,
        /// sending the difference rather than the total.
        /// </summary>
        bool Save_盘点单()
        {
            //获取变动商品盘点数量
            IList<PanDianSave> surfaceGoods = new ObservableCollection<PanDianSave>();
            foreach (var item in PandianList)
            {
                // This is a lifted nullable comparison, so a row whose count and baseline are both
                // null is skipped.
                if (item.盘点数量 != item.上次盘点数量)
                {
                    PanDianSave data = new PanDianSave()
                    {
                        供应商ID = item.供应商ID,
                        商品ID = item.商品ID,
                        批号 = item.批号,
                        盘点数量 = (item.盘点数量 - item.上次盘点数量)
                    };
                    // If the baseline is null, the difference is null, so the full count is sent
                    // instead; a row counted at 4 with no baseline sends 4.
                    if (data.盘点数量 == null)
                    {
                        data.盘点数量 = item.盘点数量;
                    }
                    surfaceGoods.Add(data);
                }
            }
            // When nothing changed, the method returns true without calling the business layer.
            if (surfaceGoods != null && surfaceGoods.Count > 0)
            {
                Toast("正在保存盘点信息...");
                // The current operator's name goes with the changes; the method's result is the
                // business layer's Result_Data.
                BizResult<bool> re = Biz_所有业务.nowLib_盘点.Save_盘点单(this.盘点单ID, this.仓库ID, Biz_操作员和权限.Instance.nowOperator.姓名, surfaceGoods);
                if (!string.IsNullOrEmpty(re.ErrorMessage))
                {
                    Toast( re.ErrorMessage);
                    return false;

                }
                return re.Result_Data;
            }

            return true;
        }


        #region 消息订阅
        void do_注销消息订阅()
        {
            // Each Unsubscribe uses the same sender and argument types as its Subscribe in
            // do_注册消息订阅, since MessagingCenter matches on those types.
            MessagingCenter.Unsubscribe<EditPandianGoodsViewModel, Business.QueryPanDianDetail>(this, "EditPanDianDetail");
            MessagingCenter.Unsubscribe<EditPandianGoodsViewModel, Business.QueryPanDianDetail>(this, "ChoosePanDianDetail");
            MessagingCenter.Unsubscribe<PanDianShenHeViewModel>(this, "CancelDianDetailEditor");
        }

        void do_注册消息订阅()
        {
           //订阅来自编辑商品页面的 新增数据成功事件
            MessagingCenter.Subscribe<EditPandianGoodsViewModel, QueryPanDianDetail>(this, "EditPanDianDetail", async (EditPandianGoodsViewModel sender, QueryPanDianDetail arg) =>
            {

                if (arg == null)
                {
                    return;
                }
                QueryPanDianDetail detail = arg;
                //筛选出商品
                for (int i = 0; i < PandianList.Count; i++)
                {
                    // Matching is by 商品ID, batch and supplier, so only the edited row matches.
                    if (detail.商品ID == PandianList[i].商品ID && detail.批号 == PandianList[i].批号 && detail.供应商ID == PandianList[i].供应商ID)
                    {
                        PandianList[i].盘点数量 = detail.盘点数量;
                        // 差异数量 is 盘点数量 minus 库存数量; for example, counted 8 against stock 10 gives
                        // -2.
                        PandianList[i].差异数量 = DataTypeParse.decimal_from_obj(PandianList[i].盘点数量 - PandianList[i].库存数量);
                        detail = null;
                        合计信息();
                        return;
                    }
                }

            }, null);
            //相应列表页面选中事件
            MessagingCenter.Subscribe<EditPandianGoodsViewModel, QueryPanDianDetail>(this, "ChoosePanDianDetail", async (EditPandianGoodsViewModel sender, QueryPanDianDetail arg) =>
            {

                if (arg == null)
                {
                    return;
                }
                QueryPanDianDetail detail = arg;
                if (detail == null)
                {
                    return;
                }
               
                //筛选出商品
                for (int i = 0; i < PandianList.Count; i++)
                {
                    if (detail.商品ID == PandianList[i].商品ID && detail.批号 == PandianList[i].批号 && detail.供应商ID == PandianList[i].供应商ID)
                    {
                        PandianList[i].盘点数量 += detail.盘点数量;
                        PandianList[i].差异数量 = DataTypeParse.decimal_from_obj(PandianList[i].盘点数量- PandianList[i].库存数量);
                        detail = null;
                        searchWords = "";
                        合计信息();
                        return;
                    }
                }
                //没有则添加
                detail.差异数量 = DataTypeParse.decimal_from_obj(detail.盘点数量 - detail.库存数量);
                PandianList.Add(detail);
                合计信息();
            }, null);
            //相应审核页面取消按钮
            MessagingCenter.Subscribe<PanDianShenHeViewModel>(this, "CancelDianDetailEditor", async (PanDianShenHeViewModel sender) =>
            {
                is允许盘点 = true;
                LoadPanDian();
            }, null);
        }



        void 合计信息()
        {
            // The totals are zeroed first, so a null or empty PandianList leaves them at 0.
            dec差异数量 = 0;
            dec库存数量 = 0;
            dec盘点数量 = 0;
            if (PandianList != null)
            {

                if (PandianList == null || PandianList.Count == 0)
                {
                    return;
                }
                dec差异数量 = DataTypeParse.decimal_from_obj(PandianList.Sum(o => o.差异数量));
                dec库存数量 = DataTypeParse.decimal_from_obj(PandianList.Sum(o => o.库存数量));
                // A null 盘点数量 counts as 0 in this sum, while 差异数量 and 库存数量 are summed as stored.
                dec盘点数量 = DataTypeParse.decimal_from_obj(PandianList.Sum(o => o.盘点数量.GetValueOrDefault()));
            }

        }


        #endregion


    }
}
