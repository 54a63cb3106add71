/*
 * Declares the stock assembly business class, which has no members.
 */
namespace Business
{
    public class Biz_库存_组装
    {
    }
}
