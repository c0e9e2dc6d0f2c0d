/*
 * Supplies the identity library's unlock, trial and user-action callbacks as no-ops. Every action
 * does nothing and every yes/no query returns false, so trial extension, trial reset and key
 * unlocking never succeed.
 */
using Identity.Product.UI.Interfaces;

namespace LiteRecorderCommon.SignIn
{
	class IdentityAction : IUnlocker, ITrialManager, IUserAction
	{
		public void ContactUs()
		{
		}

		public bool ExtendTrial()
		{
			return false;
		}

		public void GiveFeedback()
		{
		}

		public void LostKey()
		{
		}

		public void OnTrialWelcomeComplete()
		{
		}

		public void Purchase()
		{
		}

		public void ShowMyAccount()
		{
		}

		public void Subscribe()
		{
		}

		public bool TrialReset()
		{
			return false;
		}

		public bool UnlockThreadSafe(string key, UnlockContext unlockContext)
		{
			return false;
		}
	}
}
