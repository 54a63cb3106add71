/*
 * Declares a memberless class that holds no state and makes no requests.
 */
namespace Business
{
    public class Biz_销售_促销
    {
    }
}
