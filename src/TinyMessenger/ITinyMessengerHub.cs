/*
 * Message hub contract: each Subscribe overload registers a delivery action for one message type,
 * optionally with a filter, a strong-reference flag and an ITinyMessageProxy, and returns a token.
 * Unsubscribe takes that token, and Publish or PublishAsync hand a message to the hub. Every
 * member limits TMessage to a class that implements ITinyMessage.
 */
using System;

namespace TinyMessenger
{
	public interface ITinyMessengerHub
	{
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage;

		/// <summary>
		/// A proxy's Deliver method receives both the message and the subscription, so the proxy
		/// decides how each delivery runs.
		/// </summary>
		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage;

		TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;

		/// <summary>
		/// Takes the token that an earlier Subscribe call returned.
		/// </summary>
		void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;

		void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;

		void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage;

		/// <summary>
		/// Returns void, so the AsyncCallback is the caller's only way to learn when the publish
		/// completes.
		/// </summary>
		void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage;
	}
}
