/*
 * Match finder over the window: Create sizes its buffers before use, GetMatches fills the
 * distances array, and Skip advances past input.
 */
namespace SevenZip.Compression.LZ
{
    internal interface IMatchFinder : IInWindowStream
    {
        void Create(uint historySize, uint keepAddBufferBefore,
                    uint matchMaxLen, uint keepAddBufferAfter);

        uint GetMatches(uint[] distances);
        void Skip(uint num);
    }
}
