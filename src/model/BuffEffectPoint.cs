/*
 * Values 0 to 2 match the ints that IBuff.effectPointEnum casts.
 */
namespace obneto.game.model
{
    // IBuff.effectPoint: 特效挂点
    public enum BuffEffectPoint
    {
        Body = 0,
        Head = 1,
        Foot = 2
    }
}
