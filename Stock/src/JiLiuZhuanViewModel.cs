/*
 * Records a transfer between two asset accounts in a dialog. InitializeAsync sets today's date and
 * loads all accounts for both pickers, leaving both sides unselected. Save requires two different
 * accounts and a non-zero amount. It builds a JiLiuZhuan with the current operator's name and
 * saves it, then broadcasts RefreshZiJinGuanLi and closes the dialog.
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
    /// <summary>
    /// 记流转：资金从一个账户转到另一个账户（小窗口）
    /// </summary>
    public class JiLiuZhuanViewModel : ViewModelBase
    {
        ObservableCollection<Finance_ZiChan> _资产s;
        public ObservableCollection<Finance_ZiChan> 资产s { get { return _资产s; } set { _资产s = value; OnPropertyChanged("资产s"); } }
        Finance_ZiChan _从资产;
        public Finance_ZiChan 从资产 { get { return _从资产; } set { _从资产 = value; OnPropertyChanged("从资产"); } }
        Finance_ZiChan _到资产;
        public Finance_ZiChan 到资产 { get { return _到资产; } set { _到资产 = value; OnPropertyChanged("到资产"); } }
        DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged("日期"); } }
        decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged("金额"); } }
        string _经办人;
        public string 经办人 { get { return _经办人; } set { _经办人 = value; OnPropertyChanged("经办人"); } }
        string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged("备注"); } }

        public ICommand Save_Command => new Command(async obj =>
        {
            if (从资产 == null || 到资产 == null)
            {
                Toast("请选择账户");
                return;
            }
            // Accounts are compared by 资产分类ID, so two entries with the same ID count as the same
            // account.
            if (从资产.资产分类ID == 到资产.资产分类ID)
            {
                Toast("转出和转入账户不能相同");
                return;
            }
            // Only zero is refused; a negative amount passes.
            if (金额 == 0)
            {
                Toast("金额不能为零");
                return;
            }
            var item = new JiLiuZhuan
            {
                从资产分类ID = 从资产.资产分类ID,
                到资产分类ID = 到资产.资产分类ID,
                日期 = 日期,
                金额 = 金额,
                经办人 = 经办人,
                操作员 = Biz_操作员和权限.Instance.nowOperator.姓名,
                备注 = 备注
            };
            var result = Biz_所有业务.finance_资金管理.Save_记流转(item);
            // A non-empty ErrorMessage means the transfer was not saved; the dialog stays open.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            Toast("保存成功");
            MessagingCenter.Send(this, "RefreshZiJinGuanLi");
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            // The date part only, with the time at midnight.
            日期 = DateTime.Now.Date;
            BizResult<IList<Finance_ZiChan>> result = Biz_所有业务.finance_资金管理.Query_资产(ZiChanType.全部, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // A null result list becomes an empty collection, so both pickers always have a list
            // to bind.
            资产s = new ObservableCollection<Finance_ZiChan>(result.Result_Data ?? new List<Finance_ZiChan>());
        }
    }
}
