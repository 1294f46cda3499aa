/*
 * Holds two shared instances, one that reads recap categories online and one that reads them
 * offline. CategoriesData stays null until LoadCategorie runs; each call to LoadCategorie replaces
 * it with a new list from Engine.GetRecapitulatif, sorted by Libelle.
 */
using data;
using static engine.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using tools;

namespace dao
{
    public class RecapitulatifFactory
    {
        static readonly RecapitulatifFactory instance = new RecapitulatifFactory(true);
        static readonly RecapitulatifFactory offline = new RecapitulatifFactory(false);
        
        /// <summary>
        /// Null until LoadCategorie is first called; each later call swaps in a new list rather
        /// than editing the old one.
        /// </summary>
        List<CategorieFiltre> categories;

        public bool Online { get; private set; }

        RecapitulatifFactory(bool online)
        {
            Online = online;
        }

        public static RecapitulatifFactory Factory
        {
            get { return instance; }
        }

        public static RecapitulatifFactory Offline
        {
            get { return offline; }
        }

        public List<CategorieFiltre> CategoriesData => this.categories;

        public const Int32 STATE_CATEGORIE = 1;
        public const Int32 STATE_FILTRE_NONRECUPERABLE = 2;
        public const Int32 STATE_FILTRE_RECUPERABLE = 3;

        public void LoadCategorie()
        {
            categories = Engine.GetRecapitulatif(Online).OrderBy(x => x.Libelle).ToList<CategorieFiltre>();
        }
    }
}
