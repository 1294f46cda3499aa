/*
 * Filter model item adding Recuperable, a line count NBLignes starting at zero, a Categorie and a
 * Favoris flag.
 */
using core;

namespace evrenix.mobility.Touch
{
    public class FiltreModel : ModelItem
    {
        public bool Recuperable { get; set; }

        public int NBLignes { get; set; } = 0;

        public string Categorie { get; set; } = null;

        public bool Favoris { get; set; } = false;
    }
}
