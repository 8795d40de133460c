namespace BririDex.Shared.Core.Communication.SignalR.Requests
{
	/// <summary>
	/// Signal r manager request.
	/// </summary>
	public class SignalRManagerRequest : QuameFen.Shared.Common.ObjectBase
	{
		/// <summary>
		/// Selects which branch of SignalRManager.PerformTask handles the request.
		/// </summary>
		public SignalRManagerRequestType SignalRManagerRequestType { get; set; }
	}
}
