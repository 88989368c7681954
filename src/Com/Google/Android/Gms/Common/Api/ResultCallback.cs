namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Result callback used by async implementations to return the result.
    /// </summary>
    /// <typeparam name="R">Type of the result.</typeparam>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called when the async result is complete.
        /// </summary>
        /// <param name="result">The result of the async operation.</param>
        void onResult(R result);
    }

}
