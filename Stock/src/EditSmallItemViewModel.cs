/*
 * Backs a dialog that edits one SmallItems record. InitializeAsync takes the record passed in and
 * derives IsShowDelete from its MainID. The save and delete commands call the business layer. On
 * success, each command broadcasts a payload-free MessagingCenter message and closes the dialog. A
 * business error shows a toast and leaves the dialog open for correction.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 编辑一条小资料（所属区域、供应商分类……），保存或删除后通知打开它的界面
    /// </summary>
    public class EditSmallItemViewModel : ViewModelBase
    {
        private SmallItems _smallItem;
        public SmallItems smallItem
        {
            get { return _smallItem; }
            set
            {
                _smallItem = value;
                OnPropertyChanged("smallItem");
            }
        }

        private bool _IsShowDelete;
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
        /// A fresh Command is built on every read of this property. A non-empty ErrorMessage in the
        /// result means the save failed.
        /// </summary>
        public ICommand SaveSmallItem_Command => new Command(async (obj) =>
        {
            BizResult<bool> result = Biz_所有业务.doc_小资料.Save_小资料(smallItem);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The message has no payload, so subscribers must match this sender type and the text
            // exactly.
            MessagingCenter.Send(this, "SaveSmallItem");
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteSmallItem_Command => new Command(async (obj) =>
        {
            // Cancelling the confirmation leaves the record untouched and the dialog open.
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
            {
                return;
            }
            BizResult<bool> result = Biz_所有业务.doc_小资料.Delete_小资料(smallItem.MainID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // Sent only after a successful delete, and before the dialog closes.
            MessagingCenter.Send(this, "DeleteSmallItem");
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            // 新建时传入只有类别的 SmallItems（MainID 为 0）
            smallItem = (SmallItems)navigationData;
            // A new item arrives with MainID 0, which gives false and hides delete. An existing
            // item, for example MainID 7, gives true.
            IsShowDelete = smallItem.MainID != 0;
        }
    }
}
