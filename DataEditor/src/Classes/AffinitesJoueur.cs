/*
 * Wraps one affinity held by a player so it can be shown in a list. At construction it looks up
 * the loved player or coach and keeps their full name. It then asks Humains_SVC for the type's
 * display name, passing the loved person's sex, the loving player's team and the affinity.
 */
using DataEditor.SVC;
using DataEditor.SVC.Coachs;
using DataEditor.SVC.Joueurs;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using System;

namespace DataEditor.Classes
{
    public class AffinitesJoueur
    {
        private Affinite _affinite;
        private String _nomPersonneAimee;
        private String _typeAffinite;

        public AffinitesJoueur(Affinite affinite)
        {
            this._affinite = affinite;
            byte sexe = 0;
            // The team comes from the loving player's civil status, not from the loved person.
            int idEquipe = Joueurs_SVC.RechercherJoueurParId(affinite.IdPersonneQuiAime).EtatCivil.IdEquipe;

            // For any person type other than player or coach, sexe stays 0 and the name stays
            // null.
            switch (affinite.TypePersonneAimee)
            {
                case (byte)Type_Humain_Enum.JOUEUR: {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(this._affinite.IdPersonneAimee);
                        sexe = joueur.EtatCivil.Sexe;
                        this._nomPersonneAimee = joueur.EtatCivil.NomComplet;
                        break;
                    }
                     
                case (byte)Type_Humain_Enum.COACH: {
                        LibMETIER.Coachs.Coach coach =Coachs_SVC.RechercherCoachParId(this._affinite.IdPersonneAimee);
                        sexe = coach.Sexe;
                        this._nomPersonneAimee = coach.NomComplet;
                        break;
                    }
                    
            }
            this._typeAffinite = Humains_SVC.RechercherLeNomDuTypeDAffinite(sexe, idEquipe, this._affinite);
        }
        public Affinite AffiniteObjet
        {
            get { return this._affinite; }
            // Setting a new affinity leaves NomPersonneAimee and TypeAffinite as they were
            // computed in the constructor.
            set { this._affinite = value; }
        }
        public String NomPersonneAimee
        {
            get { return this._nomPersonneAimee; }
        }
        public String TypeAffinite
        {
            get { return this._typeAffinite; }
        }
    }
}
