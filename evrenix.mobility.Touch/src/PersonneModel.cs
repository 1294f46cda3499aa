/*
 * Read-only display values come straight from Entity and yield null when Entity or its
 * Etablissement is missing. ParcId is set separately.
 */
using core;
using dao;

namespace evrenix.mobility.Touch
{
    public class PersonneModel : EditModel<Personne>
    {
        public string NomComplet { get => Entity?.NomComplet; }

        public string Telephone { get => Entity?.Telephone; }

        public string Etablissement { get => this.Entity?.Etablissement?.Nom; }

        public string ParcId { get; set; }
    }
}
