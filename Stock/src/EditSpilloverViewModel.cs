/*
 * Reuses the loss-form view model and view for overflow forms, turning a null argument into the 报溢
 * entry type.
 */
namespace Stock
{
    /// <summary>
    /// 报溢单（菜单“报溢管理”的列表）：新建或打开一张报溢单
    /// </summary>
    public class EditSpilloverViewModel : EditLossViewModel
    {
        public override void InitializeAsync(object obj)
        {
            base.InitializeAsync(obj ?? Business.Enum_PiaoIn入库方式.报溢);
        }
    }

    public class EditSpilloverView : EditLossView
    {
    }
}
