/*
 * Builds a proxy from the system default settings with the current user's credentials, and checks
 * whether a file exists at an http or ftp URI. The check picks a request type by scheme, sends a
 * header-only request (HEAD for http, SIZE for ftp) with the given credentials, proxy and timeout,
 * and turns any exception from the request into false.
 */
using System;
using System.Net;

namespace Obretor.Net.Tools.SDK.Core
{
    public static class NetUtils
    {
        public static WebProxy GetDefaultProxy()
        {
            WebProxy proxy = new WebProxy();
            proxy.Credentials = CredentialCache.DefaultCredentials;
            // Any exception while reading the system default proxy leaves Address null instead of
            // reaching the caller.
            try { proxy.Address = WebProxy.GetDefaultProxy().Address; }
            catch { proxy.Address = null;}
            return proxy;
        }

        public static bool CheckUriToFileExistence(string fileUri, NetworkCredential credentials, WebProxy proxy)
        {
            // Uses a 5000 ms timeout.
            return CheckUriToFileExistence(fileUri, credentials, proxy, 5000);
        }

        /// <summary>
        /// Returns true only when an http HEAD answers 200 or an ftp SIZE answers FileStatus. Any
        /// other scheme, including https, and any error or timeout return false.
        /// </summary>
        public static bool CheckUriToFileExistence(string fileUri, ICredentials credentials, WebProxy proxy, int Timeout)
        {
            // An invalid or relative URI string throws here, outside both try blocks, so it
            // reaches the caller instead of returning false.
            Uri uri = new Uri(fileUri);
            bool fileFound = false;

            switch (uri.Scheme.Trim().ToLower())
            {
                case "http":
                    HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(fileUri);
                    httpRequest.Credentials = credentials;
                    // When no credentials were given, the request falls back to the default
                    // credentials of the current process.
                    if (httpRequest.Credentials == null) httpRequest.UseDefaultCredentials = credentials == null;
                    httpRequest.Proxy = proxy;
                    httpRequest.Timeout = Timeout;
                    httpRequest.Method = "HEAD";

                    try
                    {
                        HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                        // Error statuses make GetResponse throw into the catch, so only a 200
                        // answer gives true.
                        fileFound = httpResponse.StatusCode == HttpStatusCode.OK;
                        httpResponse.Close();
                    }
                    catch { fileFound = false;}
                    break;
                case "ftp":

                    FtpWebRequest webRequest = (FtpWebRequest)WebRequest.Create(fileUri);
                    // Null or the DefaultCredentials object itself leave the request's own
                    // credentials unset.
                    if (credentials != null && !ReferenceEquals(credentials, CredentialCache.DefaultCredentials)) webRequest.Credentials = credentials;
                    // The proxy is dropped when it is null, has no address or has an http address,
                    // so SIZE is then sent directly.
                    webRequest.Proxy = proxy == null || proxy.Address == null || String.Compare(proxy.Address.Scheme, "http", true) == 0 ? null : proxy;
                    webRequest.Timeout = Timeout;
                    webRequest.Method = "SIZE";

                    try
                    {
                        FtpWebResponse ftpResponse = (FtpWebResponse)webRequest.GetResponse();
                        fileFound = ftpResponse.StatusCode == FtpStatusCode.FileStatus;
                        ftpResponse.Close();
                    }
                    catch { fileFound = false; }

                    break;
                default: break;
            


            }
        
            return fileFound;
        }
    }
}
