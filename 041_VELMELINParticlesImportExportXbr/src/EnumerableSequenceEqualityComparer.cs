/*
 * Compares sequences item by item in order and hashes every item, so two separately built lists
 * with equal items act as the same dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Import;

public class
	EnumerableSequenceEqualityComparer : IEqualityComparer<IEnumerable<object>> {
	public bool Equals(IEnumerable<object>? x, IEnumerable<object>? y) {
		if (ReferenceEquals(x, y)) return true;
		if (x == null || y == null) return false;
		return x.SequenceEqual(y);
	}

	public int GetHashCode(IEnumerable<object> obj) {
		var hash = new HashCode();
		hash.Add(462670646);

		foreach (var item in obj) hash.Add(item);

		return hash.ToHashCode();
	}
}
