/*
 * Mid-season draft handler that simulates the competition's next draft. For the team in
 * Partie_Memoire.Equipe_id, it sends one manager message per pick that team holds. Each message is
 * chosen by the pick's rank and by a percentage from RechercherLePourcentageDeChancesDeSInscrire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Evenements;
using LibMETIER.Partie;
using LibSVC.Design;
using LibSVC.Messageries;
using LibLOCA;
using LibSVC.Joueurs;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions.Clubs;
using LibSVC.Competitions.Clubs;

namespace LibSVC.Evenements
{
    public class EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison : FonctionEvenement
    {
        public EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison()
        {
            Nom = "messages_draft_probables_milieu";
        }

        public override RepEvenement Start(ReqEvenement req)
        {
            RepEvenement _rep = new RepEvenement();
            LibMETIER.Competitions.Competition _compet = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(req.Evenement.Arg_id);
            String sexe = Design_SVC.RechercherStringSexe(_compet.Sexe);
            DateTime _dateDraft = Drafts_SVC.RechercherLaDateDeLaProchaineDraft(_compet);
            List<DraftPick> _draftSaison = LibSVC.Competitions.Clubs.Drafts_SVC.SimulerLaDraft(_compet);
            // With no team id above zero, no message is sent, but the draft is still simulated.
            if (Partie_Memoire.Equipe_id > 0)
            {
                // Picks are matched on IdtOrigineJoueur, so only picks whose origin is this team
                // are reported.
                List<DraftPick> _draftsDeLEquipe = _draftSaison.Where(u => u.IdtOrigineJoueur == Partie_Memoire.Equipe_id).ToList();
                for (int i = 0; i < _draftsDeLEquipe.Count; i++)
                {
                    // The pick's position plus the number of picks in earlier rounds; with 30
                    // picks in round one, pick 4 of round two gives 34.
                    int _position = _draftsDeLEquipe[i].position + _draftSaison.Count(u => u.tour < _draftsDeLEquipe[i].tour);
                    var _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(_draftsDeLEquipe[i].joueur_choisi);
                    // The percentage lookup uses the overall position, not the in-round one,
                    // together with the draft date.
                    Int32 _pourcentage = Convert.ToInt32(Drafts_SVC.RechercherLePourcentageDeChancesDeSInscrire(_joueur, _compet, _position, _dateDraft));
                    // Picks 1 to 10 of round one always get message 119, whatever the percentage.
                    // For example, pick 7 of round one at 40 percent still gets 119. Pick 15 of
                    // round one at 97 percent gets 120, and pick 4 of round two at 60 percent gets
                    // 121.
                    if (_draftsDeLEquipe[i].tour == 1 && _draftsDeLEquipe[i].position <= 10)
                    {
                        // The player's short name replaces #j1 in the title. The in-round position
                        // and the percentage are passed along with the competition id and the
                        // player id.
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_119").Replace("#j1", _joueur.EtatCivil.NomCourt), (short)119, "", _compet.Id, _joueur.EtatCivil.IdJoueur, _draftsDeLEquipe[i].position, _pourcentage);
                    }
                    else if (_pourcentage >= 95)
                    {
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_120").Replace("#j1", _joueur.EtatCivil.NomCourt), (short)120, "", _compet.Id, _joueur.EtatCivil.IdJoueur, _draftsDeLEquipe[i].position, _pourcentage);
                    }
                    else
                    {
                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_121").Replace("#j1", _joueur.EtatCivil.NomCourt), (short)121, "", _compet.Id, _joueur.EtatCivil.IdJoueur, _draftsDeLEquipe[i].position, _pourcentage);
                    }
                }
            }
            return _rep;
        }
    }
}
