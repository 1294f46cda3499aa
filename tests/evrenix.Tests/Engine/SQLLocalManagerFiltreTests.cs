/*
 * Seeds four planning colours into the local SQLite store and checks how a Filtre is answered
 * there: a plain value matches as a prefix, a trailing "!" asks for the exact value, "|" joins
 * alternatives and a boolean matches the flag. A last test reads the database size while other
 * threads query the store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using core;
using dao;
using data;
using Xunit;

namespace evrenix.Tests.Engine
{
    [Collection("Engine")]
    public class SQLLocalManagerFiltreTests
    {
        public SQLLocalManagerFiltreTests(EngineFixture engine)
        {
            // Each row isolates one case: CP1 and CP2 share the prefix "Rouge", only CP3 is
            // inactive, and CP4's label holds a quote.
            DataManager.Offline.Append("CouleurPlanning", new List<ModelBase>
            {
                new ModelCouleurPlanning { Id = "CP1", UniqueId = "CP1", Libelle = "Rouge vif", Couleur = "#FF0000", Actif = true },
                new ModelCouleurPlanning { Id = "CP2", UniqueId = "CP2", Libelle = "Rouge", Couleur = "#AA0000", Actif = true },
                new ModelCouleurPlanning { Id = "CP3", UniqueId = "CP3", Libelle = "Vert", Couleur = "#00FF00", Actif = false },
                new ModelCouleurPlanning { Id = "CP4", UniqueId = "CP4", Libelle = "Bleu'clair", Couleur = "#0000FF", Actif = true },
            });
        }

        private static string[] Ids(Filtre filtre)
        {
            // The ids are sorted so a test can compare them with a fixed array, whatever order the
            // store returns.
            return DataManager.Offline.GetObjects<CouleurPlanning>(filtre).Select(c => c.Id).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void The_local_store_answers_a_filter_on_prefix_exact_value_and_flag()
        {
            var prefixe = new Filtre("CouleurPlanning");
            // Read as a prefix, "Rouge" matches both "Rouge vif" (CP1) and "Rouge" (CP2).
            prefixe.AddFiltreAttribute("Libelle", "Rouge");
            Assert.Equal(new[] { "CP1", "CP2" }, Ids(prefixe));

            var exact = new Filtre("CouleurPlanning");
            exact.AddFiltreAttribute("Libelle", "Rouge!");
            Assert.Equal(new[] { "CP2" }, Ids(exact));

            var actifs = new Filtre("CouleurPlanning");
            actifs.AddFiltreAttribute("Actif", false);
            Assert.Equal(new[] { "CP3" }, Ids(actifs));
            // The count for the same filter must agree with the single row returned.
            Assert.Equal(1, DataManager.Offline.GetCount(actifs));
        }

        [Fact]
        public void Filter_values_reach_SQLite_as_parameters()
        {
            var filtre = new Filtre("CouleurPlanning");
            filtre.AddFiltreAttribute("Libelle", "Bleu'clair!|Vert!");

            // The statement text must not hold the value, yet CP3 and CP4 are still found. The
            // values therefore reach SQLite as parameters, and the quote in "Bleu'clair" cannot
            // end a string literal.
            Assert.DoesNotContain("Bleu", filtre.QueryStatementFromFiltre("SQLiteModelCouleurPlanning"));
            Assert.Equal(new[] { "CP3", "CP4" }, Ids(filtre));
        }

        /// <summary>
        /// The journal's database size closes and reopens the connection while lists load on
        /// other threads: a query beside the close crashed the process (a segfault in SQLite).
        /// </summary>
        [Fact]
        public void The_database_size_beside_queries_on_other_threads_keeps_the_process_alive()
        {
            var fini = false;
            var lecteurs = Enumerable.Range(0, 3).Select(_ => new Thread(() =>
            {
                // Each reader queries the whole table until the main thread sets the flag.
                // Volatile.Read makes every pass see that write.
                while (!Volatile.Read(ref fini))
                    Assert.Equal(4, DataManager.Offline.GetObjects<CouleurPlanning>(new Filtre("CouleurPlanning")).Count);
            })).ToList();
            lecteurs.ForEach(t => t.Start());
            for (int i = 0; i < 300; i++)
                SQLite.SQLLocalManager.DatabaseSize();
            fini = true;
            lecteurs.ForEach(t => t.Join());
        }
    }
}
