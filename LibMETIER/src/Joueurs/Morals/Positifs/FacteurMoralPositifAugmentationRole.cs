/*
 * Positive morale factor for a raised status or role, stored with code 109 and ending 21 days
 * after it starts. Its value depends only on the status gap given at construction, read through a
 * ladder of thresholds. Nothing here overrides the iteration table, so the value stays fixed as
 * iterations change. Loaded rows keep the stored value.
 */
using LibMETIER.Contrats;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Data.SQLite;


namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// Class contenant le facteur moral de l'augmentation du statut mais aussi celle de role s'il la nouvelle différence base base est supérieure à 1
    /// </summary>
    public class FacteurMoralPositifAugmentationRole : FacteurMoralPositif
    {

        

        #region constructor
        /// <summary>
        /// The base gets 0, and RechercherValeurEtDateDeFin then sets the value from the gap; the
        /// end date is fixed at start plus 21 days.
        /// </summary>
        public FacteurMoralPositifAugmentationRole(int id_joueur, DateTime date_debut, byte iteration, int ecart_nouveau_statut, ContratJoueur contrat_joueur)
            : base(id_joueur, 109, 0, date_debut, date_debut.AddDays(21), iteration, 0, 0, 0, 0, byte.MaxValue, "")
        {
            this.RechercherValeurEtDateDeFin(ecart_nouveau_statut, contrat_joueur);
        }

        public FacteurMoralPositifAugmentationRole(SQLiteDataReader r) : base(r) { }
        #endregion

        /// <summary>
        /// Only the value is set here. A gap above 8 gives 15, 6 to 8 gives 11, 4 or 5 gives 9, 3
        /// gives 7, and 2 gives 5; a gap of 1, 0 or a negative gap gives 3. For example, a gap of 5
        /// gives 9.
        /// </summary>
        private void RechercherValeurEtDateDeFin(int ecart_nouveau_statut, ContratJoueur contrat_joueur)
        {

           if(ecart_nouveau_statut > 8)
           {
               this._valeur = 15;
                
           }
           else if(ecart_nouveau_statut > 5)
           {
               this._valeur = 11;
               
           }
           else if (ecart_nouveau_statut > 3)
           {
               this._valeur = 9;
                
           }
           else if (ecart_nouveau_statut > 2)
           {
               this._valeur = 7;
                
           }
           else if (ecart_nouveau_statut > 1)
           {
               this._valeur = 5;
           }
           else
           {
               this._valeur = 3;
           }
           
        }

        public override string CleLocalisationDescription
        {
            get { return "JOUEUR_MORAL_POSITIF_AUGMENTATION_ROLE"; }
        }

        public override string CleLocalisationNomFacteur
        {
            get { return "JOUEUR_MORAL_POSITIF_AUGMENTATION_ROLE_TITRE"; }
        }


    }
}
