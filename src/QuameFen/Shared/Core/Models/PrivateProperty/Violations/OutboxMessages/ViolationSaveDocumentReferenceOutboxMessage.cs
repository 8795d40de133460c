using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Queued message body of an uploaded document; it is the SaveDocumentReference request payload itself.
    /// </summary>
    public class ViolationSaveDocumentReferenceOutboxMessage : SaveDocumentReferenceRequestPayload { }
}
