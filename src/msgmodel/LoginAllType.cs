/*
 * Login kind enum, with normal_login as 0 and first_login as 1.
 */
namespace msgmodel
{
    public enum LoginAllType { normal_login, first_login }
}
