/*
 * Browser kinds; _NotSet is first, so it is the enum's default value.
 */
namespace BrowserExtensions.Models.Enums
{
    public enum EBrowsers
    {
        _NotSet,
        Yandex,
        Opera,
        Chrome,
        Edge,
        Firefox
    }

}
