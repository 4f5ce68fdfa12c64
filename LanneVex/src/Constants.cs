/*
 * Exposes Utils.AppName as compile-time constants under two further class names.
 */
namespace LanneVex
{
    public static class Constants
    {
        public const string PROD_NAME = Utils.AppName;
    }

    public static class AppInfo
    {
        public const string AppName = Utils.AppName;
    }
}
