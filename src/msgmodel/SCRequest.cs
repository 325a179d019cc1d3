/*
 * Request enum, with LIKE as 0, UN_FOLLOW as 1 and FOLLOW as 2.
 */
namespace msgmodel
{
    public enum SCRequest { LIKE, UN_FOLLOW, FOLLOW }
}
