/*
 * Turns strings into BigInteger identities by encoding them as ASCII and hashing the bytes with
 * MD5. Sequences are first joined with "|", so ["a","b"] and "a|b" hash alike. Non-ASCII
 * characters are not dropped: the custom encoder fallback replaces each one with the Base64 text
 * of its UTF-16LE bytes, which is itself ASCII, so distinct non-ASCII input still gives distinct
 * bytes.
 */
#nullable enable

using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Utilities
{
	public interface IHashCodeUtility
	{
		BigInteger GetBigIntegerHashCode(IEnumerable<string> values);
		BigInteger GetBigIntegerHashCode(string value);
	}

	public sealed class HashCodeUtility : IHashCodeUtility
	{
		private readonly MD5 _crypto;
		private readonly Encoding _encoding;

		public HashCodeUtility(MD5 crypto)
		{
			_crypto = crypto;
			_encoding = Encoding.GetEncoding("ASCII", new EncoderUnicodeFallback(), DecoderFallback.ExceptionFallback);
		}

		public BigInteger GetBigIntegerHashCode(IEnumerable<string> values)
			=> GetBigIntegerHashCode(string.Join("|", values));

		public BigInteger GetBigIntegerHashCode(string value)
		{
			byte[] input = _encoding.GetBytes(value);
			byte[] hash = _crypto.ComputeHash(input);
			// The 16 MD5 bytes are read as a little-endian two's-complement number, so the result
			// can be negative.
			return new BigInteger(hash);
		}

		internal class EncoderUnicodeFallback : EncoderFallback
		{
			public override int MaxCharCount => 4;

			public override EncoderFallbackBuffer CreateFallbackBuffer() => new EncoderBase64FallbackBuffer();
		}

		internal class EncoderBase64FallbackBuffer : EncoderFallbackBuffer
		{
			private static char[] _emptyChars = new char[4];
			private char[] _chars = new char[4];
			private int _index = 0;

			/// <summary>
			/// Counts the chars of the current replacement not yet handed to the encoder.
			/// </summary>
			public override int Remaining => _chars.Length - _index;

			public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index) => Fallback($"{charUnknownHigh}{charUnknownLow}", index);

			public override bool Fallback(char charUnknown, int index) => Fallback(charUnknown.ToString(), index);

			/// <summary>
			/// One UTF-16 char (2 bytes) gives 4 Base64 chars, e.g. "é" -&gt; "6QA="; a surrogate
			/// pair (4 bytes) gives 8.
			/// </summary>
			private bool Fallback(string unknownChars, int index)
			{
				byte[] bytes = Encoding.Unicode.GetBytes(unknownChars);
				// Each fallback replaces the whole buffer and restarts reading at its first char.
				_chars = Convert.ToBase64String(bytes).ToCharArray();
				_index = 0;

				return true;
			}

			public override char GetNextChar()
			{
				if (_index >= _chars.Length)
				{
					// Returning '\0' tells the encoder the replacement is used up.
					return '\0';
				}

				return _chars[_index++];
			}

			public override bool MovePrevious()
			{
				// Stepping back stops at the first char of the current replacement.
				if (_index <= 0)
				{
					return false;
				}

				_index--;

				return true;
			}

			public override void Reset()
			{
				_index = 0;
				_emptyChars.CopyTo(_chars, 0);
			}
		}
	}
}
