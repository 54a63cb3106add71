/*
 * View model for a dialog that redeems a customer's points against a chosen redemption setting.
 * InitializeAsync receives a Customer, keeps its ID and points balance, loads the available
 * settings and preselects the first. JiFenChanged_Command recomputes the points to be used from
 * the selected setting and quantity. SaveJiFenDuiXian_Command submits the redemption with the
 * current operator's name, then broadcasts a refresh message and closes the dialog. Cancel closes
 * the dialog without saving.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 积分兑现信息项目访问模型
    /// </summary>
    public class JiFenDuiXianViewModel : ViewModelBase
    {
        ObservableCollection<JiFenDuiXian_Query> _JiFenDuiXians;
        JiFenDuiXian_Query _JiFenDuiXian_Now;
        int _CustomerID;
        decimal _兑现数量;
        decimal _顾客积分;
        decimal _使用积分;
        string _备注;
        #region 全局变量
        /// <summary>
        /// 积分兑现信息集合
        /// </summary>
        public ObservableCollection<JiFenDuiXian_Query> JiFenDuiXians
        {
            get { return _JiFenDuiXians; }
            set
            {
                _JiFenDuiXians = value;
                OnPropertyChanged("JiFenDuiXians");
            }
        }
        /// <summary>
        /// 当前选中的兑现设置
        /// </summary>
        public JiFenDuiXian_Query JiFenDuiXian_Now
        {
            get { return _JiFenDuiXian_Now; }
            set
            {
                _JiFenDuiXian_Now = value;
                OnPropertyChanged("JiFenDuiXian_Now");
            }
        }
        /// <summary>
        /// 兑现的顾客ID
        /// </summary>
        public int CustomerID
        {
            get { return _CustomerID; }
            set
            {
                _CustomerID = value;
                OnPropertyChanged("CustomerID");
            }
        }
        /// <summary>
        /// 兑现数量
        /// </summary>
        public decimal 兑现数量
        {
            get { return _兑现数量; }
            set
            {
                _兑现数量 = value;
                OnPropertyChanged("兑现数量");
            }
        }

        /// <summary>
        /// 顾客积分
        /// </summary>
        public decimal 顾客积分
        {
            get { return _顾客积分; }
            set
            {
                _顾客积分 = value;
                OnPropertyChanged("顾客积分");
            }
        }

        /// <summary>
        /// 使用积分
        /// </summary>
        public decimal 使用积分
        {
            get { return _使用积分;}
            set
            {
                _使用积分 = value;
                OnPropertyChanged("使用积分");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }
        #endregion


        #region 命令
        /// <summary>
        /// 兑现设置改变命令
        /// </summary>
        public ICommand JiFenChanged_Command
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(async obj =>
                {
                    // With no setting selected, 使用积分 keeps its previous value.
                    if (JiFenDuiXian_Now == null) return;
                    // For example, a setting costing 50 points with 兑现数量 3 gives 150. This runs
                    // only when the command executes, so setting 兑现数量 alone leaves 使用积分 unchanged.
                    使用积分 = JiFenDuiXian_Now.消耗积分 * 兑现数量;
                });
            }
        }
        /// <summary>
        /// 保存积分兑现命令
        /// </summary>
        public ICommand SaveJiFenDuiXian_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    // 兑现数量 is a decimal, so 0.5 is rejected here while 1.5 passes.
                    if (兑现数量 < 1)
                    {
                        Toast("兑现数量不能小于1");
                        return;
                    }
                    // Unlike the quantity check, a missing selection returns without any message
                    // to the user.
                    if (JiFenDuiXian_Now == null) return;

                    // Only the customer ID, setting ID, quantity, remark and operator name are
                    // sent; the displayed 使用积分 is not passed in.
                    var newResult = Biz_所有业务.libOut_编辑.ShenHe_积分兑现(CustomerID, JiFenDuiXian_Now.设置ID, 兑现数量
                       , 备注, Biz_操作员和权限.Instance.nowOperator.姓名);
                    // A non-empty ErrorMessage marks failure; the dialog then stays open so the
                    // user can correct input.
                    if (!string.IsNullOrEmpty(newResult.ErrorMessage))
                    {
                        Toast(newResult.ErrorMessage);
                        return;
                    }


                    // The message goes out before the dialog closes so subscribers listening for
                    // "RefreshJiFenGuanLi" can reload their data.
                    MessagingCenter.Send(this, "RefreshJiFenGuanLi");
                    await Service_界面跳转.CloseDialog();
                });
            }
        }
        /// <summary>
        /// 取消积分兑现命令
        /// </summary>
        public ICommand CancelJiFenDuiXian_Command
        {
            get
            {
                return new Command(async obj =>
                {
                    await Service_界面跳转.CloseDialog();
                });
            }
        }
        #endregion
        /// <summary>
        /// 参数实体：Customer
        /// </summary>
        /// <param name="obj"></param>
        public override void InitializeAsync(object obj)
        {
            if (obj == null)
            {
                Toast("数据为空，请重新打开窗口");
                return;
            }

            CustomerID = (obj as Customer).顾客ID;
            顾客积分 = (obj as Customer).积分;
            // The collection is replaced before querying, so a failed query leaves an empty list
            // rather than stale entries.
            JiFenDuiXians = new ObservableCollection<JiFenDuiXian_Query>();

            // An empty string is passed as the query argument.
            var queryResult = Biz_所有业务.libOut_查询.Query_JiFen("");
            if (!string.IsNullOrEmpty(queryResult.ErrorMessage))
            {
                Toast(queryResult.ErrorMessage);
                return;
            }
            // A null or empty result leaves the collection empty without reporting an error.
            if (!(queryResult.Result_Data == null || queryResult.Result_Data.Count == 0))
            {
                JiFenDuiXians.AddRange(queryResult.Result_Data);
            }

            // When no settings were loaded, FirstOrDefault yields null, which makes both the
            // change and save commands return early.
            JiFenDuiXian_Now = JiFenDuiXians.FirstOrDefault();
        }
    }
}
