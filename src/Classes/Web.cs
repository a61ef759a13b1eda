/*
 * Provides two static helpers: one opens a URL through the shell and, if that throws anything
 * other than a Win32Exception, retries with IExplore.exe; the other performs an HTTP GET and
 * returns the body as a string. Request keeps one static CookieContainer for all calls, so cookies
 * received by one response are sent with later requests in the same process. It also sends each
 * request through the system proxy using the current user's default credentials.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Xml.Schema;
using System.Diagnostics;
using Microsoft.Win32;

namespace FileOrganiser.Classes
{
    class Web
    {
        /// <summary>
        /// Created by the first Request call and reused by every later one; because it is public
        /// and static, other code can replace or read it.
        /// </summary>
        public static CookieContainer cookieContainer = null;

        #region web browser
        public static bool OpenURL(string sUrl)
        {
            // A bare URL lets the shell choose the registered handler; a Win32Exception is not
            // retried, and false is returned only when the IExplore.exe attempt also throws.
            try
            {
                Process.Start(sUrl);
            }
            catch (Exception objException)
            {
                if (objException.GetType().ToString() != "System.ComponentModel.Win32Exception")
                {
                    try
                    {
                        ProcessStartInfo objStartInfo =
                            new ProcessStartInfo("IExplore.exe", sUrl);
                        Process.Start(objStartInfo);
                        objStartInfo = null;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Open a url and get all the content
        /// </summary>
        /// <param name="sURL">url to open</param>
        /// <param name="sResponse">content readed from the url</param>
        /// <returns>true if complete with no error otherwise false</returns>
        public static bool Request(string sURL, out string sResponse)
        {
            // Every exit leaves sResponse set to one of three things: an empty string, an error
            // message or the response body.
            sResponse = "";

            if (null == cookieContainer)
            {
                cookieContainer = new CookieContainer();
            }

            HttpWebRequest httpRequest = (HttpWebRequest)HttpWebRequest.Create(sURL);
            
            httpRequest.CookieContainer = cookieContainer;
            IWebProxy proxyOld = HttpWebRequest.GetSystemWebProxy();
            proxyOld.Credentials = CredentialCache.DefaultCredentials;
            httpRequest.Proxy = proxyOld;
            httpRequest.Method = "GET";
            httpRequest.ContentLength = 0;
            httpRequest.ContentType = "text/xml";
            
            HttpWebResponse httpResponse = null;
            
            try
            {
                // GetResponse throws a WebException for error statuses such as 404, so those end
                // in the catch with the generic text; the status check only sees replies that did
                // not throw, such as 204.
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                if (httpResponse.StatusCode != HttpStatusCode.OK)
                {
                    sResponse = String.Format("REST failed. Received HTTP {0} error status", httpResponse.StatusCode);
                    return false;
                }
            }
            catch (Exception)
            {
                sResponse = String.Format("REST failed.");
                return false;
            }

            StreamReader sr;
            try
            {
                sr = new StreamReader(httpResponse.GetResponseStream());
                // If reading fails, false is returned with sResponse still empty, because
                // ReadToEnd never completed its assignment.
                sResponse = sr.ReadToEnd();
                sr.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
