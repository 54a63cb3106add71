/*
 * Records one income or expense entry. InitializeAsync takes the business category chosen on the
 * previous page, sets the date to today and loads all asset accounts, preselecting the first one.
 * Save checks for an account and a non-zero amount, then builds a JiShouRuZhiChu with the current
 * operator's name and saves it. On success it broadcasts RefreshZiJinGuanLi and closes two
 * windows.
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
    /// 记一笔收入或支出（经营分类由 JingYingFenLeiListViewModel 选定）
    /// </summary>
    public class IncomeOrPayViewModel : ViewModelBase
    {
        /// <summary>
        /// Set from navigationData with an as-cast, so it is null if anything other than a
        /// JingYingFenLei is passed.
        /// </summary>
        JingYingFenLei _经营分类;
        public JingYingFenLei 经营分类 { get { return _经营分类; } set { _经营分类 = value; OnPropertyChanged("经营分类"); } }
        ObservableCollection<Finance_ZiChan> _资产s;
        public ObservableCollection<Finance_ZiChan> 资产s { get { return _资产s; } set { _资产s = value; OnPropertyChanged("资产s"); } }
        Finance_ZiChan _资产_Now;
        public Finance_ZiChan 资产_Now { get { return _资产_Now; } set { _资产_Now = value; OnPropertyChanged("资产_Now"); } }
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
            if (资产_Now == null)
            {
                Toast("请选择账户");
                return;
            }
            // Only zero is rejected; a negative amount passes this check.
            if (金额 == 0)
            {
                Toast("金额不能为零");
                return;
            }
            var item = new JiShouRuZhiChu
            {
                经营分类ID = 经营分类.经营分类ID,
                资产分类ID = 资产_Now.资产分类ID,
                日期 = 日期,
                金额 = 金额,
                经办人 = 经办人,
                操作员 = Biz_操作员和权限.Instance.nowOperator.姓名,
                备注 = 备注
            };
            var result = Biz_所有业务.finance_资金管理.Save_记收入支出(item);
            // A non-empty ErrorMessage means the save failed; the toast shows it and the page
            // stays open.
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            Toast("保存成功");
            MessagingCenter.Send(this, "RefreshZiJinGuanLi");
            // 关闭本页和经营分类选择页
            await Service_界面跳转.CloseWindows();
            await Service_界面跳转.CloseWindows();
        });

        public override void InitializeAsync(object navigationData)
        {
            经营分类 = navigationData as JingYingFenLei;
            // The date part only, with the time at midnight.
            日期 = DateTime.Now.Date;
            BizResult<IList<Finance_ZiChan>> result = Biz_所有业务.finance_资金管理.Query_资产(ZiChanType.全部, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // A null result list becomes an empty collection, so the picker always has a list to
            // bind.
            资产s = new ObservableCollection<Finance_ZiChan>(result.Result_Data ?? new List<Finance_ZiChan>());
            // With no accounts, 资产_Now stays null and Save asks the user to choose one.
            if (资产s.Count > 0) 资产_Now = 资产s[0];
        }
    }
}
