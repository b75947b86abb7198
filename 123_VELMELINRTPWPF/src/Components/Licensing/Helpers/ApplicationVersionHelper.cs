/*
 * Reports, as text, the version of the assembly holding this object's runtime type.
 */
using System.Reflection;

namespace VELMELIN.RTP.WPF.Components.Licensing.Helpers
{
    public class ApplicationVersionHelper
    {
        public string ApplicationVersion => Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();
    }
}
