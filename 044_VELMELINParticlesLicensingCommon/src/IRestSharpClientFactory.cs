/*
 * Supplies callers with a RestSharp client through one factory method.
 */
using RestSharp;

namespace VELMELIN.Particles.Licensing.CommonUtilities
{
    public interface IRestSharpClientFactory
    {
        IRestClient GetRestClient();
    }
}
