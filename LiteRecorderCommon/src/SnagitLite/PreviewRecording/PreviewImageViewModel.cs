namespace SnagitLite.PreviewRecording
{
    using Squirrel;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using WPFCommonViewModel.ViewModel;

    /// <summary>
    /// The viewmodel for the image preview window.
    /// </summary>
    public class PreviewImageViewModel : ViewModelBase
    {
        private BitmapSource _previewImageSource;
        /// <summary>
        /// Until they are set, colors default to all-zero channels, the callout font family is null
        /// and the callout font size is 0.
        /// </summary>
        private Color _defaultAnnotationColor;
        private Color _defaultCalloutColor;
        private FontFamily _defaultCalloutFontFamily;
        private double _defaultCalloutFontSize;
        private ICommand _copyToClipboardCommand;
        private ICommand _saveToFileCommand;
        private int _annotationCount;
        private ICommand _drawObjectCreatedCommand;
        private double _dpiScale = 1.0;
        private ICommand _zoomInCommand;
        private ICommand _zoomOutCommand;
        private ICommand _zoomToActualSizeCommand;
        /// <summary>
        /// Index 2 selects ZoomLevels[2] = 1.0, which is actual size.
        /// </summary>
        private int _zoomIndex = 2;
        private ICommand _uploadCommand;
        private ICommand _deleteCommand;
        private ICommand _uploadLaterCommand;

        /// <summary>
        /// The source image that will be shown to the user to allow them to annotate.
        /// </summary>
        public BitmapSource PreviewImageSource
        {
            get { return _previewImageSource; }
            // All setters go through SetProperty so bound views are told about the change.
            set { this.SetProperty(ref _previewImageSource, value, nameof(PreviewImageSource)); }
        }

        /// <summary>
        /// The color for annotations selected during capture
        /// </summary>
        public Color DefaultAnnotationColor
        {
            get { return _defaultAnnotationColor; }
            set { this.SetProperty(ref _defaultAnnotationColor, value, nameof(DefaultAnnotationColor)); }
        }

        /// <summary>
        /// The color for callouts selected during capture
        /// </summary>
        public Color DefaultCalloutColor
        {
            get { return _defaultCalloutColor; }
            set { this.SetProperty(ref _defaultCalloutColor, value, nameof(DefaultCalloutColor)); }
        }

        /// <summary>
        /// The font family for callouts selected during capture
        /// </summary>
        public FontFamily DefaultCalloutFontFamily
        {
            get { return _defaultCalloutFontFamily; }
            set { this.SetProperty(ref _defaultCalloutFontFamily, value, nameof(DefaultCalloutFontFamily)); }
        }

        /// <summary>
        /// The size of the text for callouts selected during capture
        /// </summary>
        public double DefaultCalloutFontSize
        {
            get { return _defaultCalloutFontSize; }
            set { this.SetProperty(ref _defaultCalloutFontSize, value, nameof(DefaultCalloutFontSize)); }
        }

        /// <summary>
        /// Gets or sets the value that is used to copy the edited image to the clipboard.
        /// </summary>
        public ICommand CopyToClipboardCommand
        {
            get { return _copyToClipboardCommand; }
            set { this.SetProperty(ref _copyToClipboardCommand, value, nameof(CopyToClipboardCommand)); }
        }

        /// <summary>
        /// Gets or sets the value that is used to save the edited image to the file.
        /// </summary>
        public ICommand SaveToFileCommand
        {
            get { return _saveToFileCommand; }
            set { this.SetProperty(ref _saveToFileCommand, value, nameof(SaveToFileCommand)); }
        }

        /// <summary>
        /// Gets or sets the current DPI scaling of the window
        /// </summary>
        /// <remarks>For 96 DPI the value would be 1.0, for 144 DPI it would be 1.5, 192 DPI would be 2.0</remarks>
        public double DpiScale
        {
            get { return _dpiScale; }
            set { this.SetProperty(ref _dpiScale, value, nameof(DpiScale)); }
        }

        /// <summary>
        /// Gets or sets the number of annotations added to the image capture
        /// </summary>
        public int AnnotationCount
        {
            get { return _annotationCount; }
            set { this.SetProperty(ref _annotationCount, value, nameof(AnnotationCount)); }
        }

        /// <summary>
        /// Gets or sets the command executed when an annotation is added to the image
        /// </summary>
        public ICommand DrawObjectCreatedCommand
        {
            get { return _drawObjectCreatedCommand; }
            set { this.SetProperty(ref _drawObjectCreatedCommand, value, nameof(DrawObjectCreatedCommand)); }
        }

        public ICommand ZoomInCommand
        {
            get { return _zoomInCommand; }
            set { this.SetProperty(ref _zoomInCommand, value, nameof(ZoomInCommand)); }
        }

        public ICommand ZoomOutCommand
        {
            get { return _zoomOutCommand; }
            set { this.SetProperty(ref _zoomOutCommand, value, nameof(ZoomOutCommand)); }
        }

        public ICommand ZoomToActualSizeCommand
        {
            get { return _zoomToActualSizeCommand; }
            set { this.SetProperty(ref _zoomToActualSizeCommand, value, nameof(ZoomToActualSizeCommand)); }
        }

        /// <summary>
        /// This list is mutable, but changing its contents does not raise a change notification for
        /// ZoomScale. It must not become empty.
        /// </summary>
        public List<double> ZoomLevels { get; } = new List<double> { 0.25, 0.5, 1.0, 1.5, 2.0 };

        public int ZoomIndex
        {
            get { return _zoomIndex; }
            set
            {
                // ZoomScale depends on ZoomIndex, so it is only re-announced when SetProperty
                // reports that the index changed.
                if (SetProperty(ref _zoomIndex, value, nameof(ZoomIndex)))
                {
                    OnPropertyChanged(nameof(ZoomScale));
                }
            }
        }

        /// <summary>
        /// Upload, delete and upload-later commands stay null until something assigns them.
        /// </summary>
        public ICommand UploadCommand
        {
            get { return _uploadCommand; }
            set { SetProperty(ref _uploadCommand, value, nameof(UploadCommand)); }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            set { SetProperty(ref _deleteCommand, value, nameof(DeleteCommand)); }
        }

        public ICommand UploadLaterCommand
        {
            get { return _uploadLaterCommand; }
            set { SetProperty(ref _uploadLaterCommand, value, nameof(UploadLaterCommand)); }
        }

        /// <summary>
        /// ZoomIndex is stored unclamped; only this lookup clamps it. For example, -1 gives 0.25
        /// and 7 gives 2.0. With an empty list, max becomes -1 and the lookup throws.
        /// </summary>
        public double ZoomScale => ZoomLevels[Clamp(ZoomIndex, 0, ZoomLevels.Count - 1)];

        /// <summary>
        /// Assumes min is no greater than max; otherwise max wins.
        /// </summary>
        private int Clamp(int v, int min, int max)
        {
            return Math.Min(max, Math.Max(min, v));
        }
    }
}
