/*
 * Platform enum, with Win as 0 and Android as 1.
 */
namespace msgmodel
{
    public enum OSType { Win, Android }
}
