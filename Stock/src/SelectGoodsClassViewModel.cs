/*
 * Drives a two-level goods category picker dialog. A refresh loads every category, makes a parent
 * group for each 3-character code, and attaches each 6-character code to the parent whose code
 * matches its first three characters. Choosing a parent fills the child list. Confirming sends the
 * chosen child, or the parent's own category when no child is chosen, through MessagingCenter
 * under the key from the navigation data, then closes the dialog. Add and edit open the edit
 * dialog, and a "RefreshGoodsType" message from EditGoodsClassViewModel reloads the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class SelectGoodsClassViewModel : ViewModelBase
    {

        #region 命令

        /// <summary>
        /// 新增商品分类
        /// </summary>
        public ICommand AddGoodsClass_Command
        {
            // Each read of this getter builds a new Command, so the menu button and the title bar
            // event run separate but identical instances.
            get
            {
                return new Command(async (object obj) =>
                {                 
                    if (SelectNow_上级分类 == null)
                    {
                        // With no parent chosen, the edit dialog gets null as navigation data.
                        Service_界面跳转.ShowDialog(TitleView, typeof(EditGoodsClassViewModel), null, "新增商品分类", false);
                    }
                    else
                    {
                        // With a parent chosen, the edit dialog gets that parent's 分类ID as
                        // navigation data, whether or not a child is chosen.
                        Service_界面跳转.ShowDialog(TitleView, typeof(EditGoodsClassViewModel), SelectNow_上级分类.父级分类.分类ID, "新增商品分类", false);
                    }
                });
            }
        }

        /// <summary>
        /// 编辑商品分类
        /// </summary>
        public ICommand EditGoodsClass_Command
        {
            get
            {
                return new Command(async (object obj) =>
                {
                    // A chosen child takes priority over the chosen parent; the toast appears only
                    // when neither is set.
                    if (SelectNow_下级分类 != null)
                    {
                        Service_界面跳转.ShowDialog(TitleView, typeof(EditGoodsClassViewModel), SelectNow_下级分类, "编辑商品分类", false);
                    }
                    else
                        if (SelectNow_上级分类 == null)
                    {
                        Toast("请选择要编辑的商品分类！");
                    }
                    else
                    {
                        Service_界面跳转.ShowDialog(TitleView, typeof(EditGoodsClassViewModel), SelectNow_上级分类, "编辑商品分类", false);
                    }
                });
            }
        }

        /// <summary>
        /// 刷新商品分类
        /// </summary>
        public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async (object obj) =>
                {
                    // Dropping the child list means it is rebuilt only when
                    // SelectedSuperior_Command next runs.
                    Items_下级分类 = null;
                    if (Items_上级分类 == null)
                    {
                        Items_上级分类 = new ObservableCollection<GoodsType上级>();
                    }
                    Items_上级分类.Clear();
                    //查询商品分类
                    BizResult<IList<GoodsTypeQuery>> result = Business.Biz_所有业务.doc_商品.Query_商品分类("");
                    // A non-empty error message stops the load with the parent list already
                    // cleared, so the picker shows nothing.
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }

                    // A null or empty result also ends with an empty parent list.
                    if (result.Result_Data == null || result.Result_Data.Count < 1)
                    {
                        Toast("未能搜索到该商品分类。");
                        return;
                    }


                    ObservableCollection<GoodsTypeQuery> Utypes = new ObservableCollection<GoodsTypeQuery>();
                    ToolHepler.AddRange(Utypes, result.Result_Data);


                    // The first pass creates every parent before any child is attached, so the
                    // order of the query results does not matter.
                    foreach (GoodsTypeQuery type in Utypes)
                    {
                        // Codes of any length other than 3 or 6 appear in neither list.
                        if (type.分类编号.Length == 3)
                        {
                            GoodsType上级 utype = new GoodsType上级();
                            utype.父级分类 = type;
                            utype.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            Items_上级分类.Add(utype);
                        }
                    }

                    // Example: codes "001", "002" and "001005" give two parents, and "001005" has
                    // the prefix "001", so it joins the first parent's children. A 6-character
                    // code with no matching parent is dropped. The inner loop does not stop at the
                    // first match, so the child is added to every parent with that code.
                    foreach (GoodsTypeQuery type in Utypes)
                    {
                        if (type.分类编号.Length == 6)
                        {
                            foreach (GoodsType上级 item in Items_上级分类)
                            {
                                string code = type.分类编号.Substring(0, 3);
                                if (item.父级分类.分类编号.Equals(code))
                                {
                                    item.子级分类.Add(type);
                                }
                            }
                        }
                    }


                });
            }
        }

        /// <summary>
        /// 商品上级分类选择
        /// </summary>
        public ICommand SelectedSuperior_Command
        {
            get
            {
                return new Command(async (object obj) =>
                {
                    if (Items_下级分类 == null)
                    {
                        // The list is recreated here because a refresh may have set it to null.
                        Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();
                    }
                    Items_下级分类.Clear();
                    // Clearing the child selection keeps a child from the previous parent from
                    // being confirmed or edited.
                    SelectNow_下级分类 = null;
                    // The command parameter must be a GoodsType上级, or the cast throws.
                    SelectNow_上级分类 = (GoodsType上级)obj;
                    // The parent's child collection is copied into the shown list, so clearing the
                    // shown list later leaves the parent's children intact.
                    ToolHepler.AddRange(Items_下级分类, SelectNow_上级分类.子级分类);

                });
            }
        }

        /// <summary>
        /// 商品下级分类选择
        /// </summary>
        public ICommand SelectedChildren_Command
        {
            get
            {
                return new Command(async (object obj) =>
                {
                    // The command parameter must be a GoodsTypeQuery.
                    SelectNow_下级分类 = (GoodsTypeQuery)obj;
                });
            }
        }

        /// <summary>
        /// 确认商品分类被选择
        /// </summary>
        public ICommand Determine_Command
        {
            get
            {
                return new Command(async (object obj) =>
                {
                    if (SelectNow_下级分类 != null)
                    {
                        // The receiver has to subscribe with this view model type and the same
                        // messagekey to get the chosen category.
                        MessagingCenter.Send(this, messagekey, SelectNow_下级分类);
                        await Frame.Service_界面跳转.CloseDialog();
                    }
                    else
                        if (SelectNow_上级分类 == null)
                    {
                        Toast("请选择商品分类！");
                    }
                    else
                    {
                        // With no child chosen, the parent's own category record is sent instead.
                        MessagingCenter.Send(this, messagekey, SelectNow_上级分类.父级分类);
                        await Frame.Service_界面跳转.CloseDialog();
                    }
                });
            }
        }
        #endregion




        #region 属性和字段



        /// <summary>
        /// 商品类型数据集合
        /// </summary>
        private ObservableCollection<ObservableCollection<Business.GoodsTypeQuery>> _GoodsTypeDatas;
        public ObservableCollection<ObservableCollection<Business.GoodsTypeQuery>> GoodsTypeDatas
        {
            get
            {
                return _GoodsTypeDatas;
            }
            set
            {
                _GoodsTypeDatas = value;
                OnPropertyChanged("GoodsTypeDatas");
            }
        }




        /// <summary>
        /// 上级分类数据集合
        /// </summary>
        private ObservableCollection<Business.GoodsType上级> _Items_上级分类;
        public ObservableCollection<Business.GoodsType上级> Items_上级分类
        {
            get
            {
                return _Items_上级分类;
            }
            set
            {
                _Items_上级分类 = value;
                OnPropertyChanged("Items_上级分类");
            }
        }


        /// <summary>
        /// 下级分类数据集合
        /// </summary>
        private ObservableCollection<Business.GoodsTypeQuery> _Items_下级分类;
        public ObservableCollection<Business.GoodsTypeQuery> Items_下级分类
        {
            get
            {
                return _Items_下级分类;
            }
            set
            {
                _Items_下级分类 = value;
                OnPropertyChanged("Items_下级分类");
            }
        }




        /// <summary>
        /// 被选择要商品上级分类
        /// </summary>
        private Business.GoodsType上级 _SelectNow_上级分类;
        public Business.GoodsType上级 SelectNow_上级分类
        {
            get
            {
                return _SelectNow_上级分类;
            }
            set
            {
                _SelectNow_上级分类 = value;
                OnPropertyChanged("SelectNow_上级分类");
            }
        }



        /// <summary>
        /// 被选择要商品下级分类
        /// </summary>
        private Business.GoodsTypeQuery _SelectNow_下级分类;
        public Business.GoodsTypeQuery SelectNow_下级分类
        {
            get
            {
                return _SelectNow_下级分类;
            }
            set
            {
                _SelectNow_下级分类 = value;
                OnPropertyChanged("SelectNow_下级分类");
            }
        }

        private string _messagekey;

        /// <summary>
        /// The MessagingCenter message name for the confirmed selection; InitializeAsync sets it
        /// from the navigation data.
        /// </summary>
        public string messagekey
        {
            get { return _messagekey; }
            set { _messagekey = value;OnPropertyChanged("messagekey"); }
        }


        #endregion

        #region 初始化数据

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="navigationData"></param>
        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            // navigationData must not be null, since ToString on null throws here.
            messagekey = navigationData.ToString();
            IsShowCreate = true;
            IsShowEdit = true;
            // Both collections exist before the first load. That load clears Items_下级分类 to null
            // again, until a parent is chosen.
            Items_上级分类 = new ObservableCollection<GoodsType上级>();
            Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();
            // The load runs after messagekey and the collections are set up, and then the
            // subscription for later reloads is registered.
            RefreshGoodsClass_Command.Execute(null);
            do_注册消息订阅();

        }

        public SelectGoodsClassViewModel()
        {
            // The toolbar buttons are bound to the add and edit commands, which route to the same
            // logic as the title bar overrides below.
            this.MenubtnLists.Add(new Frame.Menubtn("jiahao.png", true, AddGoodsClass_Command));
            this.MenubtnLists.Add(new Frame.Menubtn("pencil.png", true, EditGoodsClass_Command));
        }

        #region 消息订阅
        /// <summary>
        /// 注销消息订阅
        /// </summary>
        private void do_注销消息订阅()
        {
            // Removes the reload subscription registered by do_注册消息订阅. The sender type and message
            // name must match that registration.
            MessagingCenter.Unsubscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType");
        }
        /// <summary>
        /// 注册消息订阅
        /// </summary>
        private void do_注册消息订阅()
        {
            // When EditGoodsClassViewModel sends "RefreshGoodsType", the category lists are
            // reloaded, which also drops the current child list.
            MessagingCenter.Subscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType", (sender) =>
            {
                RefreshGoodsClass_Command.Execute(null);
            });
        }
        #endregion


        #region 窗口标题栏
        /// <summary>
        /// The title bar's add action runs the same logic as the toolbar's first button.
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            AddGoodsClass_Command.Execute(null);
        }


        /// <summary>
        /// The title bar's edit action runs the same logic as the toolbar's pencil button,
        /// including its toast when nothing is chosen.
        /// </summary>
        public override void OnEvent_执行编辑命令()
        {
            EditGoodsClass_Command.Execute(null);
        }
        #endregion

        #endregion
    }
}
