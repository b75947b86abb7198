/*
 * Event that carries one entity identifier, set by the constructor and kept in a public field that
 * can be reassigned afterwards.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.Settings.Models;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class OpenEntityIdentifierSettingsEvent : IEvent
    {
        public IEntityIdentifier EntityIdentifier;

        public OpenEntityIdentifierSettingsEvent(IEntityIdentifier entityIdentifier)
        {
            this.EntityIdentifier = entityIdentifier;
        }
    }
}
