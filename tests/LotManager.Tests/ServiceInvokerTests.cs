/*
 * Exercises ServiceInvoker with the patrol getByID service against a one-shot HttpListener on a
 * loopback port. Call starts the listener, points ObreRenervice.Host at it and invokes with ID 77
 * and a callback that records that it ran. It returns the result, the callback flag and what the
 * listener received. The tests cover a zero error code, non-zero host codes and a port where
 * nothing listens.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID;
using Xunit;

namespace LotManager.Tests
{
    /// <summary>
    /// ServiceInvoker through a first-commit service (patrol getByID) against a local listener that
    /// answers each call with a fixed reply.
    /// </summary>
    public class ServiceInvokerTests
    {
        /// <summary>
        /// The listener answers exactly one request; awaiting oServe after the invoke makes sure
        /// sBody is written before it is returned.
        /// </summary>
        private static async Task<(ExecuteResult<GetByIDResponsePayload> Result, bool CallbackRan, string Body)> Call(string sReply, int iStatus = 200)
        {
            int iPort = FreePort();
            string sBody = null;
            using var oListener = new HttpListener();
            oListener.Prefixes.Add($"http://127.0.0.1:{iPort}/");
            oListener.Start();
            Task oServe = Task.Run(async () =>
            {
                var oContext = await oListener.GetContextAsync();
                // Body and path are joined with a space so that one string serves both the
                // Contains check on the JSON and the EndsWith check on the path.
                sBody = new System.IO.StreamReader(oContext.Request.InputStream).ReadToEnd() + " " + oContext.Request.Url.AbsolutePath;
                oContext.Response.StatusCode = iStatus;
                byte[] aReply = Encoding.UTF8.GetBytes(sReply);
                oContext.Response.OutputStream.Write(aReply, 0, aReply.Length);
                oContext.Response.Close();
            });
            ObreRenervice.Host = $"http://127.0.0.1:{iPort}/";
            bool bCallbackRan = false;
            var oResult = await new ServiceInvoker().InvokeWebServiceMethod<GetByIDRequest, GetByIDRequestPayload, GetByIDResponse, GetByIDResponsePayload, GetByIDService, GetByIDResponsePayload>(
                new GetByIDRequestPayload { ID = 77 }, new ExecuteResult<GetByIDResponsePayload>(),
                async (p, r) => { bCallbackRan = true; r.Success = true; await Task.CompletedTask; });
            await oServe;
            return (oResult, bCallbackRan, sBody);
        }

        internal static int FreePort()
        {
            // Port 0 lets the OS pick an unused port; the socket is stopped at once so that only
            // the number is kept.
            var oSocket = new TcpListener(IPAddress.Loopback, 0);
            oSocket.Start();
            int iPort = ((IPEndPoint)oSocket.LocalEndpoint).Port;
            oSocket.Stop();
            return iPort;
        }

        [Fact]
        public async Task SuccessRunsTheCallbackWithThePayload()
        {
            var oCall = await Call("{\"d\":{\"PatrolJobs\":[{\"id\":5}],\"ErrorInfo\":{\"Code\":0,\"Description\":\"\"}}}");
            // The payload goes out wrapped as req, and the request path ends in getByID under the
            // pp patrol job service.
            Assert.Contains("{\"req\":{\"ID\":77}}", oCall.Body);
            Assert.EndsWith("/pp/patrolJobService.asmx/getByID", oCall.Body);
            Assert.True(oCall.CallbackRan);
            Assert.True(oCall.Result.Success);
            Assert.Equal(5, oCall.Result.Result.PatrolJobs[0].id);
        }

        /// <summary>
        /// Both -100 and 12 are non-zero codes, so the call counts as Executed but not as a
        /// Success, and the host's code and description are copied into the result.
        /// </summary>
        [Theory]
        [InlineData(-100, "Session closed")]
        [InlineData(12, "Unknown patrol")]
        public async Task HostErrorCodeIsReportedWithoutTheCallback(int iCode, string sMessage)
        {
            var oCall = await Call("{\"d\":{\"PatrolJobs\":[],\"ErrorInfo\":{\"Code\":" + iCode + ",\"Description\":\"" + sMessage + "\"}}}");
            Assert.False(oCall.CallbackRan);
            Assert.False(oCall.Result.Success);
            Assert.True(oCall.Result.Executed);
            Assert.Equal(iCode, oCall.Result.ErrorCode);
            Assert.Equal(sMessage, oCall.Result.ErrorMessage);
        }

        [Fact]
        public async Task NoAnswerIsACommunicationFailure()
        {
            // A fresh free port with no listener means nothing answers, so the invoker reports
            // ERROR_COMMUNICATION and Executed stays false.
            ObreRenervice.Host = $"http://127.0.0.1:{FreePort()}/";
            var oResult = await new ServiceInvoker().InvokeWebServiceMethod<GetByIDRequest, GetByIDRequestPayload, GetByIDResponse, GetByIDResponsePayload, GetByIDService, GetByIDResponsePayload>(
                new GetByIDRequestPayload { ID = 1 }, new ExecuteResult<GetByIDResponsePayload>(), (p, r) => Task.CompletedTask);
            Assert.False(oResult.Success);
            Assert.False(oResult.Executed);
            Assert.Equal(ServiceInvoker.ERROR_COMMUNICATION, oResult.ErrorCode);
        }
    }
}
