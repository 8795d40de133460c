// Replacement of the lot-service host: the wire format of its ASMX-style JSON services.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace LotManager.Server
{
    /// <summary>
    /// One endpoint: gets the request payload (the "req" object) and returns the reply payload
    /// (the "d" object). Runs under the state's lock.
    /// </summary>
    public delegate JsonObject EndpointHandler(ServerState oState, JsonObject oReq);

    /// <summary>
    /// Reads {"req": {...}} and writes {"d": {..., "ErrorInfo": {"Code": n, "Description": "..."}}}.
    /// Member names of requests are matched without regard to case (the app sends SessionID and
    /// sessionID alike).
    /// </summary>
    public static class Envelope
    {
        public const int CODE_OK = 0;
        public const int CODE_INVALID_LOGIN = 1;
        public const int CODE_INVALID_REQUEST = 2;
        public const int CODE_SESSION_CLOSED = -100;

        private static readonly JsonNodeOptions c_oNodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Runs oHandler on the request of oContext and writes its reply. A body that is not
        /// {"req": {...}} or a handler that throws is answered with HTTP 500 and {"Message": "..."},
        /// as an ASMX host answers a fault.
        /// </summary>
        public static async Task Handle(HttpContext oContext, ServerState oState, EndpointHandler oHandler)
        {
            string sBody;
            using (StreamReader oReader = new StreamReader(oContext.Request.Body))
            {
                sBody = await oReader.ReadToEndAsync();
            }

            JsonObject oReq;
            try
            {
                oReq = JsonNode.Parse(sBody, c_oNodeOptions)?["req"] as JsonObject;
            }
            catch (JsonException)
            {
                oReq = null;
            }
            if (oReq == null)
            {
                await WriteFault(oContext, "Invalid request: the body must be JSON of the form {\"req\": {...}}");
                return;
            }

            JsonObject oPayload;
            try
            {
                lock (oState.SyncRoot)
                {
                    oPayload = oHandler(oState, oReq);
                }
            }
            catch (Exception E)
            {
                await WriteFault(oContext, E.Message);
                return;
            }

            if (oPayload == null)
            {
                oPayload = new JsonObject();
            }
            if (!oPayload.ContainsKey("ErrorInfo"))
            {
                oPayload["ErrorInfo"] = ErrorInfo(CODE_OK, "");
            }

            oContext.Response.StatusCode = StatusCodes.Status200OK;
            oContext.Response.ContentType = "application/json; charset=utf-8";
            await oContext.Response.WriteAsync(new JsonObject { ["d"] = oPayload }.ToJsonString());
        }

        private static async Task WriteFault(HttpContext oContext, string sMessage)
        {
            oContext.Response.StatusCode = StatusCodes.Status500InternalServerError;
            oContext.Response.ContentType = "application/json; charset=utf-8";
            await oContext.Response.WriteAsync(new JsonObject { ["Message"] = sMessage }.ToJsonString());
        }

        #region Replies

        public static JsonObject ErrorInfo(int iCode, string sDescription)
        {
            return new JsonObject { ["Code"] = iCode, ["Description"] = sDescription ?? "" };
        }

        /// <summary>
        /// A reply payload that carries only an error.
        /// </summary>
        public static JsonObject Error(int iCode, string sDescription)
        {
            return new JsonObject { ["ErrorInfo"] = ErrorInfo(iCode, sDescription) };
        }

        #endregion

        #region Request members

        public static string GetString(JsonObject oObject, string sName)
        {
            JsonNode oNode = oObject?[sName];
            if (oNode is JsonValue oValue)
            {
                return (oValue.GetValueKind() == JsonValueKind.String) ? oValue.GetValue<string>() : oValue.ToJsonString();
            }

            return null;
        }

        /// <summary>
        /// A number, or a string holding one; 0 when absent or not a number.
        /// </summary>
        public static long GetLong(JsonObject oObject, string sName)
        {
            long lValue;
            JsonNode oNode = oObject?[sName];
            if (oNode is JsonValue oValue)
            {
                if ((oValue.GetValueKind() == JsonValueKind.Number) && oValue.TryGetValue<long>(out lValue))
                {
                    return lValue;
                }
                if ((oValue.GetValueKind() == JsonValueKind.String) && long.TryParse(oValue.GetValue<string>(), out lValue))
                {
                    return lValue;
                }
            }

            return 0;
        }

        public static JsonObject GetObject(JsonObject oObject, string sName)
        {
            return oObject?[sName] as JsonObject;
        }

        #endregion

        #region Session check

        /// <summary>
        /// The session id of a request: its SessionID (any case), else its Context.SessionID.
        /// </summary>
        public static long GetSessionID(JsonObject oReq)
        {
            long lSessionID = GetLong(oReq, "SessionID");
            if (lSessionID == 0)
            {
                lSessionID = GetLong(GetObject(oReq, "Context"), "SessionID");
            }

            return lSessionID;
        }

        /// <summary>
        /// Finds the open session the request names. Returns null and sets oSession when it is
        /// open; otherwise returns the reply for an unknown or closed session (Code -100).
        /// </summary>
        public static JsonObject CheckSession(ServerState oState, JsonObject oReq, out Session oSession)
        {
            oSession = oState.FindOpenSession(GetSessionID(oReq));
            if (oSession == null)
            {
                return Error(CODE_SESSION_CLOSED, "Session closed");
            }

            return null;
        }

        /// <summary>
        /// As CheckSession, and finds the job the request's JobID names: returns null and sets both
        /// when they are found; otherwise the reply for a closed session or an unknown vehicle.
        /// </summary>
        public static JsonObject CheckJob(ServerState oState, JsonObject oReq, out Session oSession, out JobData oJob)
        {
            oJob = null;
            JsonObject oError = CheckSession(oState, oReq, out oSession);
            if (oError == null)
            {
                oJob = oState.FindJob(GetLong(oReq, "JobID"));
                if (oJob == null)
                {
                    oError = Error(CODE_INVALID_REQUEST, "Unknown vehicle " + GetLong(oReq, "JobID"));
                }
            }

            return oError;
        }

        #endregion
    }
}
