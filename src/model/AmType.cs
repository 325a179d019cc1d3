/*
 * Re-exposes ls AmType.Air as a constant under the model namespace.
 */
namespace obneto.game.model
{
    public static class AmType
    {
        public const obneto.game.ls.AmType Air = obneto.game.ls.AmType.Air;
    }
}
