/*
 * Exposes a table axis built from the reader's current row. It reads Order and AxisOrientation,
 * then creates a concept from the same row under the code "Orientation,Order", for example
 * "<orientation name>,2" for Order 2. Dates, labels, owner, code and release are all forwarded to
 * that concept.
 */
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.Converters;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Enums;
using VELMELIN.DPM.Model.Interfaces;
using VELMELIN.DPM.Model.Reporting.Tables;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;

public sealed class AxisProxy : ExternalPropertiesProvider, IAxis
{
    private readonly IConcept<string> _concept;

    public AxisProxy(
        IDataReaderHelper dataReaderHelper,
        IAxisOrientationConverter axisOrientationConverter,
        IDataReader dataReader,
        IConceptProxyFactory<string> conceptProxyFactory,
        int id)
    {
        Order = dataReaderHelper.GetInt32(dataReader, "Order");
        Orientation = axisOrientationConverter.GetOrientation(dataReaderHelper.GetString(dataReader, "AxisOrientation"));
        // Must run after Orientation and Order are set, since they form the code. The row must
        // also carry the concept columns that ConceptProxy reads.
        _concept = conceptProxyFactory.GetConcept(string.Format("{0},{1}", Orientation, Order), dataReader);
    }

    public int Order { get; }

    public Orientation Orientation { get; }

    public DateTime? CreationDate => _concept.CreationDate;

    public IEnumerable<ILabel> Labels => _concept.Labels;

    public IOwner? Owner => _concept.Owner;

    public DateTime? ModifiedOn => _concept.ModifiedOn;

    public DateTime? ValidFrom => _concept.ValidFrom;

    public DateTime? ValidTo => _concept.ValidTo;

    public string Code => _concept.Code;

    public IRelease? Release => _concept.Release;
}
