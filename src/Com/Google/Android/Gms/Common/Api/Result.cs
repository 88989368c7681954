namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Common Api Result interface for a status - both the Android
    /// <a href="https://developers.google.com/android/reference/com/google/android/gms/common/api/PendingResult">PendingResult</a>
    /// and iOS
    /// <code>GPGPendingResult</code>
    /// map to this one.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns the current <a href="https://developers.google.com/android/reference/com/google/android/gms/common/api/Status">Status</a>.
        /// </summary>
        /// <returns>Current <a href="https://developers.google.com/android/reference/com/google/android/gms/common/api/Status">Status</a>.</returns>
        Status getStatus();
    }

}
