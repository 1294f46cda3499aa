using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace evrenix.Tests.Start
{
    /// <summary>
    /// A quote's existing line, from the start: opened again and again.
    /// </summary>
    public class QuoteLineTests
    {
        /// <summary>
        /// The first line of the created quote D26-0102 (8 x 42,00 filters) opens ten times in a row
        /// without the app crashing (its type section, built on a worker thread, no longer adds a row
        /// to the list style's row definitions shared by the grids on screen), each time with its
        /// values.
        /// </summary>
        [Fact]
        public void AnExistingLineOpensTenTimesWithItsValues()
        {
            using var device = new SignedIn();
            var open = new[] { "until 2. tap: Filtre F7 592x592 · 8,00 U x 42,00", "tap 2", "until entry: Filtre poche F7 592x592x600" };

            var screens = device.SignIn(new[] { "tap Devis", "until tap: Lycée Ampère · Filtres CTA du lycée", "tap 6", "until tap: 2 Lignes devis", "tap 2 Lignes devis" }
                .Concat(Enumerable.Range(0, 10).SelectMany(i => (i == 0 ? new string[0] : new[] { "back" }).Concat(open)))
                .Concat(new[] { "back", "until 2. tap: Filtre F7 592x592" }).ToArray());

            var openings = Regex.Split(screens, "== \\(ListeLignesDevisView\\)").Count(s => s.Contains("== (FormLigneDevisView)") && s.Contains("entry: Filtre poche F7 592x592x600"));
            Assert.Equal(10, openings);
            var line = SignedIn.After(screens, "(FormLigneDevisView)");
            Assert.Contains("picker: Vente de pièces", line);
            Assert.Contains("entry: 8", line);
            Assert.Contains("entry: 42", line);
            Assert.Contains("label: 336", line);
            Assert.Contains("== (ListeLignesDevisView)", line);
        }
    }
}
