/*
 * Delegate types: two predicates and a long-valued hero measure, each taking a caller-typed extra
 * argument.
 */
global using obneto.game.ls.agent.filter;

namespace obneto.game.ls.agent.filter
{
    public delegate bool HeroFilter<T>(HeroAgent hero, GroupCtrl group, T param);

    public delegate bool EatFilter<T>(Agent eat, T param);

    public delegate long HeroMinValue<T>(HeroAgent hero, GroupCtrl group, T param);
}
