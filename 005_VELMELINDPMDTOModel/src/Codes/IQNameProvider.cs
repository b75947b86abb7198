/*
 * Exposes a model QName for types that can supply one.
 */
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.DTO.Model.Codes;

public interface IQNameProvider
{
    QName QName { get; }
}
