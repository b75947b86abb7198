/*
 * Holds settable delegates that map an int to a single member or to a sequence of members.
 */
using System;
using System.Collections.Generic;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;

public interface IMemberResolver
{
    Func<int, IMember> GetMappedObject { get; set; }

    Func<int, IEnumerable<IMember>> GetMappedChildren { get; set; }
}
