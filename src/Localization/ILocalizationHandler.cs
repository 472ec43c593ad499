/*
 * Contract for objects that refresh their localized content on request.
 */
namespace Localization
{
    public interface ILocalizationHandler
    {
        void UpdateLocalization();
    }
}
