/*
 * Chooses how the user picks the screen area to record. A region selection gets a
 * RegionSelectionProvider, which is built from screen and window finders, the shared screen bitmap
 * and window settings taken from app configuration. Any other selection type gets a fullscreen
 * provider.
 */
using LiteRecorderCommon.VideoRecorder;
using Selection;
using Selection.UI;
using SnagitLite;

namespace LiteRecorderCommon.VideoRecorder
{
    internal class LiteRecorderSelectionProviderFactory : ISelectionProviderFactory
    {
        private readonly IScreenBitmap _screenBitmap;
        private readonly IAppConfig _appConfig;

        public LiteRecorderSelectionProviderFactory(IScreenBitmap screenBitmap, IAppConfig config)
        {
            _screenBitmap = screenBitmap;
            _appConfig = config;
        }

        public ISelectionProvider GetSelectionProvider(SelectionType selectionType)
        {
            if (selectionType == SelectionType.Region)
            {
                // The single magnifier config flag sets both whether the magnifier may be used and
                // whether it starts switched on.
                var settings = new SelectionWindowSettings
                {
                    IsMagnifierAllowed = _appConfig.EnableSelectionMagnifier,
                    IsMagnifierEnabled = _appConfig.EnableSelectionMagnifier,
                    IsHelpAllowed = _appConfig.EnableSelectionHelp,
                };
                return new RegionSelectionProvider(
                    new ScreenFinder(),
                    new WindowFinder(),
                    _screenBitmap,
                    new SelectionWindowFactory(),
                    null,
                    null,
                    settings);
            }
            else
            {
                // Every selection type other than Region lands here, not only a fullscreen one.
                return new FullscreenSelectionProvider();
            }
        }
    }
}
