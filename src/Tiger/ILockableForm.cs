namespace Tiger
{
    /// <summary>
    /// Interface for forms whose controls can be locked and unlocked,
    /// and which report progress and status.
    /// </summary>
    public interface ILockableForm
    {
        /// <summary>
        /// Calls to LockGUI and UnlockGUI are expected to come in pairs around long work.
        /// </summary>
        void LockGUI();
        void UnlockGUI();
        int MyProgress(int max, int step);
        int StatusCallback(string msg, int code);
    }
}
