/*
 * Language enum sent as an integer, with Chinese as 0 and English as 1.
 */
namespace msgmodel
{
    public enum GMLanguageType { Chinese, English }
}
