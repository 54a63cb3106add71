/*
 * Lists the several stocktake detail rows found by one search. When the user picks one, it closes
 * this dialog and opens the quantity-entry dialog for that row in add mode.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 搜到多个商品时选择一个，再输入它的盘点数量
    /// </summary>
    public class ChoosePanDianDetailViewModel : ViewModelBase
    {
        private IList<QueryPanDianDetail> _PanDianDeails;
        public IList<QueryPanDianDetail> PanDianDeails { get { return _PanDianDeails; } set { _PanDianDeails = value; OnPropertyChanged("PanDianDeails"); } }

        public override void InitializeAsync(object obj)
        {
            // The navigation argument must be a list of QueryPanDianDetail. Any other object
            // leaves the list null.
            PanDianDeails = obj as IList<QueryPanDianDetail>;
        }

        public ICommand Select_Command => new Command<QueryPanDianDetail>(async (detail) =>
        {
            if (detail == null)
                return;
            await Service_界面跳转.CloseDialog();
            Service_界面跳转.ShowDialog(TitleView, typeof(EditPandianGoodsViewModel), new EditPandianGoodsViewModel.EditGoodsTypeData(detail, EditPandianGoodsViewModel.EditGoodsType.新增), "");
        });
    }
}
