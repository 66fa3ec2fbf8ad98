/*
 * Checks that the UI assembly really holds every image and designer resource the source code asks
 * for, and that transparent-colour bitmap clipping works. The source tests scan the .cs files
 * under CC/src as text with regular expressions, collect the resource names found there or built
 * from known number ranges, and load each one from the assembly. A third test traces a tiny bitmap
 * through CC.Controls.UT.BitmapToRegion.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using CC.UI;
using Xunit;

namespace CC.Tests
{
    /// <summary>The UI kit's own rule: images found by the names the code uses.</summary>
    public class UiKitTests
    {
        /// <summary>
        /// Five levels up from the test output folder, which must be the repository root holding
        /// CC/src.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        private static string[] Sources()
        {
            return Directory.GetFiles(Path.Combine(Root, "CC/src"), "*.cs", SearchOption.AllDirectories);
        }

        [Fact]
        public void EveryImageNameTheCodeLoadsIsEmbedded()
        {
            // Only quoted literal names are taken; [^"{] skips names containing a brace, so format
            // templates are left to the ranges added below.
            var names = Sources().SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"(CC\\.UI\\.Resources\\.[^\"{]+\\.(gif|png|jpg))\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).ToList();
            // Names the code builds: faces 1-63, avatars by header number 1-25 (head, head0, tx) and 100.
            names.AddRange(Enumerable.Range(1, 63).Select(i => "CC.UI.Resources.face." + i + ".gif"));
            // Avatars come as tx1 to tx25 plus tx100, giving 26 names.
            names.AddRange(Enumerable.Range(1, 25).Concat(new[] { 100 }).Select(i => "CC.UI.Resources.headerImg.tx" + i + ".jpg"));
            // Guards against the regex silently matching nothing, which would let the loop pass
            // vacuously.
            Assert.True(names.Count > 200);
            foreach (string name in names.Distinct())
                using (Stream s = Shared.AssemblyWinUI.GetManifestResourceStream(name))
                {
                    Assert.True(s != null, name);
                    // A stream that is not a decodable image makes FromStream throw, so this also
                    // checks the bytes.
                    Assert.NotNull(Image.FromStream(s));
                }
            // Face 64 must be absent, pinning 63 as the top of the face range.
            Assert.Null(Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.face.64.gif"));
        }

        [Fact]
        public void EveryDesignerImageIsInItsFormsResources()
        {
            int forms = 0;
            foreach (string file in Sources())
            {
                string code = File.ReadAllText(file);
                // Only files that build a ResourceManager from typeof(X) count as forms; the
                // captured X names the resource set.
                Match type = Regex.Match(code, @"ResourceManager\(typeof\((\w+)\)\)");
                if (!type.Success)
                    continue;
                // The resource base name is the file's first namespace plus the type name, for
                // example N.FormX.
                string name = Regex.Match(code, @"namespace ([\w.]+)").Groups[1].Value + "." + type.Groups[1].Value;
                ResourceManager resources = new ResourceManager(name, typeof(Shared).Assembly);
                forms++;
                foreach (Match key in Regex.Matches(code, @"GetObject\(""([^""]+)""\)"))
                    Assert.True(resources.GetObject(key.Groups[1].Value) != null, name + " " + key.Groups[1].Value);
            }
            // A fixed count of 17 makes the test fail if a form is added, removed or no longer
            // matched by the pattern.
            Assert.Equal(17, forms);
        }

        [Fact]
        public void BitmapToRegionLeavesOutANamedTransparencyColour()
        {
            // A 4x1 row: magenta, red, red, magenta; only the two red pixels should fall inside
            // the region.
            Bitmap bitmap = new Bitmap(4, 1);
            bitmap.SetPixel(0, 0, Color.Magenta);
            bitmap.SetPixel(1, 0, Color.Red);
            bitmap.SetPixel(2, 0, Color.Red);
            bitmap.SetPixel(3, 0, Color.Magenta);
            Region region = CC.Controls.UT.BitmapToRegion(bitmap, Color.Magenta);
            Assert.Equal(new[] { false, true, true, false }, Enumerable.Range(0, 4).Select(x => region.IsVisible(x, 0)));
        }
    }
}
