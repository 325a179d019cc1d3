/*
 * Trigger modes named Contact, Stay and Interval.
 */
namespace obneto.game.ls
{
    public enum TriggerType
    {
        Contact,
        Stay,
        Interval
    }
}
