/*
 * Builds lists of Sentence objects describing a player's season or month for the messaging
 * service; the season method forwards to a fuller overload with fixed extra arguments.
 */
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMEMOIRE;
using LibTRANSVERSE;
using System;
using System.Collections.Generic;

namespace LibSVC.Messageries
{
    public partial class Messagerie_SVC
    {
        ///////////////////////// NOUVELLES SAISONS

        public static List<Sentence> RechercherDescriptionSaisonJoueur(Joueur joueur, short annee_debut, DateTime date_max, bool displayIfNoGames)
        {
            // The cast on null selects the overload whose second parameter is a Competition; the
            // final flag is always passed as true.
            return RechercherDescriptionSaisonJoueur(joueur, (Competition)null, annee_debut, date_max,
                displayIfNoGames, true);
        }

        ///////////////////////// INDICATEURS GENIAUX

     
        public static List<Sentence> RechercherDescriptionMoisJoueur(Joueur joueur, EquipeClub equipe,
            Competition competition, short annee, byte mois, DateTime date_max)
        {
            return null;
        }
        
      
    }
}
