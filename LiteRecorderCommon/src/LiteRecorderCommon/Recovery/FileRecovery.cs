/*
 * Checks for a recording left behind by an interrupted session and asks the user whether to
 * recover it or delete it. On recover, it loops while any recoverable file remains. Each pass
 * restores the file, moves it into the capture archive if the restored path exists on disk, and
 * then deletes that pass's recovery files. The last archived path is handed to the capture
 * activator to resume capture. On delete, it only deletes until no recoverable file is reported.
 * Both loops rely on DeleteRecoveryFiles eventually making RecoverableFileExists false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using SnagitLite;
using LiteRecorderRes;
using LiteRecorderInterfaces;
using SnagitLite.Utilities;

namespace LiteRecorderCommon.Recovery
{
	public class FileRecovery
		: IFileRecovery
	{
		public FileRecovery (
			ISnagitLiteApp application,
			IFileRecoveryInterop fileRecoveryInterop,
			IMessageBox messageBox,
			IRecoveryFileChecker recoveryFileChecker,
			ILogger logger,
			ICaptureActivator capture,
			ICaptureArchive captureArchive)
		{
			_application = application;
			_fileRecoveryInterop = fileRecoveryInterop;
			_messageBox = messageBox;
			_recoveryFileChecker = recoveryFileChecker;
			_logger = logger;
			_capture = capture;
			_captureArchive = captureArchive;
		}

		public async Task TryRecoverFilesAsync ( )
		{
			if (!_fileRecoveryInterop.RecoverableFileExists)
			{
				return;
			}

			MessageBoxResult result = _messageBox.ShowModal (
				_application.MainWindow,
				Resources.RecoverRecordingTitle,
				Resources.RecoverRecordingMessage,
				MessageBoxButton.YesNo,
				new Dictionary<MessageBoxResult, String>	{
					{ MessageBoxResult.Yes, Resources.Recover },
					{ MessageBoxResult.No, Resources.RecoverDelete }
				},
				false);

			// A Cancel result takes the recover path, so recovery files are discarded without
			// restoring only on an explicit No.
			if (result == MessageBoxResult.Yes || result == MessageBoxResult.Cancel)
			{
				// Holds the archive path from the most recent pass that moved a video, so with
				// several recoverable files only the last archived one is resumed.
				string outFilePath = String.Empty;
				while (_fileRecoveryInterop.RecoverableFileExists)
				{
					string restoredFilePath = String.Empty;
					// If RestoreFile throws, restoredFilePath stays empty. CanRecoverFile rejects
					// it, so the failure message is shown and the recovery files are still
					// deleted.
					try
					{
						restoredFilePath = _fileRecoveryInterop.RestoreFile ( );
					}
					catch (Exception e)
					{
						_logger.Log (
							LogCategory.Error,
							String.Format ( "Failed to restore file due to an exception.{0} {1}",Environment.NewLine, e));

					}
					if (_recoveryFileChecker.CanRecoverFile (restoredFilePath))
					{
						var video = _captureArchive.MoveVideoToArchive (restoredFilePath);
						outFilePath = video?.FilePath ?? String.Empty;
					}
					else
					{
						_messageBox.ShowModal (
							_application.MainWindow,
							Resources.RecoverFailedTitle,
							Resources.RecoverFailedMessage);
					}

					// Deleting after every attempt, successful or not, is what lets the loop
					// advance to the next recoverable file.
					_fileRecoveryInterop.DeleteRecoveryFiles ( );
				}

				// outFilePath is empty when nothing was archived, so capture resumes only for an
				// archived file that exists.
				if (_recoveryFileChecker.CanRecoverFile (outFilePath))
				{
					await _capture.ResumeCaptureAsync (outFilePath);
				}
			}
			else if (result == MessageBoxResult.No)
			{
				while (_fileRecoveryInterop.RecoverableFileExists)
				{
					_fileRecoveryInterop.DeleteRecoveryFiles ( );
				}
			}
		}


		private readonly ISnagitLiteApp _application;

		private readonly IFileRecoveryInterop _fileRecoveryInterop;

		private readonly IMessageBox _messageBox;

		private readonly IRecoveryFileChecker _recoveryFileChecker;

		private readonly ILogger _logger;

		private readonly ICaptureActivator _capture;

		private readonly ICaptureArchive _captureArchive;
	}
}
