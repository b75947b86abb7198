/*
 * Holds an immutable report: an instance ID, its module and entity details, with equality that
 * depends only on the instance ID.
 */
using System;
using VELMELIN.RTK.ReportRepository.SQLite.ReportRepository;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.ReportRepository.SQLite.Models
{
    public class Report : IReport
    {
        public Report(int instanceID, IModule module, string name, string scheme, string identifier, DateTime date, string currency)
        {
            InstanceID = instanceID;
            Module = module;
            Name = name;
            Scheme = scheme;
            Identifier = identifier;
            Date = date;
            Currency = currency;
        }

        /// <summary>
        /// Leaves Module, Name, Scheme, Identifier and Currency null and sets Date to the current
        /// local time.
        /// </summary>
        public Report(int instanceID)
        {
            InstanceID = instanceID;
            Date = System.DateTime.Now;
        }
        
        public int InstanceID { get; }
        public IModule Module { get; }
        public string Name { get; }
        public string Scheme { get; }
        public string Identifier { get; }
        public DateTime Date { get; }
        public string Currency { get; }

        /// <summary>
        /// Two Reports are equal when they have the same runtime type and InstanceID, whatever
        /// their other fields, and the hash code is the InstanceID itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return GetHashCode() == (obj as Report).GetHashCode();
        }

        public override int GetHashCode()
        {
            return this.InstanceID;
        }
    }
}
