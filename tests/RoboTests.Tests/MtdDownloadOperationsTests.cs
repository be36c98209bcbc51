/*
 * Tests the download types: MtdFolder lists a folder tree and totals its bytes, MtdOpenedStreams
 * fills a file's requested segment from disk, and MtdFile gathers the segments and saves them as
 * one file. The first test copies a 25-byte file in 10-byte requests until a segment marked last
 * arrives. The second reads one segment from the middle of a file.
 */
using System.IO;
using System.Linq;
using MtdDownloadOperations;
using Xunit;

namespace RoboTests.Tests
{
    public class MtdDownloadOperationsTests
    {
        public MtdDownloadOperationsTests()
        {
            // Logger.Log is static, so each test's constructor sets it before the download types
            // are used.
            Logger.Log = log4net.LogManager.GetLogger(typeof(MtdDownloadOperationsTests));
        }

        [Fact]
        public void Folder_tree_is_listed_and_a_file_is_read_back_in_segments()
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            var content = Enumerable.Range(0, 25).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(Path.Combine(root, "a.bin"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(root, "sub", "b.bin"), content);

            var folder = new MtdFolder(root, root);
            var files = folder.CollectAllFiles();
            Assert.Equal(2, files.Count);
            // 28 is the 3 bytes of a.bin plus the 25 of sub/b.bin, so the total includes files in
            // nested folders.
            Assert.Equal(28, folder.TotalBytes);

            var wanted = files.Single(f => f.FullName.EndsWith("b.bin"));
            var streams = new MtdOpenedStreams();
            var received = new MtdFile(wanted.FullName, root);
            long start = 0;
            while (true)
            {
                // Each request asks for 10 bytes from where the last read ended; for 25 bytes that
                // gives starts 0, 10 and 20, and the loop stops on the segment marked LastOne.
                wanted.CurrentSegment = new MtdFileSegment { Start = start, Lenght = 10 };
                var part = streams.FillSegment(wanted);
                received.Add(part);
                // The start moves on by the bytes actually read, not by the requested length, so a
                // short final segment still ends at the right offset.
                start += part.CurrentSegment.Content.Length;
                if (part.CurrentSegment.LastOne) break;
            }
            // The streams are closed before the folder holding the file is deleted below.
            streams.CloseAll();
            // The gathered file is saved under a new name, so the copy can be compared with its
            // source.
            received.FullName = Path.Combine(root, "copy.bin");
            Assert.True(received.SaveBig());
            Assert.Equal(content, File.ReadAllBytes(received.FullName));
            Directory.Delete(root, true);
        }

        [Fact]
        public void A_segment_is_read_from_its_own_start()
        {
            var path = Path.GetTempFileName();
            var content = Enumerable.Range(0, 25).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, content);
            // A start of 10 and length 10 should give bytes 10 to 19 of the 0..24 content, which
            // checks that the read begins at the segment's own offset.
            var file = new MtdFile(path, Path.GetDirectoryName(path)) { CurrentSegment = new MtdFileSegment { Start = 10, Lenght = 10 } };
            var streams = new MtdOpenedStreams();

            Assert.Equal(content.Skip(10).Take(10), streams.FillSegment(file).CurrentSegment.Content);
            streams.CloseAll();
            File.Delete(path);
        }
    }
}
