/*
 * GetLocation resolves this through DependencyService and calls OpenSettings after a location
 * lookup fails.
 */
namespace Chogadia.Interfaces
{
    public interface ILocSettings
    {

       void OpenSettings();
    }
}
