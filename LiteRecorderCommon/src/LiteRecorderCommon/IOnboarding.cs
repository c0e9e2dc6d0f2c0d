namespace LiteRecorderCommon
{
    /// <summary>
    /// Decides whether the startup onboarding dialog is shown and shows it; an error while reading
    /// onboarding state means it is treated as unavailable.
    /// </summary>
    public interface IOnboarding
    {
        /// <summary>
        /// Checks to see if the local OnboardingInfo Dictionary contains a key
        /// indicating that onboarding should be shown at startup.
        /// If onboarding is unavailable due to an exception in one of the public
        /// OnboardingDictionary methods, this property will return false.
        /// </summary>
        /// <value>True if OnboardingAvailable dictionary key is set to "Y"</value>
        bool OnboardingAvailable { get; }

        /// <summary>
        /// Launch and display the Startup Onboarding dialog if requested and available.
        /// Displayed model as necessary.
        /// Page selection determined as per Onboarding.IsPageValid
        /// </summary>
        /// <param name = "forceShow"> if true, the dialog is shown regardless of the
        ///     Settings.SettingsHolder.Instance.GetValue (StartupOnboardingTweak.ShowStartupOnboarding) tweak.
        ///     defaults to false</param>
        /// <returns>True if dialog displayed, false otherwise</returns>
        bool ShowStartupOnboarding(bool forceShow = false);
    }
}
