/*
 * Drives a dialog that creates or edits one JiFenDuiXian_Query record. InitializeAsync fills
 * Save_SetJifen and decides whether delete is shown. The save and delete commands send the record,
 * or its 设置ID, to Biz_所有业务.libOut_编辑. If ErrorMessage comes back non-empty, they show it and stop.
 * Otherwise they toast, send "RefreshSetJiFen" and close the dialog.
 */
using Business;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class EditSetJiFenDuiXianViewModel : Frame.ViewModelBase
    {
        #region 字段       
        private Business.JiFenDuiXian_Query _Save_SetJifen;

        private bool _IsShowDelete;
        #endregion

        #region 属性      
        public ICommand SaveJifen_Command
        {
            get
            {
                // A new Command is built each time this property is read.
                return new Command(async (obj) =>
                {
                    var rt = Biz_所有业务.libOut_编辑.Save_JiFen(Save_SetJifen);
                    // On an error the dialog stays open, so the user can correct the values and
                    // save again.
                    if (!string.IsNullOrEmpty(rt.ErrorMessage))
                    {
                        Toast(rt.ErrorMessage);
                        return;
                    }
                    Toast("保存积分设置资料成功");
                    // Listeners subscribed to "RefreshSetJiFen" with this sender type are notified
                    // before the dialog closes.
                    MessagingCenter.Send<EditSetJiFenDuiXianViewModel>(this, "RefreshSetJiFen");
                    await Frame.Service_界面跳转.CloseDialog();
                });
            }
        }

        public ICommand DeleteJifen_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Choosing cancel returns without calling the delete.
                    if (!(await ShowConfirmAsync("确认删除积分设置吗?", "提示", "确认", "取消")))
                    {
                        return;
                    }

                    // Only the 设置ID is sent, so deletion depends on that id alone.
                    var rt = Biz_所有业务.libOut_编辑.Delete_JiFen(Save_SetJifen.设置ID);
                    if (!string.IsNullOrEmpty(rt.ErrorMessage))
                    {
                        Toast(rt.ErrorMessage);
                        return;
                    }
                    Toast("删除积分设置资料成功");
                    MessagingCenter.Send<EditSetJiFenDuiXianViewModel>(this, "RefreshSetJiFen");
                    await Frame.Service_界面跳转.CloseDialog();

                });
            }
        }



        public JiFenDuiXian_Query Save_SetJifen
        {
            get { return _Save_SetJifen; }
            set
            {
                _Save_SetJifen = value;
                this.OnPropertyChanged("Save_SetJifen");
            }
        }

        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set
            {
                _IsShowDelete = value;
                this.OnPropertyChanged("IsShowDelete");
            }
        }
        #endregion

        #region 方法
        public override void InitializeAsync(object obj)
        {
            if (obj != null)
            {
                // A fresh object is filled from the passed record, so edits in the dialog leave
                // the caller's instance unchanged.
                this.Save_SetJifen = new JiFenDuiXian_Query();
                Business.JiFenDuiXian_Query query = obj as Business.JiFenDuiXian_Query;
                this.Save_SetJifen.兑现商品=query.兑现商品;
                this.Save_SetJifen.备注 = query.备注;
                this.Save_SetJifen.消耗积分 = query.消耗积分;
                this.Save_SetJifen.设置ID = query.设置ID;
                // Delete is offered only when an existing record was passed in.
                this.IsShowDelete = true;
            }
            else
            {
                this.Save_SetJifen = new JiFenDuiXian_Query();//初始化为新建的Query
                this.IsShowDelete = false;//隐藏删除按钮
            }
        }
        #endregion
    }
}
