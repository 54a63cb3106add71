/*
 * Declares the stock transfer business class, which has no members.
 */
namespace Business
{
    public class Biz_库存_调拨
    {
    }
}
