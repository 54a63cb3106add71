/*
 * Loads purchase sheets of one 入库方式 through libIn_查询 and opens them in an editor type chosen by a
 * virtual property; PiaoInTuiHuoViewModel only overrides those two properties to serve purchase
 * returns. Initialisation subscribes to RefreshPiaoIn and loads the list, and closing the page
 * unsubscribes. Editing first reads the full sheet again by its ID and shows any error as a toast
 * instead of opening it.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using static Business.Biz_所有业务;

namespace Stock
{
    /// <summary>
    /// 采购入库票列表（草稿和已审核）；PiaoInTuiHuoViewModel 为采购退货票列表
    /// </summary>
    public class PiaoInViewModel : ViewModelBase
    {
        protected virtual Enum_PiaoIn入库方式 入库方式 { get { return Enum_PiaoIn入库方式.采购入库; } }
        protected virtual Type 编辑票 { get { return typeof(EditPiaoViewModel); } }

        ObservableCollection<Query_PiaoIn> _PiaoIns;
        public ObservableCollection<Query_PiaoIn> PiaoIns { get { return _PiaoIns; } set { _PiaoIns = value; OnPropertyChanged("PiaoIns"); } }

        public ICommand AddPiao_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(编辑票, null, false, Title);
        });

        public ICommand EditPiao_Command => new Command<object>(async (obj) =>
        {
            // Anything other than a Query_PiaoIn row is ignored.
            if (!(obj is Query_PiaoIn q))
                return;
            BizResult<PiaoInZhangInSupplierQuery> piao = libIn_查询.Query_一张采购票(q.入库票ID);
            if (!string.IsNullOrEmpty(piao.ErrorMessage))
            {
                Toast(piao.ErrorMessage);
                return;
            }
            await Service_界面跳转.ShowWindows(编辑票, piao.Result_Data, false, Title);
        });

        public ICommand RefreshPiao_Command => new Command(() =>
        {
            // The query uses fixed arguments: DateTime.MinValue for both dates, state 全部, and page
            // 1 with length 页长. The list therefore holds at most one page of sheets.
            BizResult<IList<Query_PiaoIn>> list = libIn_查询.Query_采购单查询(DateTime.MinValue, DateTime.MinValue, Enum_PiaoInState.全部, 入库方式, 0, "", 1, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(list.ErrorMessage))
            {
                Toast(list.ErrorMessage);
                return;
            }
            // A null result becomes an empty collection, and the whole collection is replaced so
            // the binding sees a single change.
            PiaoIns = new ObservableCollection<Query_PiaoIn>(list.Result_Data ?? new List<Query_PiaoIn>());
        });

        public override void InitializeAsync(object navigationData)
        {
            // Only messages sent with EditPiaoViewModel as the sender type reach this handler.
            MessagingCenter.Subscribe<EditPiaoViewModel>(this, "RefreshPiaoIn", (sender) => RefreshPiao_Command.Execute(null));
            RefreshPiao_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<EditPiaoViewModel>(this, "RefreshPiaoIn");
            return base.OnEvent_关闭页();
        }
    }

    public class PiaoInTuiHuoViewModel : PiaoInViewModel
    {
        protected override Enum_PiaoIn入库方式 入库方式 { get { return Enum_PiaoIn入库方式.采购退货; } }
        protected override Type 编辑票 { get { return typeof(EditPiaoInTuiHuoViewModel); } }
    }
}
