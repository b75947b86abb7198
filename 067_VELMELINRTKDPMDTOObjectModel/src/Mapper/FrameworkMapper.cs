/*
 * Maps a source framework to a DTO framework with its labels, description, external codes and a
 * code of owner code, concept code and release.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class FrameworkMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.Framework Map(VELMELIN.OLDDPM.Model.Framework srcFramework)
        {
            var framework = new Model.Framework();
        	mapper.Map(srcFramework, framework);
            framework.Code = new Code(srcFramework.Owner.Code, srcFramework.Code, srcFramework.Release);
            framework.ExternalCodes = srcFramework.ExternalCodes;

            return framework;
        }
    }
}
