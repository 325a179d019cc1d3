/*
 * Outcome enum, with Success as 0 and Fail as 1.
 */
namespace msgmodel
{
    public enum ResultCode { Success, Fail }
}
