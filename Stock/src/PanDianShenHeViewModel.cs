/*
 * Reviews and approves one stock-count document. InitializeAsync takes an InitParameter, loads the
 * document's detail rows on a background task, keeps only rows with a nonzero difference and
 * totals them. ShenHe_Command depends on init having been set by InitializeAsync; it asks the
 * business layer to approve, and on success broadcasts "RefreshPanDian" and closes windows on the
 * main thread. The is审核 flag, raised when approval starts, decides whether closing the page
 * broadcasts "CancelDianDetailEditor".
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class PanDianShenHeViewModel : ViewModelBase
    {
        ObservableCollection<QueryPanDianDetail> _PanDianDeails;
        /// <summary>
        /// Replacing the whole collection raises the change notification; 合计信息 reads this
        /// collection, so it must be assigned before the totals are computed.
        /// </summary>
        public ObservableCollection<QueryPanDianDetail> PanDianDeails { get { return _PanDianDeails; } set { _PanDianDeails = value; OnPropertyChanged("PanDianDeails"); } }

        public InitParameter init { get; set; }
        public class InitParameter
        {
            public int 盘点单ID { get; set; }
            public int 仓库ID { get; set; }
            public string 仓库名称 { get; set; }
        }

        /// <summary>
        /// The msg argument is not read. The work runs on a new Task, and the using block disposes
        /// the loading dialog when the task body ends, including on the early returns.
        /// </summary>
        public ICommand ShenHe_Command { get { return new Command<string>(async (msg) => {
            if (init == null)
            {
                Toast("参数初始化失败,请退出重新打开审核窗口");
                return;
            }

            var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("审核中···");

                var t = new Task(async () =>
                {
                    using (progress)
                    {
                        // Raised before the business call so OnEvent_关闭页 does not send the cancel
                        // message. It is set back to false only when the call returns false, not
                        // when it returns an error message.
                        is审核 = true;
                        BizResult<bool> result = Biz_所有业务.nowLib_盘点.ShenHe_盘点单(init.盘点单ID, init.仓库ID);
                        if (!string.IsNullOrEmpty(result.ErrorMessage))
                        {
                            Toast(result.ErrorMessage);
                            return;
                        }
                        else {
                            if (!result.Result_Data)
                            {
                                is审核 = false;
                                Toast("修改库存失败");
                                return;
                            }
                            else
                            {
                                Toast("审核成功！");

                                //发送盘点刷新
                                Device.BeginInvokeOnMainThread(() => {
                                    MessagingCenter.Send<PanDianShenHeViewModel>(this, "RefreshPanDian");

                                    // Called twice, so two windows are closed.
                                    Service_界面跳转.CloseWindows();
                                    Service_界面跳转.CloseWindows();
                                });
                            }
                        }
                        
                    }

                });
                t.Start();
        }); } }

        /// <summary>
        /// Read by OnEvent_关闭页 to decide whether cached edits are discarded.
        /// </summary>
        bool is审核 = false;

        public decimal dec库存数量 { get {
                return _dec库存数量;
            } set {
                _dec库存数量 = value; OnPropertyChanged("dec库存数量");
            } }
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged("仓库名称"); } }
        public decimal dec盘点数量
        {
            get
            {
                return _dec盘点数量;
            }
            set
            {
                _dec盘点数量 = value;
                OnPropertyChanged("dec盘点数量");
            }
        }
        public decimal dec差异数量
        {
            get
            {
                return _dec差异数量;
            }
            set
            {
                _dec差异数量 = value;
                OnPropertyChanged("dec差异数量");
            }
        }

        decimal _dec库存数量;
        string _仓库名称;
        decimal _dec盘点数量;
        decimal _dec差异数量;

        /// <summary>
        /// The cast, query and totals all run inside the started task. Exceptions there are not
        /// caught by this catch, and the finally clears IsBusy as soon as the task has been
        /// started, not when loading ends.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            try
            {
                if (obj != null)
                {
                    var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("加载中···");
                    var t = new Task(() =>
                    {
                        using (progress)
                        {
                            //界面赋值
                            init = (InitParameter)obj;
                            仓库名称 = init.仓库名称;

                            BizResult<IList<QueryPanDianDetail>> result = Biz_所有业务.nowLib_盘点.Query_盘点明细(init.盘点单ID, init.仓库ID, true);
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                Toast(result.ErrorMessage);
                                return;
                            }
                            var list = result.Result_Data;

                            // Rows whose difference is zero are dropped. For example, rows with
                            // differences 0, 2 and -1 leave two rows. When the query returns null
                            // data, PanDianDeails keeps its previous value.
                            list = list?.Where(item => item.差异数量 != Decimal.Zero).ToList();

                            if (list != null)
                                PanDianDeails = new ObservableCollection<QueryPanDianDetail>(list);


                            合计信息();
                        }
                    });
                    t.Start();
                }
                return;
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

        /// <summary>
        /// Resets all three totals to zero first, so a missing or empty list shows zeros. For
        /// example, rows with stock 10 and 5, counts 12 and 4, and differences 2 and -1 give totals
        /// 15, 16 and 1.
        /// </summary>
        private void 合计信息()
        {
            dec差异数量 = Decimal.Zero;
            dec库存数量 = Decimal.Zero;
			dec盘点数量 = Decimal.Zero;
			if (PanDianDeails == null || PanDianDeails.Count == Decimal.Zero)
			{
				return;
			}
			else
			{
				dec差异数量 = Frame.DataTypeParse.decimal_from_obj(PanDianDeails.Select(o => o.差异数量).Sum());
				dec库存数量 = Frame.DataTypeParse.decimal_from_obj(PanDianDeails.Select(o => o.库存数量).Sum());
				dec盘点数量 = Frame.DataTypeParse.decimal_from_obj(PanDianDeails.Select(o => o.盘点数量).Sum());
			}
        }
        /// <summary>
        /// Unless approval has started, broadcasts "CancelDianDetailEditor" before the base close
        /// handling runs.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            if (!is审核)
            {
                //删除缓存编辑
                MessagingCenter.Send<PanDianShenHeViewModel>(this, "CancelDianDetailEditor");
            }
            return base.OnEvent_关闭页();
        }
    }
}
