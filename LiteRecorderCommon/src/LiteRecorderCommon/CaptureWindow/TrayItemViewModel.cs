/*
 * Describes one captured file shown in a tray: a thumbnail, name, time stamp and size text, plus
 * commands to open and delete it. Every setter routes through SetProperty, so bound views can
 * refresh when a value changes.
 */
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using WPFCommonViewModel.ViewModel;

namespace LiteRecorderCommon.CaptureWindow
{
    public class TrayItemViewModel : ViewModelBase
    {
        private BitmapSource _thumbnail;
        private string _filename;
        private DateTime _timestamp;
        private string _filesize;
        private ICommand _openCommand;
        private ICommand _deleteCommand;

        public BitmapSource Thumbnail
        {
            get { return _thumbnail; }
            set { SetProperty(ref _thumbnail, value); }
        }

        public string Filename
        {
            get { return _filename; }
            set { SetProperty(ref _filename, value); }
        }

        /// <summary>
        /// Holds DateTime.MinValue until a value is set.
        /// </summary>
        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { SetProperty(ref _timestamp, value); }
        }

        /// <summary>
        /// The size is kept as ready-made text, so any unit formatting happens wherever this is
        /// set.
        /// </summary>
        public string Filesize
        {
            get { return _filesize; }
            set { SetProperty(ref _filesize, value); }
        }

        /// <summary>
        /// The commands are supplied from outside; this class only stores them and never runs them.
        /// </summary>
        public ICommand OpenCommand
        {
            get { return _openCommand; }
            set { SetProperty(ref _openCommand, value); }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            set { SetProperty(ref _deleteCommand, value); }
        }
    }
}
