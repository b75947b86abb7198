/*
 * Event that carries a sequence of entity identifiers, stored exactly as given to the constructor.
 */
using VELMELIN.RTP.EventBusRepository.Event.Abstract;
using VELMELIN.RTP.Settings.Models;
using System.Collections.Generic;

namespace VELMELIN.RTP.WPF.SharedEvents
{
    public class EntityIdentifiersListUpdatedEvent : IEvent
    {
        /// <summary>
        /// Holds the caller's reference, so a lazy query is evaluated again on each enumeration.
        /// </summary>
        public IEnumerable<IEntityIdentifier> EntityIdentifiers;

        public EntityIdentifiersListUpdatedEvent(IEnumerable<IEntityIdentifier> entityIdentifiers)
        {
            this.EntityIdentifiers = entityIdentifiers;
        }
    }
}
