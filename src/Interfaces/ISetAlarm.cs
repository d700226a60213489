/*
 * Contract with a single SetAlarmActivity method for an implementing class to supply.
 */
namespace Chogadia.Interfaces
{
    public interface ISetAlarm
    {
        void SetAlarmActivity();
    }
}
