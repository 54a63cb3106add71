/*
 * Sorts the operator's menu permissions into four bound groups, makes the home-page menu choice
 * editable, and saves it. InitializeAsync runs the refresh command. That command fills the groups
 * and marks each item IsShowMain when its ID is in the saved home-page list. Closing the page runs
 * the save command. It gathers the marked items from all four groups, keeps the saved home-page
 * order, adds the "更多功能" button at the end and stores the result. The save command expects refresh
 * to have run first, so that all four groups exist.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Acr.UserDialogs;


namespace Stock
{
    public class CustomerMenuViewModel : ViewModelBase
    {
        #region 菜单索引加载
        private ObservableCollection<MenuButtonRight> _ZiLiaoGroup;
        private ObservableCollection<MenuButtonRight> _KaidanGroup;
        private ObservableCollection<MenuButtonRight> _ChaxunGroup;
        private ObservableCollection<MenuButtonRight> _SheZhiGroup;

        #endregion

        #region 保存菜单按扭状态 

        /// <summary>
        /// The property builds a new Command on every access. The lambda contains no await, so
        /// Execute runs the whole save synchronously.
        /// </summary>
        public ICommand SaveMenuBtn_Command => new Command<object>(
        async obj =>
        {

            //- 读取本地分组菜单信息
            List<MenuButtonRight> list = new List<MenuButtonRight>();
            list.AddRange(KaidanGroup);
            list.AddRange(ChaxunGroup);
            list.AddRange(SheZhiGroup);
            list.AddRange(ZiLiaoGroup);


            //- 把主页能显示的功能重新筛选,排序再保存
            var 首页顺序 = Biz_操作员和权限.Instance.Get_ShouYe_MenuButtonRight().Select(item => item.MenubuttonRightID).ToList();
            // OrderBy keeps items with the same key in list order, so items newly marked for the
            // home page follow the saved ones in group order: 开单, 查询, 设置, 资料. Example: saved order
            // [B, A] and marked items A, B, C give keys 1, 0 and MaxValue, so the result is B, A,
            // C.
            list = list.Where(item => item.IsShowMain).OrderBy(item => 首页顺序.Contains(item.MenubuttonRightID) ? 首页顺序.IndexOf(item.MenubuttonRightID) : int.MaxValue).ToList();
            if (list == null)
            {
                list = new List<MenuButtonRight>();
            }

            //添加更多功能 选项
            var moreButton = Biz_操作员和权限.Instance.AllMenuButtonRight.Where(item => item.Title == "更多功能").FirstOrDefault();

            // If the button is missing, the save stops before Set_ShouYe_MenubuttonRight runs, so
            // the stored home-page list stays as it was.
            if (moreButton == null)
            {
                Toast("获取更多权限ID失败");
                return;
            }

            // The button is added after sorting, so it always comes last on the home page.
            list.Add(moreButton);


            Biz_操作员和权限.Instance.Set_ShouYe_MenubuttonRight(list);
        });
        #endregion

        #region 加载/刷新数据
        public ICommand RefrshData_Command => new Command<object>(
               async obj =>
               {

                   // Each group is created only once. Later refreshes clear it and refill the same
                   // instance, so bound views keep their collection and a repeated refresh adds no
                   // duplicates.
                   if (KaidanGroup == null)
                       KaidanGroup = new ObservableCollection<MenuButtonRight>();
                   KaidanGroup.Clear();
                   if (ZiLiaoGroup == null)
                       ZiLiaoGroup = new ObservableCollection<MenuButtonRight>();
                   ZiLiaoGroup.Clear();
                   if (ChaxunGroup == null)
                       ChaxunGroup = new ObservableCollection<MenuButtonRight>();
                   ChaxunGroup.Clear();
                   if (SheZhiGroup == null)
                       SheZhiGroup = new ObservableCollection<MenuButtonRight>();
                   SheZhiGroup.Clear();

                   //- 读取本地分组菜单信息

                   var AllMenu = Business.Biz_所有业务.sys_操作员.Get_操作员已有权限(MenuButton_菜单或业务.菜单);
                   var userMenu = Business.Biz_操作员和权限.Instance.Get_ShouYe_MenuButtonRight();

                   for (int i = 0; i < AllMenu.Count; i++)
                   {
                       // A new item is built here, so IsShowMain comes from the saved home-page
                       // list and not from AllMenu.
                       MenuButtonRight item = new MenuButtonRight();
                       item.MenubuttonRightID = AllMenu[i].MenubuttonRightID;
                       item.Title = AllMenu[i].Title;
                       item.ImageSource = AllMenu[i].ImageSource;
                       item.ButtonType2 = AllMenu[i].ButtonType2;
                       item.ButtonType = AllMenu[i].ButtonType;
                       item.IsShowMain = false;


                       //自己要获取是否勾选 菜单 
                       if (userMenu.Where(checkItem => checkItem.MenubuttonRightID == item.MenubuttonRightID).FirstOrDefault() != null)
                       {
                           item.IsShowMain = true;
                       }


                       //分类到不同的组
                       switch (item.ButtonType)
                       {
                           //- 制单
                           case MenuButtonType.制单:
                               KaidanGroup.Add(item);
                               break;
                           //- 查询
                           case MenuButtonType.查询:
                               ChaxunGroup.Add(item);
                               break;
                           //- 设置
                           case MenuButtonType.设置:
                               // On iOS the "购买软件" entry is left out of the settings group. It
                               // therefore can't be marked there and is never saved to the home
                               // page from this screen.
                               if (item.Title.Equals("购买软件") && Device.RuntimePlatform == "iOS")
                               { 
                                }
                               else
                               {
                                   SheZhiGroup.Add(item);
                               }
                              
                               break;
                           //- 资料
                           case MenuButtonType.资料:
                               ZiLiaoGroup.Add(item);
                               break;
                       }
                   }

               });

        #endregion


        #region 数据属性
        /// <summary>
        /// The setters raise PropertyChanged so bindings follow a replaced collection. Refresh only
        /// assigns a group when it is null, and otherwise changes its contents.
        /// </summary>
        public ObservableCollection<MenuButtonRight> ZiLiaoGroup
        {
            get
            {
                return _ZiLiaoGroup;
            }
            set
            {
                _ZiLiaoGroup = value;
                OnPropertyChanged(nameof(ZiLiaoGroup));
            }
        }
        public ObservableCollection<MenuButtonRight> KaidanGroup
        {
            get
            {
                return _KaidanGroup;
            }
            set
            {
                _KaidanGroup = value;
                OnPropertyChanged(nameof(KaidanGroup));
            }
        }
        public ObservableCollection<MenuButtonRight> ChaxunGroup
        {
            get
            {
                return _ChaxunGroup;
            }
            set
            {
                _ChaxunGroup = value;
                OnPropertyChanged(nameof(ChaxunGroup));
            }
        }
        public ObservableCollection<MenuButtonRight> SheZhiGroup
        {
            get
            {
                return _SheZhiGroup;
            }
            set
            {
                _SheZhiGroup = value;
                OnPropertyChanged(nameof(SheZhiGroup));
            }
        }
        #endregion

        public bool is允许保存 = true;


        #region 页面生命周期
        /// <summary>
        /// 页面初始化数据，传入参数
        /// </summary>
        /// <param name="navigationData">Navigation data.</param>
        public override void InitializeAsync(object navigationData)
        {
            // The refresh runs synchronously because its lambda has no await, so the groups are
            // filled when InitializeAsync returns.
            IsShowMenu = true;
            RefrshData_Command.Execute(null);
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            // Opens ReorderViewModel with no navigation data. The false and the title are passed
            // straight to Service_界面跳转.ShowWindows.
            Service_界面跳转.ShowWindows(typeof(ReorderViewModel), null,false, "功能排序 ");
        }



        /// <summary>
        /// 关闭页面，将销毁
        /// </summary>
        /// <returns><c>true</c>, if page was closed, <c>false</c> otherwise.</returns>
        public override bool OnEvent_关闭页()
        {

            //关闭页面之前,先保存菜单配置
            SaveMenuBtn_Command.Execute(null);

            // The save has finished at this point, so the menu choice is stored before the base
            // close logic runs.
            return base.OnEvent_关闭页();

       }
        #endregion


    }

}
