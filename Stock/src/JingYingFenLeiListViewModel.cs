/*
 * Lists the business categories of one type and opens the income-or-expense window for the
 * category tapped. InitializeAsync maps the incoming type onto 收入 or 支出 and then queries the
 * categories. A null or non-enum argument defaults to 收入.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 记收入/记支出：先选经营分类，再记账（IncomeOrPayViewModel）
    /// </summary>
    public class JingYingFenLeiListViewModel : ViewModelBase
    {
        ObservableCollection<JingYingFenLei> _JingYingFenLeis;
        public ObservableCollection<JingYingFenLei> JingYingFenLeis { get { return _JingYingFenLeis; } set { _JingYingFenLeis = value; OnPropertyChanged("JingYingFenLeis"); } }

        public ICommand Select_Command => new Command(async obj =>
        {
            if (obj == null)
                return;
            // Passes the tapped category as navigation data and reuses this page's Title for the
            // new window.
            await Service_界面跳转.ShowWindows(typeof(IncomeOrPayViewModel), obj, false, Title);
        });

        public override void InitializeAsync(object navigationData)
        {
            // For example, a null argument gives 收入.
            var type = navigationData is JingYingFenLeiType t ? t : JingYingFenLeiType.收入;
            // 首页按钮传入 JingYingShouRu / JingYingFenvelioChu
            if (type == JingYingFenLeiType.JingYingShouRu) type = JingYingFenLeiType.收入;
            // Any other value, such as 支出 itself, passes through unchanged to the query.
            if (type == JingYingFenLeiType.JingYingFenvelioChu) type = JingYingFenLeiType.支出;
            BizResult<IList<JingYingFenLei>> result = Biz_所有业务.finance_资金管理.Query_经营分类(type, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // A null result list becomes an empty collection, so the list always has something to
            // bind.
            JingYingFenLeis = new ObservableCollection<JingYingFenLei>(result.Result_Data ?? new List<JingYingFenLei>());
        }
    }
}
