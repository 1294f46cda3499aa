/*
 * Checks the text form of a save: OperationState turns each parameter into the string the server
 * reads, and EvrenixServiceResult splits returned values and picks the message to show.
 */
using System;
using data;
using Xunit;

namespace evrenix.Tests.Data
{
	public class SaveStateTests
	{
		[Fact]
		public void OperationState_FormatsParametersAsTheServerReadsThem()
		{
			ModelIntervention itv = new ModelIntervention { Id = "I1" };
			OperationState op = new OperationState("operation.intervention.enregistrer", itv);
			// Parameters are kept in the order added. A DateTime becomes "2026-03-04T05:06:07",
			// and a decimal uses a dot ("1.5"). A domain object becomes "Shape.Id" with the
			// persistent formatter, and AddPersistentParametre("personne") gives "Personne." with
			// nothing after the dot.
			op.AddParametre("date", new DateTime(2026, 3, 4, 5, 6, 7));
			op.AddParametre("quantite", 1.5m);
			op.AddParametre("intervention", itv);
			op.AddPersistentParametre("personne");

			Assert.Equal("Intervention.I1", op.BoPersistent);
			Assert.Equal("2026-03-04T05:06:07", op.Parametres[0].Value);
			Assert.Equal("1.5", op.Parametres[1].Value);
			Assert.Equal("Intervention.I1", op.Parametres[2].Value);
			Assert.Equal(OperationState.PERSISTENT_FORMATTER, op.Parametres[2].Formatter);
			Assert.Equal("Personne.", op.Parametres[3].Value);
		}

		[Fact]
		public void ServiceResult_SplitsReturnedValuesAndPrefersOperationErrors()
		{
			EvrenixServiceResult result = new EvrenixServiceResult { ValeurRetour = "NEW1;42", MessageRetour = "KO" };

			// "NEW1;42" is split on ';', so index 0 gives NEW1, index 1 gives 42, and index 2,
			// past the end, gives null.
			Assert.Equal("NEW1", result.GetValeurRetour(0));
			Assert.Equal("42", result.GetValeurRetour(1));
			Assert.Null(result.GetValeurRetour(2));
			Assert.Equal("KO", result.ToEvrenixMessage().Title);

			// Once an operation error exists, its Corps is the message given instead of
			// MessageRetour.
			result.OperationMessages.Add(new OperationMessage { Errors = new() { new EvrenixMessage { Title = "Stock", Corps = "Quantité insuffisante" } } });
			Assert.Equal("Quantité insuffisante", result.ToEvrenixMessage().Message);
		}
	}
}
