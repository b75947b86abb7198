/*
 * Contract for translating column values between database and application forms, and for resolving
 * currency members by database id.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Structure;
using SqlKata;

namespace VELMELIN.Particles.DDS.Repository.Database
{
    public interface IDataConverter
    {
        ICurrencyMember GetCurrencyMember(long? id);

        object GetDatabaseValue(object value);
        object GetApplicationValue(IDdsColumn column, object value);
    }
}
