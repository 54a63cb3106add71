/*
 * Drives a two-level goods-category screen. A refresh command loads all categories from the
 * business layer, turns each three-character code into a top-level entry, and files each
 * six-character code under the entry whose code equals its first three characters. Selecting a
 * top-level entry copies its children into the second-level list and clears the child selection,
 * while selecting a child only records it. Add and edit open the edit dialog with whichever
 * selection applies, and both the toolbar buttons and the menu overrides lead to these commands.
 * InitializeAsync creates the lists, runs the first refresh and subscribes to the
 * "RefreshGoodsType" message from EditGoodsClassViewModel, which reloads the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Business;
using Frame;

namespace Stock
{
    public class GoodsClassManagerViewModel : ViewModelBase
    {
        #region 属性

        private ObservableCollection<ObservableCollection<GoodsTypeQuery>> _GoodsTypeDatas;
        public ObservableCollection<ObservableCollection<GoodsTypeQuery>> GoodsTypeDatas
        {
            get { return _GoodsTypeDatas; }
            set
            {
                _GoodsTypeDatas = value;
                OnPropertyChanged("GoodsTypeDatas");
            }
        }

        /// <summary>
        /// Top-level entries, each pairing a parent row with its own child collection; refresh
        /// empties and refills this same collection.
        /// </summary>
        private ObservableCollection<GoodsType上级> _Items_上级分类;
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged("Items_上级分类");
            }
        }

        /// <summary>
        /// Children of the selected top-level entry; refresh sets it to null, and the selection
        /// command recreates it.
        /// </summary>
        private ObservableCollection<GoodsTypeQuery> _Items_下级分类;
        public ObservableCollection<GoodsTypeQuery> Items_下级分类
        {
            get { return _Items_下级分类; }
            set
            {
                _Items_下级分类 = value;
                OnPropertyChanged("Items_下级分类");
            }
        }

        private GoodsType上级 _SelectNow_上级分类;
        public GoodsType上级 SelectNow_上级分类
        {
            get { return _SelectNow_上级分类; }
            set
            {
                _SelectNow_上级分类 = value;
                OnPropertyChanged("SelectNow_上级分类");
            }
        }

        private GoodsTypeQuery _SelectNow_下级分类;
        public GoodsTypeQuery SelectNow_下级分类
        {
            get { return _SelectNow_下级分类; }
            set
            {
                _SelectNow_下级分类 = value;
                OnPropertyChanged("SelectNow_下级分类");
            }
        }
        #endregion

        #region 命名

        public ICommand AddGoodsClass_Command
        {
            // Each read builds a new Command, so the toolbar button and the menu override hold
            // separate instances with the same behaviour.
            get
            {
                return new Command(async (obj) =>
                {
                    // With nothing selected the dialog receives null, otherwise the selected
                    // entry's parent 分类ID.
                    if (SelectNow_上级分类 == null)
                    {
                        Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), null, "新增商品分类", false);
                    }
                    else
                    {
                        Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), SelectNow_上级分类.父级分类.分类ID, "新增商品分类", false);
                    }
                });
            }
        }

        public ICommand EditGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {

                    // A selected child wins; otherwise the whole GoodsType上级 wrapper is passed, so
                    // the editor receives one of two parameter types.
                    if (SelectNow_下级分类 != null)
                    {
                        Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), SelectNow_下级分类, "编辑商品分类", false);
                    }
                    else
                    {
                        if (SelectNow_上级分类 == null)
                        {
                            Toast("请选择要编辑的商品分类！");
                            return;
                        }
                        Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), SelectNow_上级分类, "编辑商品分类", false);

                    }

                });
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Dropped because it holds children of entries that the rebuild below
                    // replaces.
                    Items_下级分类 = null;
                    if (Items_上级分类 == null)
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    // Emptied before querying, so an error or empty result leaves the top list
                    // empty and only the toast explains why.
                    Items_上级分类.Clear();
                    var list = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(list.ErrorMessage))
                    {
                        Toast(list.ErrorMessage);
                        return;
                    }

                    if (list.Result_Data == null || list.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }

                    ObservableCollection<GoodsTypeQuery> res = new ObservableCollection<GoodsTypeQuery>();
                    ToolHepler.AddRange(res, list.Result_Data);
                    // First pass: only codes of exactly three characters become top-level entries,
                    // e.g. "001".
                    foreach (var item in res)
                    {
                        if (item.分类编号.Length == 3)
                        {
                            var model = new GoodsType上级();
                            model.父级分类 = item;
                            model.子级分类 = new ObservableCollection<GoodsTypeQuery>();

                            Items_上级分类.Add(model);
                        }
                    }

                    // Runs after every parent exists, so row order does not matter: "001002" goes
                    // under "001". Codes of other lengths, or six-character codes without a
                    // matching parent, appear nowhere, and a child is added to every entry sharing
                    // its prefix.
                    foreach (var item in res)
                    {
                        if (item.分类编号.Length == 6)
                        {
                            foreach (var model in Items_上级分类)
                            {
                                var strs = item.分类编号.Substring(0, 3);
                                if (model.父级分类.分类编号.Equals(strs))
                                {
                                    model.子级分类.Add(item);
                                }
                            }
                        }
                    }
                });
            }
        }


        public ICommand SelectedSuperior_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Recreated if refresh nulled it, then cleared and refilled in place so bound
                    // views keep the same collection.
                    if (Items_下级分类 == null)
                        Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();
                    Items_下级分类.Clear();

                    // Cleared first so a later edit cannot target a child of the previously
                    // selected parent.
                    SelectNow_下级分类 = null;
                    // The parameter must be a GoodsType上级; any other type makes the cast throw.
                    SelectNow_上级分类 = (GoodsType上级)obj;
                    ToolHepler.AddRange(Items_下级分类, SelectNow_上级分类.子级分类);
                });
            }
        }
        /// <summary>
        /// 选中节点
        /// </summary>
        public ICommand SelectedChildren_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    SelectNow_下级分类 = (GoodsTypeQuery)obj;

                });
            }
        }
        #endregion

        #region 构造函数
        public GoodsClassManagerViewModel()
        {
            // Toolbar order is add, then edit.
            MenubtnLists.Add(new Menubtn("jiahao.png", true, AddGoodsClass_Command));
            MenubtnLists.Add(new Menubtn("pencil.png", true, EditGoodsClass_Command));
        }
        #endregion

        #region 方法
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);

            this.IsShowCreate = true;
            this.IsShowEdit = true;

            // Created before the refresh, which otherwise sets up the top list itself; the
            // subscription comes last.
            Items_上级分类 = new ObservableCollection<GoodsType上级>();
            Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();


            RefreshGoodsClass_Command.Execute(null);

            do_注册消息订阅();
        }
        #endregion

        #region 消息事件
        void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType");
        }
        void do_注册消息订阅()
        {
            MessagingCenter.Subscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType", (EditGoodsClassViewModel sender) =>
            {
                // Every message reruns the full refresh, which also empties the child list until a
                // parent is selected again.
                RefreshGoodsClass_Command.Execute(null);
            });
        }
        #endregion

        #region 菜单事件
        /// <summary>
        /// Routes the menu action to the same command; the null parameter is ignored because that
        /// command reads only the current selections.
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            AddGoodsClass_Command.Execute(null);
        }

        public override void OnEvent_执行编辑命令()
        {
            EditGoodsClass_Command.Execute(null);
        }
        #endregion
    }
}
