using System;
using System.Collections.Generic;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Nordedor.Framework.Components
{
    /// <summary>
    /// Bookkeeping for DownloadFileUtil: finished downloads cached by url, and the callbacks waiting
    /// for a url that is still downloading.
    /// </summary>
    public class ResourceLoaderManager : Singleton<ResourceLoaderManager>
    {
        private readonly Dictionary<string, WWW> cache = new Dictionary<string, WWW>();
        private readonly Dictionary<string, List<Action<ExtraInfoDownload>>> queues = new Dictionary<string, List<Action<ExtraInfoDownload>>>();

        /// <summary>
        /// Queues the callback for url; true when it is the first one waiting, so the caller starts
        /// the download.
        /// </summary>
        public bool PushToQueue(string url, Action<ExtraInfoDownload> callback)
        {
            List<Action<ExtraInfoDownload>> queue;
            bool first = !queues.TryGetValue(url, out queue);
            if (first)
            {
                queue = new List<Action<ExtraInfoDownload>>();
                queues[url] = queue;
            }
            queue.Add(callback);
            return first;
        }

        /// <summary>
        /// The cached download for url, or null.
        /// </summary>
        public WWW GetWWW(string url)
        {
            WWW www;
            return cache.TryGetValue(url, out www) ? www : null;
        }

        public void AddWWW(string url, WWW www)
        {
            cache[url] = www;
        }

        /// <summary>
        /// Hands info (null after a failed download) to every callback waiting for url, in order,
        /// and empties its queue.
        /// </summary>
        public void DispathQueue(string url, ExtraInfoDownload info)
        {
            List<Action<ExtraInfoDownload>> queue;
            if (!queues.TryGetValue(url, out queue))
            {
                return;
            }
            queues.Remove(url);
            foreach (Action<ExtraInfoDownload> callback in queue)
            {
                if (callback != null)
                {
                    callback(info);
                }
            }
        }
    }
}
