/*
 * Internal contract whose one method, exitApp, an implementing class supplies.
 */
namespace Chogadia.Interfaces
{
    interface IExitAppInterface
    {
        void exitApp();
    }
}
