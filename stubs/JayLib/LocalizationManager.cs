// Stand-in for the JayLib library (not served by any registry): its localization manager is LocalizationLib's, one shared state.
namespace JayLib.Localization
{
    public class LocalizationManager : LocalizationLib.LocalizationManager
    {
    }
}
