/*
 * Shows and edits the small items of one SmallItemsType, loaded through Biz_所有业务.doc_小资料.
 * InitializeAsync sets DataType from the navigation data and loads the list, so it must run before
 * the commands are used. The create and edit commands open an EditSmallItemViewModel dialog whose
 * close event reloads the list. Deleting also reloads it, so every change ends with a full
 * re-query.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class SmallItemViewModel : ViewModelBase
    {
        private SmallItemsType _DataType;

        public SmallItemsType DataType
        {
            get { return _DataType; }
            set
            {
                _DataType = value;
                OnPropertyChanged("DataType");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<SmallItems> _ItemData;

        public System.Collections.ObjectModel.ObservableCollection<SmallItems> ItemData
        {
            get { return _ItemData; }
            set
            {
                _ItemData = value;
                OnPropertyChanged("ItemData");
            }
        }
        /// <summary>
        /// Each read of this property builds a new Command. Other commands call it through
        /// Execute(null), so the parameter is ignored.
        /// </summary>
        public ICommand RefreshData_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The list is replaced before the query runs, so a query error leaves it empty
                    // rather than stale.
                    ItemData = new System.Collections.ObjectModel.ObservableCollection<SmallItems>();
                    BizResult<IList<SmallItems>> retData = Biz_所有业务.doc_小资料.Query_小资料(DataType, "");
                    if (!string.IsNullOrEmpty(retData.ErrorMessage))
                    {
                        Toast(retData.ErrorMessage);
                        return;
                    }
                    // A null or empty result leaves the new collection empty.
                    if (retData.Result_Data != null && retData.Result_Data.Count > 0)
                    {
                        ToolHepler.AddRange(ItemData, retData.Result_Data);
                    }
                });
            }
        }

        public ICommand CreateNewSmallItem_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The new item takes DataType's string form as its second constructor
                    // argument. The dialog title uses that same string.
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditSmallItemViewModel), new SmallItems("", DataType.ToString()), "新建" + DataType.ToString(), false)
                        .Event_CloseWindow += Event_RefreshSmallItem;
                });
            }
        }

        public ICommand QuerySmallItemDetail_Command
        {
            get
            {
                return new Command(async (obj) =>
                {

                    // The parameter is cast directly, so it must be a SmallItems. Only its MainID
                    // is used to fetch the full record for editing.
                    BizResult<SmallItems> retData = Biz_所有业务.doc_小资料.Query_小资料detail(((SmallItems)obj).MainID);
                    if (!string.IsNullOrEmpty(retData.ErrorMessage))
                    {
                        Toast(retData.ErrorMessage);
                        return;
                    }
                    if (retData.Result_Data == null)
                    {
                        return;
                    }

                    Service_界面跳转.ShowDialog(TitleView, typeof(EditSmallItemViewModel), retData.Result_Data, "修改" + DataType.ToString(), false)
                        .Event_CloseWindow += Event_RefreshSmallItem;
                });
            }
        }

        public ICommand DeleteSmallItem_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // This uses a soft cast, so a null or non-SmallItems parameter does nothing.
                    SmallItems deleteSmall = (obj as SmallItems);
                    if (deleteSmall == null)
                    {
                        return;
                    }

                    // Choosing the cancel button returns before any delete call is made.
                    if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                    {
                        return;
                    }

                    BizResult<bool> retData = Biz_所有业务.doc_小资料.Delete_小资料(deleteSmall.MainID);
                    if (!string.IsNullOrEmpty(retData.ErrorMessage))
                    {
                        Toast(retData.ErrorMessage);
                        return;
                    }

                    // After a successful delete, the whole list is reloaded instead of the item
                    // being removed locally.
                    RefreshData_Command.Execute(null);
                });
            }
        }

        public override void InitializeAsync(object navigationData)
        {
            // The navigation data must be a SmallItemsType, otherwise the cast throws before
            // anything loads.
            DataType = (SmallItemsType)navigationData;
            RefreshData_Command.Execute(null);
        }

        /// <summary>
        /// This handler is attached to the create and edit dialogs, so closing either one reloads
        /// the list.
        /// </summary>
        private void Event_RefreshSmallItem(object obj)
        {
            RefreshData_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            return base.OnEvent_关闭页();
        }
    }
}
