/*
 * Calls the server's GetServerTime SOAP operation synchronously through the framework's SOAP
 * client base, taking the endpoint from FormAccess.TimeServerUrl at construction. The two
 * event-argument classes hold the result array of an asynchronous completion and expose its first
 * element.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using CC.code;

namespace CC.TimeServer
{
    /// <summary>
    /// Client of the server's time web service (SOAP), at the address TimeServerUrl of the settings.
    /// </summary>
    [WebServiceBinding(Name = "GetTimeSoap", Namespace = "http://tempuri.org/")]
    public class GetTime : SoapHttpClientProtocol
    {
        public GetTime()
        {
            // The address is copied once here, so a later change to TimeServerUrl affects only
            // instances created after it.
            Url = FormAccess.TimeServerUrl;
        }

        [SoapDocumentMethod("http://tempuri.org/GetServerTime", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/")]
        public DateTime GetServerTime()
        {
            // Invoke sends an empty argument list and returns the reply values, with the return
            // value at index 0; a SOAP fault surfaces as an exception from Invoke.
            return (DateTime)Invoke("GetServerTime", new object[0])[0];
        }
    }

    public class GetServerTimeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal GetServerTimeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DateTime Result
        {
            get
            {
                // Throws when the call failed or was cancelled, so results is read only after a
                // success.
                RaiseExceptionIfNecessary();
                return (DateTime)results[0];
            }
        }
    }

    public class HelloWorldCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal HelloWorldCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                // Same guard as above: an error or a cancellation throws before the string cast is
                // reached.
                RaiseExceptionIfNecessary();
                return (string)results[0];
            }
        }
    }
}
