/*
 * Lineup entry contract: id, level text, small icon name, and skin-dependent asset name.
 */
using obneto.game.model;

namespace obneto.game.ls
{
    // 阵容列表里的国王/兵种 (IKingLv, IUnitLv)
    public interface ISmallIconName
    {
        string id { get; }
        string levelStr { get; }
        string smallIcon { get; }
        AssetName GetAssetName(IUnitSkin skin);
    }
}
