/*
 * Describes a calendar entry by identifier, start and end times, event name and description, all
 * read-only.
 */
using System;

namespace Obbezo.Xam.SM.Models.Interfaces
{
    public interface ISyncfusionAppointment
    {
        long ID { get; }
        DateTime From { get; }

        DateTime To { get; }


        string EventName { get; }

        string Description { get; }       
    }


}
