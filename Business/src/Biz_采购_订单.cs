/*
 * Declares a class with no members, holding no state and no behaviour.
 */
namespace Business
{
    public class Biz_采购_订单
    {
    }
}
