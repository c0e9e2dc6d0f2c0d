/// <summary>
/// Constants for the actual shipping product
/// </summary>
internal static class SnagitVersionConstants
{
    /// <summary> Current year. </summary>
    public const string CurrYear = "2024";
    /// <summary> Current major version. </summary>
    public const string CurrMajor = "2";
    /// <summary> Current minor version. </summary>
    public const string CurrMinor = "1";
    /// <summary> Current maintenance version. </summary>
    public const string CurrMaint = "2";
    /// <summary> The current build number of the most recent build. </summary>
    public const string CurrBuildNum = "605";

    /// <summary> Same as CurrMajor.CurrMinor.CurrMaint.CurrBuildNum </summary>
    public const string CurrVersion = CurrMajor + "." + CurrMinor + "." + CurrMaint + "." + CurrBuildNum;
    /// <summary> Same as CurrMajor.CurrMinor.CurrMaint </summary>
    public const string CurrVersionNoBuild = CurrMajor + "." + CurrMinor + "." + CurrMaint;
    /// <summary> Same as CurrMajor.CurrMinor </summary>
    public const string CurrVersionNumber = CurrMajor + "." + CurrMinor;

    /// <summary> Complete product name </summary>
    public const string ProductName = "ObsaDex Recorder";
    /// <summary> Complete Company name </summary>
    public const string CompanyName = "ObsaDex Corporation";
    /// <summary> Complete product with Major Version </summary>
    public const string ProductNameWithMajorVersion = "ObsaDex Recorder " + CurrMajor;

    /// <summary> Copyright fixed with current year </summary>
    public const string CopyrightCurrentYearOnly = "Copyright © " + CurrYear + " ObsaDex.  All rights reserved.";
}
