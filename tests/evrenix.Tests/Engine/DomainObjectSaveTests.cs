/*
 * Exercises DomainObject.Save and Delete against the shared engine fixture. A save queues a
 * ModificationState holding the changed properties as text and writes the row to the local SQLite
 * store, and deleting an object whose creation was never sent removes both. The tests are in the
 * "Engine" collection, so xUnit runs them one after another on the same fixture.
 */
using System.Linq;
using dao;
using data;
using SQLite;
using Xunit;

namespace evrenix.Tests.Engine
{
    [Collection("Engine")]
    public class DomainObjectSaveTests
    {
        private readonly EngineFixture _engine;

        public DomainObjectSaveTests(EngineFixture engine)
        {
            _engine = engine;
        }

        /// <summary>
        /// Matches states on Persistent?.Id against the object's unique id, so states without a
        /// Persistent are skipped. Ordering by DateCreation lists them oldest first.
        /// </summary>
        private ModificationState[] StatesOf(DomainObject o)
        {
            return _engine.States.Values.OfType<ModificationState>().Where(s => s.Persistent?.Id == o.GetUniqueId()).OrderBy(s => s.DateCreation).ToArray();
        }

        [Fact]
        public void Saving_a_new_object_queues_its_creation_and_stores_it_offline()
        {
            var activite = DomainObjectFactory.NewObject<Activite>();
            activite.Libelle = "Congés payés";
            activite.Absence = true;

            Assert.True(activite.Save());

            // A first save of a new object gives one state with no Identifiant and with ShapeType
            // and OperationType both "Activite". Its properties are held as text (true as "True")
            // along with UniqueId, and HaveChanged is then cleared.
            var state = Assert.Single(StatesOf(activite));
            Assert.Null(state.Identifiant);
            Assert.Equal("Activite", state.ShapeType);
            Assert.Equal("Activite", state.OperationType);
            Assert.Equal("Congés payés", state.ModifiedProperties["Libelle"]);
            Assert.Equal("True", state.ModifiedProperties["Absence"]);
            Assert.Equal(activite.GetUniqueId(), state.ModifiedProperties["UniqueId"]);
            Assert.False(activite.HaveChanged);

            // The same save wrote the offline row, read back here by unique id.
            var row = (SQLiteModelActivite)SQLiteToolbox.Instance.GetRow(activite.GetUniqueId(), typeof(SQLiteModelActivite));
            Assert.Equal("Congés payés", row.Libelle);
            Assert.True(row.Absence);
        }

        [Fact]
        public void A_later_save_before_the_creation_is_sent_queues_only_the_change()
        {
            var activite = DomainObjectFactory.NewObject<Activite>();
            activite.Libelle = "Formation";
            activite.Save();

            activite.Absence = true;
            activite.Save();

            // The second save, made before the first was sent, queues its own state holding only
            // Absence, the one property changed since. The first state still carries Libelle.
            var states = StatesOf(activite);
            Assert.Equal(2, states.Length);
            var second = states.Single(s => !s.ModifiedProperties.ContainsKey("Libelle"));
            Assert.Equal(new[] { "Absence" }, second.ModifiedProperties.Keys.ToArray());
        }

        [Fact]
        public void Deleting_an_object_never_sent_drops_its_pending_creation()
        {
            var activite = DomainObjectFactory.NewObject<Activite>();
            activite.Libelle = "Astreinte";
            activite.Save();

            // Deleting an object whose creation is still queued succeeds, drops that queued state
            // and removes its SQLite row.
            Assert.True(activite.Delete());

            Assert.Empty(StatesOf(activite));
            Assert.Null(DomainObjectFactory.GetObject<Activite>(activite.GetUniqueId() + "-absent"));
            Assert.Null(SQLiteToolbox.Instance.GetRow(activite.GetUniqueId(), typeof(SQLiteModelActivite)));
        }
    }
}
