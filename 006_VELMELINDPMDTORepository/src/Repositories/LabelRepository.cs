/*
 * Returns label text for a DTO code by language, role and owner. On first use for a code it builds
 * Label objects from the mapper's code-to-concept map and caches that sequence per code. The
 * three-argument GetLabel uses the code's own OwnerCode. Both overloads throw KeyNotFoundException
 * when the code is unmapped or no label matches.
 */
using System;
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class LabelRepository : ILabelRepository
    {
        #region Fields

        /// <summary>
        /// Filled only by GetLabelsForCode and never cleared, so later changes to the mapper's
        /// concepts for an already cached code are not seen.
        /// </summary>
        private readonly Dictionary<IDTOCode, IEnumerable<ILabel>> _cache;

        private readonly IMapper _mapper;

        #endregion Fields

        #region Constructors

        public LabelRepository(IMapper mapper)
        {
            _mapper = mapper;
            _cache = new Dictionary<IDTOCode, IEnumerable<ILabel>>();
        }
        #endregion Constructors

        #region Public Methods

        public string GetLabel(IDTOCode code, string languageCode, string role)
        {
            return GetLabel(code, languageCode, role, code.OwnerCode);
        }

        public string GetLabel(IDTOCode code, string languageCode, string role, OwnerCode ownerCode)
        {
            if (code == null)
                throw new ArgumentNullException(nameof(code));

            // SingleOrDefault throws if two labels share the same language, role and owner, so
            // that combination must be unique within a code's labels.
            var label = GetLabelsForCode(code).SingleOrDefault(x => x.LanguageCode == languageCode && x.Role == role && x.OwnerCode == ownerCode);

            if (label != null)
                return label.Text;

            throw new KeyNotFoundException($"No label found for combination - Language: {languageCode} Role: {role} Owner: {ownerCode.BusinessCode}");
        }

        public IEnumerable<ILabel> GetLabelsForCode(IDTOCode code)
        {
            if (code == null)
                throw new ArgumentNullException(nameof(code));

            // A cache hit skips the mapper entirely.
            if (_cache.ContainsKey(code))
                return _cache[code];

            if (_mapper.CodeToConceptMap.ContainsKey(code))
            {
                // The stored Select is lazy, so fresh Label objects are created each time the
                // cached sequence is enumerated.
                _cache.Add(code, _mapper.CodeToConceptMap[code].Labels.Select(x => new Label(x)));
                return _cache[code];
            }

            throw new KeyNotFoundException($"No DTO object mapped with the provided key: {code}");

        }
        #endregion
    }
}
