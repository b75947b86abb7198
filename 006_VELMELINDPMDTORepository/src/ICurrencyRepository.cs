/*
 * Declares retrieval of every currency and of a single currency looked up by its ISO code string.
 */
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.DTO.Repository;

public interface ICurrencyRepository
{
    IEnumerable<ICurrency> GetAll();
    ICurrency GetByISOCode(string isoCode);
}
