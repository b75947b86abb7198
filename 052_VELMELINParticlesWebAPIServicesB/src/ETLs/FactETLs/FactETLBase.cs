/*
 * Shared helpers for fact ETLs that turn a raw DDS cell into what is stored. GetFactDecimal asks
 * the decimal resolver for precision, but only for numeric data types. GetValue swaps enumeration
 * codes for their mapped labels. IsClosedTable classifies a structure/repository pair as a closed
 * table when the repository has no context columns.
 */
using VELMELIN.Particles.WebAPI.Services.BFTService.Helpers;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.FactETLs
{
    internal class FactETLBase
    {
        private readonly IDecimalResolver _decimalResolver;
        private readonly IMemberMappingProvider _memberMappingProvider;

        public FactETLBase(IDecimalResolver decimalResolver, IMemberMappingProvider memberMappingProvider)
        {
            _decimalResolver = decimalResolver;
            _memberMappingProvider = memberMappingProvider;
        }

        /// <summary>
        /// Only these four data types count as numeric; every other type gets a null decimal.
        /// </summary>
        private bool IsNumericDataType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.DECIMAL:
                case DataType.INTEGER:
                case DataType.MONETARY:
                case DataType.PERCENTAGE:
                    return true;
                default:
                    return false;
            }
        }

        protected int? GetFactDecimal(IDDSFactColumn factColumn, dynamic value)
        {
            if (IsNumericDataType(factColumn.DataType))
            {
                return _decimalResolver.ResolvDecimal(value, factColumn);
            }
            else
            {
                return null;
            }
        }

        protected object GetValue(IDDSFactColumn factColumn, dynamic value)
        {
            // Enumerations are only mapped when a value is present; null values and other types
            // pass through unchanged.
            if (factColumn.DataType == DataType.ENUMERATION && value != null)
            {
                try
                {
                    // For example, a stored "3" converts to 3 and is replaced by GetLabel(3). If
                    // the conversion or the lookup throws, the raw value is kept instead.
                    return _memberMappingProvider.GetLabel(Convert.ToInt32(value));
                }
                catch
                {
                    return value;
                }
            }

            return value;
        }

        /// <summary>
        /// A repository without context columns has fixed cells, so it counts as a closed table.
        /// </summary>
        protected bool IsClosedTable(KeyValuePair<IDDSStructure, IDDSRepository> dds)
        {
            return !dds.Value.GetContextColumns().Any();
        }

    }
}
