namespace SevenZip.Compression.RangeCoder
{
	/// <summary>
	/// The state of a range decoder: the current range, the code read so far, and the stream
	/// that supplies the next bytes.
	/// </summary>
	class Decoder
	{
		public const uint kTopValue = 1 << 24;
		public uint Range;
		public uint Code;
		public System.IO.Stream Stream;
	}

	/// <summary>
	/// One adaptive bit model: Prob is the chance, out of 2048, that the next bit is 0. Each
	/// decoded bit moves the chance 1/32 of the way towards what was seen.
	/// </summary>
	struct BitDecoder
	{
		public const int kNumBitModelTotalBits = 11;
		public const uint kBitModelTotal = 1 << kNumBitModelTotalBits;
		const int kNumMoveBits = 5;

		uint Prob;

		public void Init()
		{
			Prob = kBitModelTotal >> 1;
		}

		public uint Decode(Decoder rangeDecoder)
		{
			uint bound = (rangeDecoder.Range >> kNumBitModelTotalBits) * Prob;
			uint bit;
			if (rangeDecoder.Code < bound)
			{
				rangeDecoder.Range = bound;
				Prob += (kBitModelTotal - Prob) >> kNumMoveBits;
				bit = 0;
			}
			else
			{
				rangeDecoder.Range -= bound;
				rangeDecoder.Code -= bound;
				Prob -= Prob >> kNumMoveBits;
				bit = 1;
			}
			if (rangeDecoder.Range < Decoder.kTopValue)
			{
				rangeDecoder.Code = (rangeDecoder.Code << 8) | (byte)rangeDecoder.Stream.ReadByte();
				rangeDecoder.Range <<= 8;
			}
			return bit;
		}
	}
}
