namespace Business
{
    public class Biz_采购_编辑
    {
    }
}
