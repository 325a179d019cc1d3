/*
 * Contract for objects carrying a hash id and a list of BuffParam entries.
 */
using System.Collections.Generic;

namespace obneto.game.ls
{
    public interface IBuffParams
    {
        int idHash { get; }
        List<BuffParam> buffParams { get; }
    }
}
