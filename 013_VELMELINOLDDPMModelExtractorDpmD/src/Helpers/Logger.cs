/*
 * Exposes one shared log4net logger, named "log", through a static field.
 */
using log4net;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
  public static class Logger
  {
    public static ILog log = LogManager.GetLogger("log");
  }
}
