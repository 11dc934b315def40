/*
 * Property identifiers and interfaces for configuring coders: an encoder takes identifier and
 * value pairs and writes its settings to a stream, and a decoder takes its settings back as a byte
 * array.
 */
using System.IO;

namespace SevenZip
{
    public enum CoderPropID
    {
        DefaultProp = 0,
        DictionarySize,
        UsedMemorySize,
        Order,
        BlockSize,
        PosStateBits,
        LitContextBits,
        LitPosBits,
        NumFastBytes,
        MatchFinder,
        MatchFinderCycles,
        NumPasses,
        Algorithm,
        NumThreads,
        EndMarker
    };

    public interface ISetCoderProperties
    {
        /// <summary>
        /// propIDs and properties are parallel arrays, matched by index.
        /// </summary>
        void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
    }

    public interface IWriteCoderProperties
    {
        void WriteCoderProperties(Stream outStream);
    }

    public interface ISetDecoderProperties
    {
        void SetDecoderProperties(byte[] properties);
    }
}
