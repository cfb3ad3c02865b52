/*
 * Numeric application identifiers; each rights class copies one into Id, which LicenseManager
 * sends as application_id.
 */
namespace Bellabex.LicenseCheck
{
    public static class AppId
    {
        public static readonly int MediaScene = 1;
        public static readonly int Launcher = 2;
        public static readonly int Expressyon = 3;
        public static readonly int LauncherV2 = 4;
        public static readonly int Hotely = 5;
        public static readonly int Dysplay = 6;
    }
}
