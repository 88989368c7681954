using System;
using System.Collections;

using Nordedor.Framework.Core.Singleton;

using UnityEngine;
using UnityEngine.Events;

namespace Nordedor.Framework.Components
{
    /// <summary>
    /// Result handed to queued callbacks: the WWW, the stalled seconds counted, and the retries
    /// already made.
    /// </summary>
    public class ExtraInfoDownload
    {
        public WWW www;
        /// <summary>
        /// (second) time take progress package
        /// </summary>
        public float timeDownload;
        public int retryTime;
		
        public ExtraInfoDownload(WWW _www, float _timeDownload, int _retryTime)
        {
            www = _www;
            timeDownload = _timeDownload;
            retryTime = _retryTime;
        }
    }
    public class DownloadFileUtil : SingletonMono<DownloadFileUtil>
    {

        /// <summary>
        /// Download file by Url
        /// </summary>
        /// <param name="url"> url of file need download</param>
        /// <param name="resultCallback"> result of download</param>
        /// <param name="processCallback"> process of download </param>
        /// <param name="secondTimeout"> time to timout download </param>
        /// <param name="maxRetry"> number retry when download fail </param>
        public void OnDownloadFile(string url, Action<ExtraInfoDownload> resultCallback, Action<float> processCallback, float secondTimeout, int maxRetry = 3)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            // A negative timeout becomes 1 s; a timeout of zero is kept.
            if (secondTimeout < 0)
            {
                secondTimeout = 1f;
            }

            // A coroutine starts only when PushToQueue reports a first request. Other callers for
            // the same url receive the result through DispathQueue.
            bool isFirstRequest = ResourceLoaderManager.Instance.PushToQueue(url, resultCallback);
			if (isFirstRequest)
            {
                StartCoroutine(OnDownloadFileRoutine(url, processCallback, secondTimeout, maxRetry));
            }
        }


        /// <summary>
        /// Download file by Url rountine
        /// </summary>
        /// <param name="url"> url of file need download</param>
        /// <param name="processCallback"> process of download </param>
        /// <param name="secondTimeout"> time to timout download </param>
        /// <param name="maxRetry"> number retry when download fail </param>
        /// <param name="retryCount"> curently try time</param>
        /// <returns></returns>
        private IEnumerator OnDownloadFileRoutine(string url, Action<float> processCallback, float secondTimeout, int maxRetry, int retryCount = 0)
        {
            var timeDownload = 0f;
            var w = ResourceLoaderManager.Instance.GetWWW(url);
            // A cached WWW is dispatched at once with zero time and progress 1.
            if (w != null)
            {
                ResourceLoaderManager.Instance.DispathQueue(url, new ExtraInfoDownload(w, 0, retryCount));
                if (null != processCallback)
                {
                    processCallback(1f);
                }
            }
            else
            {
                w = new WWW(url);
                var cachePercent = 0f;
                var unDownLoadStep = 0;
                var isFailDownload = false;
                while (!w.isDone)
                {
                    // Any progress change resets the stall counter.
                    if (Mathf.Abs(cachePercent - w.progress) > 0)
                    {
                        cachePercent = w.progress;
                        unDownLoadStep = 0;
                        if (null != processCallback)
                        {
                            processCallback(cachePercent);
                        }
                    }
                    else
                    {
                        // Each unchanged check waits at least 0.1 s, so 10 * timeout checks means
                        // about timeout seconds without progress. For example, 5 s gives 50
                        // checks.
                        if (++unDownLoadStep > (10 * secondTimeout))
					{
						isFailDownload = true;
						break;
					}
						if (null != processCallback)
						{
							processCallback(cachePercent);
						}
						yield return new WaitForSeconds(0.1f);
						// Only the waits taken while stalled are added, not the time while
						// progress advances.
						timeDownload += 0.1f;
					}

					// An error marks failure, but the loop still runs until isDone or a stall.
					if (!string.IsNullOrEmpty(w.error))
					{
						isFailDownload = true;
					}

					yield return null;
                }
                if (isFailDownload || !string.IsNullOrEmpty(w.error))
                {
					RetryAttempDownloadFile(url, processCallback, secondTimeout, maxRetry, retryCount);
				}
				else
				{
					// Only successful downloads are added to the cache.
					ResourceLoaderManager.Instance.AddWWW(url, w);
					ResourceLoaderManager.Instance.DispathQueue(url, new ExtraInfoDownload(w, timeDownload, retryCount));
				}
			}
        }

        /// <summary>
        /// Retry download
        /// </summary>
        /// <param name="url"> url of file need download</param>
        /// <param name="processCallback"> process of download </param>
        /// <param name="secondTimeout"> time to timout download </param>
        /// <param name="maxRetry"> number retry when download fail </param>
        /// <param name="retryCount"> curently try time</param>
        public void RetryAttempDownloadFile(string url, Action<float> processCallback, float secondTimeout, int maxRetry, int retryCount)
        {
			if (retryCount < maxRetry)
			{
				retryCount++;
				StartCoroutine(OnDownloadFileRoutine(url, processCallback, secondTimeout, maxRetry, retryCount));
			}
			else
			{
				// When retries are used up, the callbacks receive null and must handle it.
				ResourceLoaderManager.Instance.DispathQueue(url, null);
			}
		}
    }
}
