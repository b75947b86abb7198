/*
 * Keeps a count and a total elapsed time for each query key, in one static dictionary shared by
 * the whole process. A caller wraps a query in a using block with QueryCounter.Create(key).
 * Disposing the counter stops its stopwatch and adds one call and the elapsed time to that key's
 * totals, which Queries exposes read-only.
 */
using System.Diagnostics;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

internal static class DebugQueriesCounter
{
    private static readonly Dictionary<string, (int, TimeSpan)> _queries = [];

    public static void AddQuery(string key, TimeSpan elapsed)
    {
        var tuple = GetTuple(key);

        _queries[tuple.key] = (tuple.value.Item1 + 1, tuple.value.Item2 + elapsed);
    }

    private static ((int, TimeSpan) value, string key) GetTuple(string key)
    {
        if (!_queries.ContainsKey(key))
        {
            _queries.Add(key, (0, TimeSpan.Zero));
        }

        return (_queries[key], key);
    }

    public static IReadOnlyDictionary<string, (int, TimeSpan)> Queries => _queries;

    internal sealed class QueryCounter : IDisposable
    {
        private readonly Stopwatch _stopwatch;
        private readonly string _key;

        private QueryCounter(string key)
        {
            _key = key;
            _stopwatch = Stopwatch.StartNew();
        }

        public static IDisposable Create(string key) => new QueryCounter(key);

        public void Dispose()
        {
            _stopwatch?.Stop();
            AddQuery(_key, _stopwatch?.Elapsed ?? TimeSpan.Zero);
        }
    }
}
