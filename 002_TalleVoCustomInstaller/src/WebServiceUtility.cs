/*
 * Checks whether a URL answers an HTTP request with status 200 OK, logging any failure and
 * returning false for it.
 */
using System;
using System.Net;

using TalleVo.CustomInstaller.Utilities;


namespace TalleVo.CustomInstaller
{
    public static class WebServiceUtility
    {
        public static bool IsUrlValid(string webURL)
        {
            bool result = false;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(webURL);
                request.Timeout = 10000; 
                // Error statuses such as 404 make GetResponse throw a WebException, which the
                // catch blocks handle. The wait is capped at 10 seconds.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                result = response.StatusCode == HttpStatusCode.OK;
                response.Close();
            }
            catch (WebException webEx)
            {
                result = false;
                LogUtility.WriteErrorEventLog("WebServiceUtility-IsUrlValid", webEx.Message);
            }
            catch (Exception ex)
            {
                result = false;
                LogUtility.WriteErrorEventLog("WebServiceUtility-IsUrlValid", ex.Message);
            }

            return result;
        }
    }
}
