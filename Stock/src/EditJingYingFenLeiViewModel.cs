/*
 * Backs a dialog that edits or creates one Business.JingYingFenLei record through bound
 * properties. InitializeAsync fills those properties either from an existing record, which shows
 * delete, or from a JingYingFenLeiType, which starts a new record with delete hidden. The save
 * command copies the properties into a fresh JingYingFenLei for Save_经营分类, and the delete command
 * asks for confirmation and then calls Delete_经营分类 with the ID. On success both commands show a
 * toast, set the return value from 收入或支出 and close the dialog; on an error they show a toast with
 * the message and leave the dialog open.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

using Frame;

namespace Stock
{
    public class EditJingYingFenLeiViewModel:ViewModelBase
    {
        private string _收入或支出;
        private int _经营分类ID;
        private string _名称;
        private string _备注;
        /// <summary>
        /// Held as an int for binding; InitializeAsync sets only 0 or 1, and save maps it back to
        /// the "否"/"是" strings.
        /// </summary>
        private int _是否统计为费用;
        private bool _IsShowDelete;

        public ICommand Save_经营分类_Command
        {
            get
            {
                return new Command (async (obj) => {
                    Business.JingYingFenLei temp = new Business.JingYingFenLei ();
                    temp.经营分类ID = this.经营分类ID;
                    temp.名称 = this.名称;
                    temp.备注 = this.备注;
                    temp.收入或支出=this.收入或支出;
                    // Only 0 becomes "否"; any other value, such as 1 or 2, becomes "是".
                    temp.是否统计为费用 = this.是否统计为费用 == 0 ? "否" : "是";
                    Business.BizResult<Boolean> result 
                        = Business.Biz_所有业务.finance_资金管理.Save_经营分类 (temp);
                    // A non-empty ErrorMessage counts as failure, so no return value is set and
                    // the dialog stays open for another try.
                    if (!string.IsNullOrEmpty (result.ErrorMessage)) {
                        this.Toast (result.ErrorMessage);
                        return;
                    }
                    this.Toast ("保存成功");
                    // If 收入或支出 matches neither "收入" nor "支出", no return value is set but the
                    // dialog still closes.
                    if (this.收入或支出.Equals ("收入")) {
                        this.SetReturnValue (Business.JingYingFenLeiType.收入);

                    } else if (this.收入或支出.Equals ("支出")) {
                        this.SetReturnValue (Business.JingYingFenLeiType.支出);
                    }
                    await Service_界面跳转.CloseDialog();
                });
            }
        }


        public ICommand Delete_经营分类_Command
        {
            get
            {
                return new Command (async (obj) => {
                    // Cancelling returns false, so nothing is deleted and the dialog stays open.
                    bool flag = await this.ShowConfirmAsync("确认删除此经营分类吗?","提示","确认","取消");
                    if (!flag) {
                        return;
                    }
                    Business.BizResult<Boolean> result 
                    = Business.Biz_所有业务.finance_资金管理.Delete_经营分类 (this.经营分类ID);
                    if (!string.IsNullOrEmpty (result.ErrorMessage)) {
                        this.Toast (result.ErrorMessage);
                        return;
                    }
                    this.Toast ("删除成功");
                    if (this.收入或支出.Equals ("收入")) {
                        this.SetReturnValue (Business.JingYingFenLeiType.收入);

                    } else if (this.收入或支出.Equals ("支出")) {
                        this.SetReturnValue (Business.JingYingFenLeiType.支出);
                    }
                    await Service_界面跳转.CloseDialog();
                });
            }
        }
        public  string 收入或支出 
        {
            get { return _收入或支出; }
            set
            {
                _收入或支出 = value;
                OnPropertyChanged("收入或支出");
            }
        }

        public int 经营分类ID 
        {
            get { return _经营分类ID; }
            set
            {
                _经营分类ID = value;
                OnPropertyChanged("经营分类ID");
            }
        }

        public string 名称 
        {
            get { return _名称; }
            set
            {
                _名称 = value;
                OnPropertyChanged("名称");
            }
        }

        public string 备注 
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        public int 是否统计为费用 
        {
            get { return _是否统计为费用; }
            set
            {
                _是否统计为费用 = value;
                OnPropertyChanged("是否统计为费用");
            }
        }

        /// <summary>
        /// True only when InitializeAsync received an existing record, since only a saved record
        /// can be deleted.
        /// </summary>
        public bool IsShowDelete 
        {
            get { return _IsShowDelete; }
            set
            {
                _IsShowDelete = value;
                OnPropertyChanged("IsShowDelete");
            }
        }

        /// <summary>
        /// Matches on the exact runtime type, so obj must not be null, and any other type leaves
        /// every property unchanged.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            if (obj.GetType().Equals(typeof(Business.JingYingFenLei)))
            {
                this.IsShowDelete = true;
                this.收入或支出 = ((Business.JingYingFenLei)obj).收入或支出;
                // "是" gives 1 and any other string gives 0.
                this.是否统计为费用 = ((Business.JingYingFenLei)obj).是否统计为费用.Equals("是") ? 1 : 0;
                this.名称 = ((Business.JingYingFenLei)obj).名称;
                this.备注 = ((Business.JingYingFenLei)obj).备注;
                this.经营分类ID = ((Business.JingYingFenLei)obj).经营分类ID;

            }
            else if (obj.GetType().Equals(typeof(Business.JingYingFenLeiType)))
            {
                // For a new record, 经营分类ID keeps its default of 0 unless it was set earlier, and
                // that 0 is what save sends.
                this.IsShowDelete = false;
                // The enum name with "分类" removed; for the member 收入, ToString gives "收入", and
                // Replace leaves it unchanged.
                this.收入或支出 = ((Business.JingYingFenLeiType)obj).ToString().Replace("分类", "");
            }
        } 
    }
}
