/*
 * Splits a large file into numbered pieces and joins them back. Every piece name carries the piece
 * count, so MergeFile can rebuild all the names from the first piece alone. Both methods move the
 * optional ProgressBar in proportion to the pieces done.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace galvorio.Syn
{
    /// <summary>
    /// 大附件的分割与合并:文件分成 名称(N)NN.Cobibi,N为份数,NN为从01起的序号
    /// </summary>
    public static class SplitMerge
    {
        public static bool splitFile(string file, string destFolder, int pieceMB, ProgressBar progress)
        {
            // The long multiplier avoids int overflow for pieces of 2048 MB or more.
            long pieceSize = pieceMB * 1048576L;
            string name = Path.GetFileNameWithoutExtension(file);
            string extension = Path.GetExtension(file);
            byte[] buffer = new byte[65536];
            using (FileStream input = File.OpenRead(file))
            {
                // Ceiling division: a 25 MB file with 10 MB pieces gives 3 pieces. An empty file
                // gives 0 pieces and writes nothing.
                int pieces = (int)((input.Length + pieceSize - 1) / pieceSize);
                for (int i = 1; i <= pieces; i++)
                {
                    // Example: report.doc split into 3 gives report(3)01.doc, report(3)02.doc and
                    // report(3)03.doc, keeping the original extension.
                    string piece = Path.Combine(destFolder, name + "(" + pieces + ")" + i.ToString("00") + extension);
                    using (FileStream output = File.Create(piece))
                    {
                        // The last piece takes only what remains of the input.
                        long left = Math.Min(pieceSize, input.Length - input.Position);
                        while (left > 0)
                        {
                            int read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                            output.Write(buffer, 0, read);
                            left -= read;
                        }
                    }
                    // Multiplying before dividing stops integer division from rounding early. With
                    // Maximum 100 and 3 pieces, the bar shows 33, 66, then 100.
                    if (progress != null)
                        progress.Value = progress.Maximum * i / pieces;
                }
            }
            return true;
        }

        /// <summary>
        /// 从第一份找出所有分割文件,按序号合并成destFile
        /// </summary>
        public static bool MergeFile(string firstPiece, string destFile, ProgressBar progress)
        {
            string name = Path.GetFileName(firstPiece);
            int left = name.IndexOf('(');
            int right = name.IndexOf(')');
            // The head keeps everything through ')', e.g. report(3) from report(3)01.doc. Each
            // piece name is head + two-digit index + extension.
            string head = name.Substring(0, right + 1);
            // The first piece's name must contain the (N) marker; without it Substring throws.
            int pieces = Convert.ToInt32(name.Substring(left + 1, right - left - 1));
            using (FileStream output = File.Create(destFile))
            {
                for (int i = 1; i <= pieces; i++)
                {
                    string piece = Path.Combine(Path.GetDirectoryName(firstPiece), head + i.ToString("00") + Path.GetExtension(name));
                    // A missing piece makes OpenRead throw, and destFile is left holding only the
                    // pieces copied so far.
                    using (FileStream input = File.OpenRead(piece))
                        input.CopyTo(output);
                    if (progress != null)
                        progress.Value = progress.Maximum * i / pieces;
                }
            }
            return true;
        }
    }
}
