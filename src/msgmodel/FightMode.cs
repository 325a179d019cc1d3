/*
 * Fight mode enum whose four members take the values 0 to 3 in declared order.
 */
namespace msgmodel
{
    public enum FightMode { AloneMode, SingleMode, SurvivalMode, TeamMode }
}
