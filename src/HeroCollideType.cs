/*
 * Three hero collision modes with explicit values 0 through 2.
 */
namespace obneto.game
{
    public enum HeroCollideType
    {
        Strong = 0,
        PushWithoutStand = 1,
        HeroPriorty = 2
    }
}
