/*
 * Builds a QName from columns named by the caller, with or without a namespace column.
 */
using System.Data;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public interface IQNameHelper
{
     QName GetQName(IDataReader reader, string namespaceColumn, string prefixColumn, string localNameColumn);
     QName GetQName(IDataReader reader, string prefixColumn, string localNameColumn);
}
