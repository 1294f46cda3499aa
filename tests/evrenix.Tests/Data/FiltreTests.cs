/*
 * Pins down how Filtre builds its attribute map, its joins and the form sent to the data service.
 * The AddFiltreAttribute overloads take a value, bounds, a reverse flag or a SortOrder, and repeat
 * calls on one key merge into the FilterAttribute already stored there. The constructor splits
 * "shape|facet" strings, and Queryable depends on the facet's prefix.
 */
using System;
using System.Linq;
using data;
using Xunit;

namespace evrenix.Tests.Data
{
	public class FiltreTests
	{
		[Fact]
		public void AddFiltreAttribute_ThreeArguments_StoresLowerBoundAndValue()
		{
			Filtre f = new Filtre("Document");
			f.AddFiltreAttribute("Shapetype", null, "Intervention");
			// With three arguments, the second is the lower bound and the third the value. A
			// DateTime bound is stored as ISO text without offset, so 31 Jan 2026 14:05 becomes
			// "2026-01-31T14:05:00".
			f.AddFiltreAttribute("DateAchatVente", new DateTime(2026, 1, 31, 14, 5, 0), null);

			Assert.Equal("Intervention", f.Attributes["Shapetype"].Value);
			Assert.Null(f.Attributes["Shapetype"].InfValue);
			Assert.Equal("2026-01-31T14:05:00", f.Attributes["DateAchatVente"].InfValue);
			Assert.Null(f.Attributes["DateAchatVente"].Value);
		}

		[Fact]
		public void AddFiltreAttribute_OnExistingAttribute_KeepsBoundsAndOverwritesReverse()
		{
			Filtre f = new Filtre("Intervention");
			f.AddFiltreAttribute("Jour", "2026-01-01", null, "2026-01-31", true);
			// This second call passes null bounds and false. The null bounds leave the stored ones
			// in place, while the value and the reverse flag are overwritten.
			f.AddFiltreAttribute("Jour", null, "X", null, false);

			FilterAttribute a = f.Attributes["Jour"];
			Assert.Equal("2026-01-01", a.InfValue);
			Assert.Equal("X", a.Value);
			Assert.Equal("2026-01-31", a.SupValue);
			Assert.False(a.Reverse);
		}

		[Fact]
		public void AddFiltreAttribute_SortOrderValue_SortsInsteadOfFiltering()
		{
			Filtre f = new Filtre("ReleveCompteur");
			f.AddFiltreAttribute("Compteur", "C1");
			// A SortOrder on an existing key only sets its sorting: Down is stored as Sorting
			// Descending, and the value C1 survives.
			f.AddFiltreAttribute("Compteur", SortOrder.Down);

			Assert.Equal("C1", f.Attributes["Compteur"].Value);
			Assert.Equal(SortOrder.Descending, f.Attributes["Compteur"].Sorting);
		}

		[Fact]
		public void QuandAndQui_ReplaceTheirEntryWithStatusCode()
		{
			Filtre f = new Filtre("Intervention");
			// Quand and Qui go under the fixed keys "Quand" and "Qui" as their own subclasses
			// carrying the status code. The date 1 Feb 2026 becomes "2026-02-01T00:00:00", and
			// Reverse ends false.
			f.AddFiltreAttributeQuand("ENC", new DateTime(2026, 2, 1), null, null, true);
			f.AddFiltreAttributeQui("TER", null, "JDUPONT", null);

			QuandFilterAttribute quand = Assert.IsType<QuandFilterAttribute>(f.Attributes["Quand"]);
			Assert.Equal("ENC", quand.CodeStatut);
			Assert.Equal("2026-02-01T00:00:00", quand.InfValue);
			Assert.False(quand.Reverse);
			Assert.Equal("TER", Assert.IsType<QuiFilterAttribute>(f.Attributes["Qui"]).CodeStatut);
		}

		[Fact]
		public void Join_WithNestedJoins_BecomesGroupJoinOnId()
		{
			// The inner filter joins a filter with no joins of its own, which gives a Simple join.
			// The outer one joins a filter that itself has joins, which becomes a Group join on
			// "Id". Join returns its filter, so calls chain.
			Filtre inner = new Filtre("Statut").Join("Classe", new Filtre("CodeLibelle"));
			Filtre outer = new Filtre("Intervention").Join("Statut", inner);

			Assert.Equal(Join.JoinKind.Simple, inner.Joins[0].Kind);
			Assert.Equal(Join.JoinKind.Group, outer.Joins[0].Kind);
			Assert.Equal("Id", outer.Joins[0].Libelle);
		}

		[Fact]
		public void ToDataServiceFiltre_FoldsFacetIntoShapeTypeAndCopiesJoins()
		{
			Filtre f = new Filtre("Intervention", "interventionsDuJour") { Id = "x" };
			f.AddFiltreAttribute("Statut", "ENC");
			f.Join("Parc", new Filtre("Parc", "parcListe"));

			// The copy sent to the service folds the facet into ShapeType with a dot and drops
			// Name and Id. It shares the very same Attributes instance rather than a copy, and it
			// converts joined filters the same way.
			Filtre sent = f.ToDataServiceFiltre();

			Assert.Equal("Intervention.interventionsDuJour", sent.ShapeType);
			Assert.Null(sent.Name);
			Assert.Null(sent.Id);
			Assert.Same(f.Attributes, sent.Attributes);
			Assert.Equal("Parc.parcListe", sent.Joins.Single().Filtre.ShapeType);
		}

		[Fact]
		public void Constructor_SplitsShapeAndFacetAndAppendsSubShape()
		{
			// The part after | becomes Name, the second argument is appended to the shape with a
			// dot, and the third argument plays no part here.
			Filtre f = new Filtre("Article|articlesEnStock", "Lot", "ignored", null);

			Assert.Equal("Article.Lot", f.ShapeType);
			Assert.Equal("articlesEnStock", f.Name);
		}

		[Fact]
		public void Queryable_IsFalseForWellAndHistoryFacets()
		{
			Assert.True(new Filtre("Intervention").Queryable);
			// A facet starting with FACETTE_PUITS_ITV or FACETTE_HISTORIQUE_PTG, here followed by
			// "P1", makes the filter not queryable. No facet, or FACETTE_INTERVENTION_JOUR, keeps
			// it queryable.
			Assert.False(new Filtre("Intervention", Filtre.FACETTE_PUITS_ITV + "P1").Queryable);
			Assert.False(new Filtre("Pointage", Filtre.FACETTE_HISTORIQUE_PTG + "P1").Queryable);
			Assert.True(new Filtre("Intervention", Filtre.FACETTE_INTERVENTION_JOUR).Queryable);
		}
	}
}
