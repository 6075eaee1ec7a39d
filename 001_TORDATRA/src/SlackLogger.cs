/*
 * Posts development log messages to a Slack webhook URL as JSON. Print and Printf build the text,
 * wrap it in a PostJob and run its Post on a new thread, so callers don't wait on the network;
 * through the Conditional attributes their call sites compile away unless DEVELOPMENT_BUILD or
 * UNITY_EDITOR is defined. Post sends the body with its own certificate validation callback.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public class SlackLogger {
    private class PostJob
    {
        public string url;
        public string content;
        public bool isAlreadyJson;

        public PostJob(string url, string content)
        {
            this.url = url;
            this.content = content;
        }

        public void Post()
        {
            // Unless marked as JSON, content is escaped into the text field as a JSON string.
            string json = isAlreadyJson ? content : string.Format("{{\"text\":\"{0}\"}}", content.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"));
            byte[] postBytes = Encoding.UTF8.GetBytes(json);

            WebRequest request = WebRequest.Create(url);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                // Set on this request only, so other connections in the process keep the default
                // check.
                httpRequest.ServerCertificateValidationCallback = SlackLogger.MyRemoteCertificateValidationCallback;
            }
            request.Method = "POST";
            request.ContentType = "application/json";
            request.ContentLength = postBytes.Length;

            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(postBytes, 0, postBytes.Length);
                }

                // An error status surfaces as a WebException here; the response body is never
                // read, and closing it frees the connection.
                var response = (HttpWebResponse)request.GetResponse();

                response.Close();
            }
            catch (Exception e) when (e is WebException || e is IOException)
            {
                // An error status or a network failure loses this message only: uncaught on this
                // thread, it would end the process.
            }
        }
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Print (string webhookUrl, object message)
    {
        new Thread(new PostJob(webhookUrl, message.ToString()).Post).Start();
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Printf (string webhookUrl, string format, params object[] args)
    {
        // string.Format runs on the calling thread, so a malformed format string throws to the
        // caller before any thread starts.
        new Thread(new PostJob(webhookUrl, string.Format(format, args)).Post).Start();
    }
    
    private static bool MyRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
        
      // A certificate for the wrong host, or no certificate at all, is rejected outright; only
      // chain errors go on to the retry below.
      if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None) {
          return false;
      }

      // Chain errors with no chain object to rebuild cannot be rechecked, so they fail.
      if (sslPolicyErrors != SslPolicyErrors.None && chain == null) {
          return false;
      }

      bool isOk = true;
      
      // retry chain processing errors with offline revocation checking,
      // without ignoring any verification error
      if (sslPolicyErrors != SslPolicyErrors.None) {
          // Each status other than NoError triggers a rebuild with the same settings, and any
          // failed rebuild makes the result false; statuses NoError and UntrustedRoot cause one
          // rebuild.
          for (int i = 0; i < chain.ChainStatus.Length; i++) {
              if (chain.ChainStatus[i].Status != X509ChainStatusFlags.NoError) {
                  chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                  chain.ChainPolicy.RevocationMode = X509RevocationMode.Offline;
                  chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan (0, 1, 0);
                  chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                  
                  // rebuild chain
                  if (!chain.Build ((X509Certificate2)certificate))
                      isOk = false;
              }
          }
      }
      
      return isOk;
    }
}
