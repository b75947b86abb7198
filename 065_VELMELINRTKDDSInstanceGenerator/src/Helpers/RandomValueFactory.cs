using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DDSInstanceGenerator.Interfaces;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDSInstanceGenerator.Helpers
{
	internal class RandomValueFactory
	{
		#region Fields
		private readonly Random _random;
		private readonly IRangeValues _decimalRange;
		private readonly IRangeValues _integerRange;
		private readonly IRangeValues _percentageRange;
		private readonly IRangeValues _datesRange;
		#endregion

		#region Constructor
		/// <summary>
		/// Reads the four ranges once, so later changes to the configuration object are not seen.
		/// </summary>
		public RandomValueFactory(IRangesConfiguration factRangeConfiguration)
		{
			_decimalRange = factRangeConfiguration.DecimalRange;
			_integerRange = factRangeConfiguration.IntegerRange;
			_percentageRange = factRangeConfiguration.PercentageRange;
			_datesRange = factRangeConfiguration.DateRange;

			// Seeding from a new Guid hash keeps instances built in quick succession from getting
			// equal random sequences.
			_random = new Random(Guid.NewGuid().GetHashCode());
		}
		#endregion

		/// <summary>
		/// Gets a random value that respects an specified data type.
		/// </summary>
		/// <param name="dataType">The data type.</param>
		/// <returns></returns>
		public object GetValue(DataType dataType)
		{
			// Metric always yields true and URI a fixed string; any other type not listed
			// throws NotImplementedException.
			switch (dataType)
			{
				case DataType.BOOLEAN: return GetRandomBoolean();
				case DataType.DATE: return GetRandomDateInRange(_datesRange);
				case DataType.DECIMAL: return GetRandomDecimalInRange(_decimalRange);
				case DataType.INTEGER: return GetRandomIntegerInRange(_integerRange);
				case DataType.PERCENTAGE: return GetRandomDoubleInRange(_percentageRange);
				case DataType.STRING: return GetRandomString();
				case DataType.MONETARY: return GetRandomDecimalInRange(_decimalRange);
				case DataType.Metric: return true;
				case DataType.URI: return "http://sample-instance.example";
				default: throw new NotImplementedException();
			}
		}
	  
	    /// <summary>
	    /// Gets the random date in range.
	    /// </summary>
	    /// <param name="datesRange">The dates range.</param>
	    /// <returns></returns>
	    private DateTime GetRandomDateInRange(IRangeValues datesRange)
		{
			// Random.Next excludes its upper bound, so the result falls from Minimum + 1 day up to
			// Maximum - 1 day. For example, a 10-day span gives offsets 1 to 9, and a span under 2
			// days makes Next throw.
			var subtract = (Convert.ToDateTime(datesRange.MaximumValue) - Convert.ToDateTime(datesRange.MinimumValue));
			return Convert.ToDateTime(datesRange.MinimumValue).AddDays(_random.Next(1, (int)subtract.TotalDays));
		}

		/// <summary>
		/// Gets a random boolean.
		/// </summary>
		/// <returns></returns>
		private bool GetRandomBoolean()
		{
			// Makes a separate generator for each call instead of using _random.
			var random = new Random(Guid.NewGuid().GetHashCode());

			return random.Next() % 2 == 0;
		}

		/// <summary>
		/// Gets a random decimal value in the configured range.
		/// </summary>
		/// <returns></returns>
		private decimal GetRandomDecimalInRange(IRangeValues rangeValues)
		{
			// Rounds to three decimals, so 12.34567 becomes 12.346.
			return Math.Round(Convert.ToDecimal(GetRandomDoubleInRange(rangeValues)), 3);
		}

		/// <summary>
		/// Gets a random double value in the configured range.
		/// </summary>
		/// <returns></returns>
		private double GetRandomDoubleInRange(IRangeValues rangeValues)
		{
			// Scales NextDouble in [0, 1) onto [Minimum, Maximum); for a range of 10 to 20, 0.25
			// gives 12.5.
			return (_random.NextDouble() * (Convert.ToDouble(rangeValues.MaximumValue) - Convert.ToDouble(rangeValues.MinimumValue)) + Convert.ToDouble(rangeValues.MinimumValue));
		}

		/// <summary>
		/// Gets a random integer value in the configured range.
		/// </summary>
		/// <returns></returns>
		private int GetRandomIntegerInRange(IRangeValues rangeValues)
		{
			// The maximum is exclusive. A range of 1 to 5 yields 1 to 4, and a maximum below the
			// minimum throws.
			return _random.Next(Convert.ToInt32(rangeValues.MinimumValue), Convert.ToInt32(rangeValues.MaximumValue));
		}

		/// <summary>
		/// Generate a simple random string.
		/// </summary>
		/// <returns>The random string.</returns>
		private string GetRandomString()
		{
			// 16 random bytes give a 24-character Base64 string.
			var bytes = new byte[16];
			_random.NextBytes(bytes);
			return Convert.ToBase64String(bytes);
		}

		/// <summary>
		/// Gets the member value.
		/// </summary>
		/// <param name="members">The members.</param>
		/// <returns></returns>
		public int GetMemberValue(IEnumerable<ConceptCode> members)
		{
			return GetMemberValue(members, null);
		}

        /// <summary>
        /// Gets the member value.
        /// </summary>
        /// <param name="members">The members.</param>
        /// <param name="defaultMember">A default member.</param>
        /// <returns></returns>
        public int GetMemberValue(IEnumerable<ConceptCode> members, ConceptCode defaultMember)
		{
            //Remove the default member if given
		    var undefaultedMembers =
		        defaultMember != null
		            ? members.Where(x => x != defaultMember).ToList()
		            : members.ToList();

		    var membersWithNoBlockXCode = undefaultedMembers.Where(x => !x.Code.StartsWith("X")).ToList();
			int randomIndex = new Random(Guid.NewGuid().GetHashCode()).Next(0, membersWithNoBlockXCode.Count());
			return membersWithNoBlockXCode.ElementAt(randomIndex).ID;
		}
	}
}
