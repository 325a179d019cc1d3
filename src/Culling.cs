/*
 * Five culling options, with None as the default zero value.
 */
namespace obneto.game
{
    public enum Culling
    {
        None,
        Camera,
        Camera11,
        Camera15,
        Camera3,
    }
}
