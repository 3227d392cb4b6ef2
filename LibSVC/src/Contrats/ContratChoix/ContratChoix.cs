/*
 * Scores how attractive a contract offer is to the player or coach who receives it. Each score
 * component adds a value and its maximum to one of two running pairs, one for the team and one for
 * the contract itself. The interest properties turn each pair into a percentage and blend them,
 * counting the contract part twice. Subclasses fill these pairs in CalculPointContrat, and the
 * static factory picks the subclass that matches the runtime contract type.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibSVC.Equipes;
using LibSVC.Contrats;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibSVC.Calendriers;
using LibBDD;
using LibMETIER.Contrats.RaisonsRefus;
using System.Data.SQLite;
using LibTRANSVERSE;
using LibSVC.Evenements;
using LibMETIER.Evenements;
using LibSVC.Joueurs;
using LibSVC.Coachs;

namespace LibSVC.Contrats.ContratChoix
{
    public class ContratChoix
    {
        protected Equipe equipe;
        /// <summary>
        /// Raw sum of component points, kept apart from the percentage pairs below, so it is not
        /// bounded to 100.
        /// </summary>
        protected double calcul = 0;
        protected Random random;
        /// <summary>
        /// A non-zero code marks the offer as refused; the club coach salary check sets 2.
        /// </summary>
        protected byte refus;
        private double coeff_temporel = 1;

        /// <summary>
        /// Each pair is a numerator and its maximum; a component adds to both, and their ratio
        /// gives the percentage.
        /// </summary>
        protected double _interetPourEquipeValeur;
        protected double _interetPourEquipeTotal;
        protected double _interetPourLeContratValeur;
        protected double _interetPourLeContratTotal;
        protected List<RaisonRefus> _raisonsRefus;

        public ContratChoix()
        {
            _raisonsRefus = new List<RaisonRefus>();
            // Shares the game-wide generator held in Partie_Memoire rather than creating a new
            // one.
            random = Partie_Memoire.random;
            _interetPourEquipeTotal = 0;
            _interetPourEquipeValeur = 0;
            _interetPourLeContratTotal = 0;
            _interetPourLeContratValeur = 0;
        }

        public Equipe Equipe
        {
            get { return equipe; }
            set { equipe = value; }
        }

        public byte Refus
        {
            get { return refus; }
            set { refus = value; }
        }

        public List<RaisonRefus> RaisonsDuRefus { get { return _raisonsRefus; } }


        public double Calcul
        {
            get { return calcul; }
            set { calcul = value; }
        }

        public double Coeff_temporel
        {
            get { return coeff_temporel; }
            set { coeff_temporel = value; }
        }

        public double InteretPourEquipe
        {
            get
            {
                // A zero total means no component contributed, and it yields 0 rather than a
                // division by zero; e.g. 300 of 400 gives 75.
                double interet = _interetPourEquipeTotal > 0 ? 100 * _interetPourEquipeValeur / _interetPourEquipeTotal : 0;
                if (interet > 100)
                    interet = 100;
                else if (interet < 0)
                    interet = 0;
                return interet;
            }
        }

        public double InteretPourLeContrat
        {
            get
            {
                double interet = _interetPourLeContratTotal > 0 ? 100 * _interetPourLeContratValeur / _interetPourLeContratTotal : 0;
                if (interet > 100)
                    interet = 100;
                else if (interet < 0)
                    interet = 0;
                return interet;
            }
        }

        private double InteretPourLeContrat115
        {
            get
            {
                // Same ratio as InteretPourLeContrat but capped at 115, so a contract scoring
                // above its maximum can still lift the global score.
                double interet = _interetPourLeContratTotal > 0 ? 100 * _interetPourLeContratValeur / _interetPourLeContratTotal : 0;
                if (interet > 115)
                    interet = 115;
                else if (interet < 0)
                    interet = 0;
                return interet;
            }
        }

        private double InteretPourLeContratNonArrondi
        {
            get
            {
                // No upper cap here; this feeds the display in ToString.
                double interet = _interetPourLeContratTotal > 0 ? 100 * _interetPourLeContratValeur / _interetPourLeContratTotal : 0;
                if (interet < 0)
                    interet = 0;
                return interet;
            }
        }

        public virtual double InteretGlobal
        {
            get
            {
                // Contract interest weighs twice the team interest; e.g. team 40 and contract 115
                // give (40 + 230) / 3 = 90, and team 70 with contract 115 gives exactly 100.
                double interet = (InteretPourEquipe + InteretPourLeContrat115 * 2) / 3;
                if (interet > 100)
                    interet = 100;
                else if (interet < 0)
                    interet = 0;
                return interet;
            }
        }

        public double InteretGlobalNonArrondi
        {
            get
            {
                // Neither input is capped above and the result is not clamped, so this can exceed
                // 100.
                double interet = (InteretPourEquipe + InteretPourLeContratNonArrondi * 2) / 3;
                return interet;
            }
        }

        public override string ToString()
        {
            return equipe.NomCourtEquipe + " - int glob:" + Math.Round(InteretGlobalNonArrondi) + ", sal: " + Math.Round(InteretPourLeContratNonArrondi) + ", equ:" + Math.Round(InteretPourEquipe);
        }

        /// <summary>
        /// Does nothing in the base class; coach subclasses persist their contract here.
        /// </summary>
        public virtual void InsererBDD()
        {
        }

        protected virtual void CalculPointContrat()
        {
        }

        /// <summary>
        /// Type tests run in order and the first match returns; a contract of none of these types
        /// gets a bare ContratChoix with no team and every score at 0.
        /// </summary>
        public static ContratChoix RetournerUneInstanceDeContratChoix(Contrat contrat)
        {
            if (contrat is ContratJoueurEspoir)
                return new ContratChoixJoueurJeune((ContratJoueurEspoir)contrat);
            else if (contrat is ContratJoueurPigisteMedical)
                return new ContratChoixJoueurPigisteMedical((ContratJoueurPigisteMedical)contrat);
            else if (contrat is ContratJoueurSimple)
                return new ContratChoixJoueurSimple((ContratJoueurSimple)contrat, true);
            else if (contrat is LibMETIER.Contrats.ContratsNBA.ContratJoueurNBA)
                return new ContratChoixJoueurNBA((LibMETIER.Contrats.ContratsNBA.ContratJoueurNBA)contrat);
            else if (contrat is ContratCoachClub)
                return new ContratChoixCoachClub((ContratCoachClub)contrat);
            else if (contrat is ContratCoachInternational)
                return new ContratChoixCoachInternational((ContratCoachInternational)contrat);
            else
                return new ContratChoix();
        }
    }
}
