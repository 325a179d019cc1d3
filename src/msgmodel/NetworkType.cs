/*
 * Network enum, with Local as 0 and Online as 1.
 */
namespace msgmodel
{
    public enum NetworkType { Local, Online }
}
