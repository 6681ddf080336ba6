/*
 * Tells the browser to open a file, save one or pick a folder.
 */
namespace SyvaBex.Common.UI.Components
{
    public enum FileFolderBrowserType
    {
        OpenFile = 0,
        SaveFile = 1,
        Folder = 2
    }
}
