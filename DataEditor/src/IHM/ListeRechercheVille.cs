/*
 * Wraps one Ville as a row for city search lists. It resolves the city's Pays once in the
 * constructor and derives the flag path from that country's id on each read.
 */
using System;
using LibMETIER.Geographie;
using DataEditor.SVC.PaysSVC;

namespace DataEditor.IHM
{
    /// <summary>
    /// Classe de présentation des éléments de liste des villes dans les recherches
    /// </summary>
    public class ListeRechercheVille
    {
        private Ville _ville;
        private Pays _pays;





        public ListeRechercheVille(Ville ville)
        {
            try
            {
                _ville = ville;
                // The country is looked up from the city's IdPays only here, so later changes to
                // Ville.IdPays do not change Pays or the flag.
                _pays = Pays_SVC.GetPaysFromId(ville.IdPays);
            }
            catch (Exception c)
            {
                System.Windows.MessageBox.Show("Pb recherche Villeconst," + c.Message);
            }
        }

        public string imgsourcePays
        {
            get { return Pays_SVC.GetDrapeauLink(_pays.Id); }
            set { }
        }

        public Ville Ville
        {
            get { return _ville; }
            set { _ville = value; }
        }



        public Pays Pays
        {
            get { return _pays; }
            set { _pays = value; }
        }

    }
}
