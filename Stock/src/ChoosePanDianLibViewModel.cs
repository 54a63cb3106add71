/*
 * Loads the warehouses not yet counted for one stocktake sheet. On a pick it closes the dialog and
 * broadcasts the sheet ID and the chosen warehouse ID as a Result.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 选择本盘点单要盘点的仓库（参数：盘点单ID）；选中后以 "ChoosePanDianLib" 交回
    /// </summary>
    public class ChoosePanDianLibViewModel : ViewModelBase
    {
        public class Result
        {
            public int 盘点单ID { get; set; }
            public int 仓库ID { get; set; }
        }

        private IList<Lib> _Libs;
        public IList<Lib> Libs { get { return _Libs; } set { _Libs = value; OnPropertyChanged("Libs"); } }

        int 盘点单ID;

        public override void InitializeAsync(object obj)
        {
            // The argument must be a boxed int; anything else throws on the cast.
            盘点单ID = (int)obj;
            var result = Biz_所有业务.doc_仓库.Query_盘点单未盘仓库(盘点单ID);
            // On a non-empty error message the message is shown and Libs is left unset, so no
            // warehouses are listed.
            if (result.ErrorMessage != "")
            {
                Toast(result.ErrorMessage);
                return;
            }
            Libs = result.Result_Data;
        }

        public ICommand SelectLib_Command => new Command<Lib>(async (lib) =>
        {
            if (lib == null)
                return;
            await Service_界面跳转.CloseDialog();
            MessagingCenter.Send<ChoosePanDianLibViewModel, Result>(this, "ChoosePanDianLib", new Result { 盘点单ID = 盘点单ID, 仓库ID = lib.仓库ID });
        });
    }
}
