using System.IO;

namespace SevenZip
{
    /// <summary>
    /// Receives progress reports while data is being coded.
    /// </summary>
    public interface ICodeProgress
    {
        /// <summary>
        /// Callback progress.
        /// </summary>
        /// <param name="inSize">
        /// Input size. -1 if unknown.
        /// </param>
        /// <param name="outSize">
        /// Output size. -1 if unknown.
        /// </param>
        void SetProgress(long inSize, long outSize);

        /// <summary>
        /// Callback progress in percentages.
        /// </summary>
        /// <param name="fileSize">
        /// Full size of file.
        /// </param>
        /// <param name="processSize">
        /// Processed size
        /// </param>
        void SetProgressPercent(long fileSize, long processSize);
    }

    /// <summary>
    /// Codes one stream into another in a single call.
    /// </summary>
    public interface ICoder
    {
        /// <summary>
        /// Codes streams.
        /// </summary>
        /// <param name="inStream">
        /// input Stream.
        /// </param>
        /// <param name="outStream">
        /// output Stream.
        /// </param>
        /// <param name="inSize">
        /// input Size. -1 if unknown.
        /// </param>
        /// <param name="outSize">
        /// output Size. -1 if unknown.
        /// </param>
        /// <param name="progress">
        /// callback progress reference.
        /// </param>
        void Code(Stream inStream, Stream outStream, 
            long inSize, long outSize, ICodeProgress progress);
    };
}
