/*
 * Four verification kinds with implicit values 0 to 3, Standalone first.
 */
namespace msgmodel
{
    public enum VerfiyType { Standalone, Cymevel_Guonei, Cymevel_Guonei_WXQQ, Cymevel_Haiwai }
}
