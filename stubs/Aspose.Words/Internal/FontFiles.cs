// Stand-in for Aspose.Words, written from the callers in this tree; not the vendor's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Fonts;

namespace Aspose.Words.Internal
{
    /// <summary>
    /// Gives PDFsharp the installed TrueType fonts (Windows: the Fonts folders; elsewhere
    /// /usr/share/fonts and the like). A family that isn't installed falls back to Arial,
    /// Liberation Sans, DejaVu Sans or any installed family. Families are read from the fonts'
    /// name tables; a font collection (.ttc) gives its fonts as single font files.
    /// </summary>
    internal sealed class FontFiles : IFontResolver
    {
        private static readonly object Gate = new object();
        private static FontFiles _instance;

        private static readonly string[] Fallbacks = { "Arial", "Liberation Sans", "DejaVu Sans", "Helvetica", "FreeSans", "Noto Sans" };

        private readonly Dictionary<string, Dictionary<int, string>> _families = new Dictionary<string, Dictionary<int, string>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, byte[]> _data = new Dictionary<string, byte[]>();
        private readonly HashSet<string> _plain = new HashSet<string>();

        private FontFiles()
        {
            foreach (string dir in FontFolders().Where(Directory.Exists))
            {
                IEnumerable<string> files;
                try
                {
                    files = Directory.EnumerateFiles(dir, "*.*", SearchOption.AllDirectories).ToList();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (string file in files.OrderBy(f => f, StringComparer.Ordinal))
                {
                    string ext = Path.GetExtension(file).ToLowerInvariant();
                    if (ext != ".ttf" && ext != ".ttc") continue;
                    try
                    {
                        foreach (Face face in ReadFaces(file))
                        {
                            if (!_families.TryGetValue(face.Family, out Dictionary<int, string> styles))
                            {
                                _families[face.Family] = styles = new Dictionary<int, string>();
                            }
                            if (!styles.ContainsKey(face.Style) || (face.Plain && !_plain.Contains(styles[face.Style])))
                            {
                                styles[face.Style] = face.Key;
                                if (face.Plain) _plain.Add(face.Key);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A font file that can't be read is skipped.
                    }
                }
            }
        }

        internal static void Install()
        {
            lock (Gate)
            {
                if (_instance == null)
                {
                    _instance = new FontFiles();
                }
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = _instance;
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            IEnumerable<string> candidates = new[] { familyName }.Concat(Fallbacks)
                .Concat(_families.Where(f => f.Value.ContainsKey(0)).Select(f => f.Key).OrderBy(f => f, StringComparer.Ordinal));
            foreach (string name in candidates)
            {
                if (name == null || !_families.TryGetValue(name, out Dictionary<int, string> styles)) continue;
                int wanted = (bold ? 1 : 0) + (italic ? 2 : 0);
                if (styles.TryGetValue(wanted, out string exact)) return new FontResolverInfo(exact);
                if (italic && styles.TryGetValue(bold ? 1 : 0, out string upright)) return new FontResolverInfo(upright, false, true);
                if (styles.TryGetValue(italic ? 2 : 0, out string plain)) return new FontResolverInfo(plain);
                return new FontResolverInfo(styles.Values.First(), false, italic);
            }
            // With no installed TrueType family, writing a PDF stops here with an
            // InvalidOperationException. Aspose.Words does not stop for lack of system fonts; it
            // falls back to a font built into its own assembly.
            throw new InvalidOperationException("No TrueType font is installed (Linux: install fonts-dejavu-core), so no PDF can be written.");
        }

        public byte[] GetFont(string faceName)
        {
            lock (_data)
            {
                if (!_data.TryGetValue(faceName, out byte[] bytes))
                {
                    int hash = faceName.LastIndexOf('#');
                    bytes = File.ReadAllBytes(faceName.Substring(0, hash));
                    int offset = int.Parse(faceName.Substring(hash + 1));
                    if (Tag(bytes, 0) == "ttcf")
                    {
                        bytes = FromCollection(bytes, offset);
                    }
                    _data[faceName] = bytes;
                }
                return bytes;
            }
        }

        private static IEnumerable<string> FontFolders()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                yield return Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft", "Windows", "Fonts");
                yield break;
            }
            string home = Environment.GetEnvironmentVariable("HOME") ?? string.Empty;
            yield return "/usr/share/fonts";
            yield return "/usr/local/share/fonts";
            yield return Path.Combine(home, ".fonts");
            yield return Path.Combine(home, ".local", "share", "fonts");
            yield return "/Library/Fonts";
            yield return "/System/Library/Fonts";
        }

        private static IEnumerable<Face> ReadFaces(string file)
        {
            var faces = new List<Face>();
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                byte[] head = Read(stream, 0, 12);
                var offsets = new List<int> { 0 };
                if (Tag(head, 0) == "ttcf")
                {
                    int count = (int)U32(head, 8);
                    byte[] table = Read(stream, 12, 4 * count);
                    offsets = Enumerable.Range(0, count).Select(i => (int)U32(table, 4 * i)).ToList();
                }
                foreach (int offset in offsets)
                {
                    string[] names = ReadNames(stream, offset);
                    if (names[0] == null) continue;
                    string sub = (names[1] ?? string.Empty).ToLowerInvariant();
                    int style = (sub.Contains("bold") ? 1 : 0) + (sub.Contains("italic") || sub.Contains("oblique") ? 2 : 0);
                    bool plain = new[] { "regular", "book", "normal", "roman", "bold", "italic", "oblique", "bold italic", "bold oblique" }.Contains(sub);
                    faces.Add(new Face(names[0], style, file + "#" + offset, plain));
                }
            }
            return faces;
        }

        /// <summary>
        /// The family (name 1) and subfamily (name 2) of the font whose table directory is at the
        /// offset, in English where the font has it.
        /// </summary>
        private static string[] ReadNames(FileStream stream, int directory)
        {
            byte[] dir = Read(stream, directory, 12);
            int tables = U16(dir, 4);
            byte[] records = Read(stream, directory + 12, 16 * tables);
            var result = new string[2];
            for (int i = 0; i < tables; i++)
            {
                if (Tag(records, 16 * i) != "name") continue;
                int offset = (int)U32(records, 16 * i + 8);
                int length = (int)U32(records, 16 * i + 12);
                byte[] name = Read(stream, offset, length);
                int count = U16(name, 2);
                int strings = U16(name, 4);
                var best = new int[2];
                for (int j = 0; j < count; j++)
                {
                    int r = 6 + 12 * j;
                    int platform = U16(name, r);
                    int language = U16(name, r + 4);
                    int id = U16(name, r + 6);
                    if (id != 1 && id != 2) continue;
                    int rank = platform == 3 && language == 0x409 ? 3 : platform == 3 ? 2 : platform == 1 ? 1 : 0;
                    if (rank <= best[id - 1]) continue;
                    int start = strings + U16(name, r + 10);
                    int size = U16(name, r + 8);
                    if (start + size > name.Length) continue;
                    result[id - 1] = platform == 3
                        ? Encoding.BigEndianUnicode.GetString(name, start, size)
                        : Encoding.GetEncoding("ISO-8859-1").GetString(name, start, size);
                    best[id - 1] = rank;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies one font of a collection into a font file of its own: its table directory and
        /// tables, with the table offsets made relative to the new file.
        /// </summary>
        private static byte[] FromCollection(byte[] collection, int directory)
        {
            int tables = U16(collection, directory + 4);
            int headerSize = 12 + 16 * tables;
            var output = new MemoryStream();
            output.Write(collection, directory, headerSize);
            byte[] header = output.ToArray();
            int position = headerSize;
            var bodies = new List<byte[]>();
            for (int i = 0; i < tables; i++)
            {
                int record = 12 + 16 * i;
                int offset = (int)U32(header, record + 8);
                int length = (int)U32(header, record + 12);
                var body = new byte[(length + 3) & ~3];
                Buffer.BlockCopy(collection, offset, body, 0, Math.Min(length, collection.Length - offset));
                bodies.Add(body);
                header[record + 8] = (byte)(position >> 24);
                header[record + 9] = (byte)(position >> 16);
                header[record + 10] = (byte)(position >> 8);
                header[record + 11] = (byte)position;
                position += body.Length;
            }
            var font = new MemoryStream();
            font.Write(header, 0, header.Length);
            bodies.ForEach(b => font.Write(b, 0, b.Length));
            return font.ToArray();
        }

        private static byte[] Read(FileStream stream, long offset, int count)
        {
            var buffer = new byte[count];
            stream.Position = offset;
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private static string Tag(byte[] b, int offset)
        {
            return Encoding.ASCII.GetString(b, offset, 4);
        }

        private static int U16(byte[] b, int offset)
        {
            return (b[offset] << 8) | b[offset + 1];
        }

        private static uint U32(byte[] b, int offset)
        {
            return ((uint)b[offset] << 24) | ((uint)b[offset + 1] << 16) | ((uint)b[offset + 2] << 8) | b[offset + 3];
        }

        private sealed class Face
        {
            internal Face(string family, int style, string key, bool plain)
            {
                Family = family;
                Style = style;
                Key = key;
                Plain = plain;
            }

            /// <summary>
            /// A plain regular, bold or italic face, preferred to light or condensed ones.
            /// </summary>
            internal bool Plain { get; }

            internal string Family { get; }

            internal int Style { get; }

            internal string Key { get; }
        }
    }
}
