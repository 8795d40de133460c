using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.Core.App;
using QuameFen.Shared.Core.Models.Common;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Base of every web service: posts the JSON of Request to Url and reads the reply as JSON.
    /// Subclasses set ServiceUrlSegment (area, e.g. pp/patrolJobService.asmx/) and
    /// MethodUrlSegment (e.g. getByID).
    /// </summary>
    public class ObreRenervice
    {
        #region Constants

        protected const string CONTENT_TYPE = "application/json";

        #endregion

        #region Static Settings

        private static readonly HttpClient m_oHttpClient = new HttpClient() { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Scheme, host and port every service is called at; defaults to Constants.RANGER_HOST.
        /// It replaces the scheme and host written in a ServiceUrlSegment (only the segment's path
        /// is kept; relative segments are appended), so setting it to e.g. http://127.0.0.1:5000/
        /// points every service at a local server.
        /// </summary>
        public static string Host { get; set; } = Constants.RANGER_HOST;

        /// <summary>
        /// Seconds to wait for an answer before the call counts as failed.
        /// </summary>
        public static int TimeoutSeconds { get; set; } = 30;

        #endregion

        #region Public Properties

        public string ServiceUrlSegment { get; set; }
        public string MethodUrlSegment { get; set; }

        /// <summary>
        /// The request object; its JSON serialization is the body sent.
        /// </summary>
        public object Request { get; set; }

        /// <summary>
        /// Filled by ExecuteAsync; StatusCode stays 0 when no HTTP answer arrived.
        /// </summary>
        public TransactionMetaData TransactionMetaData { get; protected set; }

        /// <summary>
        /// Why ExecuteAsync returned no response; null when a response was read.
        /// </summary>
        public string ErrorMessage { get; protected set; }

        /// <summary>
        /// Host + path of ServiceUrlSegment + MethodUrlSegment.
        /// </summary>
        public string Url
        {
            get
            {
                string sPath = ServiceUrlSegment ?? "";
                Uri oSegmentUri;
                if (Uri.TryCreate(sPath, UriKind.Absolute, out oSegmentUri) && (oSegmentUri.Scheme == Uri.UriSchemeHttp || oSegmentUri.Scheme == Uri.UriSchemeHttps))
                {
                    sPath = oSegmentUri.AbsolutePath;
                }

                string sHost = Host ?? Constants.RANGER_HOST;
                if (!sHost.EndsWith("/"))
                {
                    sHost += "/";
                }

                return new Uri(new Uri(sHost), sPath.TrimStart('/') + (MethodUrlSegment ?? "")).AbsoluteUri;
            }
        }

        #endregion

        #region Constructors

        public ObreRenervice()
        {
            Logger.Trace("[ObreRenervice:ObreRenervice]");

            TransactionMetaData = new TransactionMetaData();
        }

        #endregion

        #region Execute

        /// <summary>
        /// Posts Request and returns the reply deserialized as TResponse. Returns null, with
        /// ErrorMessage set, when no answer arrives in time, the HTTP status is not a success or
        /// the reply is not valid JSON; it does not throw.
        /// </summary>
        public async Task<TResponse> ExecuteAsync<TResponse>() where TResponse : class
        {
            TResponse oResponse = null;
            TransactionMetaData oMetaData = new TransactionMetaData();
            TransactionMetaData = oMetaData;
            ErrorMessage = null;

            try
            {
                oMetaData.Url = Url;
                oMetaData.RequestJson = JsonConvert.SerializeObject(Request);
                oMetaData.StartTime = DateTime.Now;
                Logger.Trace("[ObreRenervice:ExecuteAsync] Url=" + oMetaData.Url);
                Logger.Trace("[ObreRenervice:ExecuteAsync] RequestJson=" + oMetaData.RequestJson);

                using (CancellationTokenSource oCancellation = new CancellationTokenSource(TimeSpan.FromSeconds(TimeoutSeconds)))
                using (StringContent oContent = new StringContent(oMetaData.RequestJson, Encoding.UTF8, CONTENT_TYPE))
                using (HttpResponseMessage oHttpResponse = await m_oHttpClient.PostAsync(oMetaData.Url, oContent, oCancellation.Token).ConfigureAwait(false))
                {
                    oMetaData.StatusCode = (int)oHttpResponse.StatusCode;
                    oMetaData.ResponseJson = await oHttpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    Logger.Trace("[ObreRenervice:ExecuteAsync] StatusCode=" + oMetaData.StatusCode + " ResponseJson=" + oMetaData.ResponseJson);

                    if (oHttpResponse.IsSuccessStatusCode)
                    {
                        oResponse = JsonConvert.DeserializeObject<TResponse>(oMetaData.ResponseJson);
                        if (oResponse == null)
                        {
                            ErrorMessage = "Empty response from host";
                        }
                    }
                    else
                    {
                        ErrorMessage = GetFaultMessage(oMetaData.ResponseJson) ?? ("Host error " + oMetaData.StatusCode + " " + oHttpResponse.ReasonPhrase);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                ErrorMessage = "Communication Failure: no answer from host";
                Logger.Trace("[ObreRenervice:ExecuteAsync] Timeout");
            }
            catch (HttpRequestException E)
            {
                ErrorMessage = "Communication Failure: " + E.Message;
                Logger.Trace("[ObreRenervice:ExecuteAsync] EXCEPTION E=" + E.ToString());
            }
            catch (JsonException E)
            {
                ErrorMessage = "Invalid response from host";
                Logger.Trace("[ObreRenervice:ExecuteAsync] EXCEPTION E=" + E.ToString());
            }
            catch (Exception E)
            {
                ErrorMessage = "Communication Failure: " + E.Message;
                Logger.Trace("[ObreRenervice:ExecuteAsync] EXCEPTION E=" + E.ToString());
            }
            oMetaData.EndTime = DateTime.Now;

            Logger.Trace("[ObreRenervice:ExecuteAsync] ErrorMessage=" + (ErrorMessage ?? "NULL"));
            return oResponse;
        }

        /// <summary>
        /// The "Message" of an error reply such as {"Message": "..."}; null if there is none.
        /// </summary>
        protected static string GetFaultMessage(string sJson)
        {
            string sMessage = null;

            try
            {
                JObject oFault = JObject.Parse(sJson);
                sMessage = (string)oFault["Message"];
            }
            catch (Exception)
            {
                sMessage = null;
            }

            return sMessage;
        }

        #endregion
    }
}
