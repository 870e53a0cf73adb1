/*
 * Exposes fixed build settings as static read-only properties: cheat codes and demo mode are off,
 * and all four localizations are on. It also exposes a revision string and a build date.
 */
using UnityEngine;

public static class BuildInfo
{
    #region Instance Variables

    private static string _revision = "version 9.9.9";
    /// <summary>
    /// Nothing in this class assigns a value, so BuildDate returns null and callers must handle a
    /// missing date.
    /// </summary>
    private static string _buildDate = null;

    #endregion

    #region Properties

    public static bool DebugCheatCodes
    {
        get { return false; }
    }

    public static bool DemoVersion
    {
        get { return false; }
    }

    public static string Revision
    {
        get { return _revision; }
    }

    public static string BuildDate
    {
        get { return _buildDate; }
    }

    public static bool UseEnglishLocalization
    {
        get { return true; }
    }

    public static bool UseFrenchLocalization
    {
        get { return true; }
    }

    public static bool UseGermanLocalization
    {
        get { return true; }
    }

    public static bool UseRussianLocalization
    {
        get { return true; }
    }

    #endregion
}
