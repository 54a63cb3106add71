/*
 * Shows totals for the current query and supplies this page's extra menu. The menu's first entry
 * runs the totals command, which queries totals with the same dates, warehouse, state and product
 * as the list and lists them in an action sheet. The second entry opens the column chooser with
 * the saved columns. Closing the page drops the column-selection subscription made during
 * initialization.
 */
using System.Windows.Input;
using Business;
using Frame;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Stock
{
    public partial class QueryZhangOutOrderDetailViewModel : ListViewModelBase
    {
        public ICommand RefreshPiaoHeJi_Command
        {
            get
            {
                return new Command<object>((object info) =>
                {
                    RefreshPiaoHeJiAsync(info);
                });
            }
        }
        //显示票合计
        void RefreshPiaoHeJiAsync(object obj)
        {
            // queryParameter is only set when navigation passed an InitParameter; without it there
            // is nothing to total.
            if (queryParameter == null)
            {
                return;
            }
            var 票状态 = queryParameter.票状态;
            var 返回值 = Biz_所有业务.libOut_订单.Query_销售订单汇总明细_合计(queryParameter.开始日期, queryParameter.结束日期, queryParameter.仓库ID, 票状态,queryParameter.商品ID);
            // A non-empty error message is toasted and Result_Data is not read.
            if (!string.IsNullOrEmpty(返回值.ErrorMessage))
            {
                Toast(返回值.ErrorMessage);
                return;
            }
            // "0.##" drops trailing zeros: 12.50 shows as 12.5, 3 shows as 3.
            var 总数量 = "总数量：" + 返回值.Result_Data.总数量.ToString("0.##");
            var 记录数 = "记录数：" + 返回值.Result_Data.记录数.ToString("0.##");
            var 订单金额 = "订单金额：" + 返回值.Result_Data.订单金额.ToString("0.##");
            ActionSheet(this.TitleView, "合计信息", new ActionSheetOption[] { new ActionSheetOption(总数量), new ActionSheetOption(记录数), new ActionSheetOption(订单金额) });
        }


        #region 扩展功能菜单

        public override void OnEvent_请求弹出菜单列表()
        {
            Service_对话框.ActionSheet(this.GetType(), "",
                 new Acr.UserDialogs.ActionSheetOption("合计信息", () =>
                 {
                     RefreshPiaoHeJi_Command.Execute(null);
                 }),
                 new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
                 {
                     OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
                 }));//自定义列
        }

        #endregion

        #region 扩展功能属性及方法

        //当页已经关闭
        public override bool OnEvent_关闭页()
        {
            // Same message name and type pair as the subscription in InitializeAsync, so this page
            // stops reacting after it closes.
            MessagingCenter.Unsubscribe<Frame.SelectedColumn, string>(this, "SelectDgvColumn");
            return base.OnEvent_关闭页();

        }
        #endregion
    }
}
