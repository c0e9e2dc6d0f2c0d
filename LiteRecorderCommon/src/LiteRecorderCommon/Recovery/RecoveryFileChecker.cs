/*
 * A path counts as recoverable only when it is not null, empty or whitespace and the injected file
 * abstraction reports that it exists.
 */
using SnagitLite.Utilities;
using System;

namespace LiteRecorderCommon.Recovery
{
	public class RecoveryFileChecker
		: IRecoveryFileChecker
	{
		public RecoveryFileChecker ( IFile file )
		{
			_file = file;
		}

		public bool CanRecoverFile ( string filePath )
		{
			if (String.IsNullOrWhiteSpace (filePath))
			{
				return false;
			}

			return _file.Exists (filePath);
		}

		private readonly IFile _file;
	}
}
