using System;
using System.Net;
using System.Threading.Tasks;
using Common.Core.Logging;

namespace Common.Core.Helpers
{
    public class InternetHelper
    {
        /// <summary>
        /// Sends a GET request through the default web proxy. With suppressErrors a failed request
        /// is logged and the task still completes, for callers that do not await it.
        /// </summary>
        public async Task SendGETRequestAsync(string url, bool suppressErrors)
        {
            try
            {
                using (WebResponse response = await WebRequest.Create(url).GetResponseAsync())
                {
                }
            }
            catch (Exception ex) when (suppressErrors)
            {
                Logger.Log(string.Format("GET {0} failed: {1}", url, ex.Message));
            }
        }
    }
}
