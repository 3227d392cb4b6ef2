/*
 * Team side of a simulated match. AjouterJoueur turns each lineup entry into a JoueurMatchSimule
 * and stores it in Joueurs. The team loops then read the first NbJoueur entries to compute the
 * players' mean and spread, rebuild team stats, and sum evaluations. NbJoueur is set separately
 * from the list, so callers must keep it no larger than Joueurs.Count. The constructor uses the
 * given coach when the team has a coach id and one was passed, otherwise a fallback CoachMatch.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Statistiques;
using LibMETIER.Equipes;
using LibMETIER.Coachs;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;
using LibMETIER.Calendrier;


namespace LibMETIER.Matchs.Simule
{
    public class EquipeMatchSimule : EquipeMatch
    {
        private List<CompositionEquipe> _joueurs;
        private CoachMatch _objetCoach;

        public int nb_etranger;

        public List<CompositionEquipe> Joueurs
        {
            get { return this._joueurs; }
            set { this._joueurs = value; }
        }
        public CoachMatch Coach
        {
            get { return this._objetCoach; }
            set { this._objetCoach = value; }
        }

        //pour affichage
        public double Moyennej = 0;
        public double Moyenne5 = 0;
        /// <summary>
        /// Mean absolute deviation of the players' Moyenne around Moyennej. CalculerMoyenne writes
        /// both.
        /// </summary>
        public double EcartMoyen = 0;
        public int NbFaute = 0;
        public int NbLf = 0;
        public int NbBP = 0;
        public int NbContre = 0;
        public int NbInt = 0;
        public int NbReb = 0;
        public bool continuer = true; //pour affichage, une fois qu'un joueur a sorti pour 5 fautes on exclue son score du tableau ? 
        public int nb_usa = 0;



        public EquipeMatchSimule(Equipe _equipe, Coach _coach, CalendrierMatch _cm)
            : base(_equipe)
        {
            try
            {
                this._joueurs = new List<CompositionEquipe>();
              
                
                  

                  // The passed coach is used only when the team has a positive CoachId and the
                  // argument is not null. Every other case falls through to the fallback below.
                  if (_equipe.CoachId > 0)
                  {
                     Coach _entraineur = _coach;
                     if (_entraineur != null)
                     {
                         this.Coach = new CoachMatch(_entraineur);
                     }
                  }
           

                  if (this._objetCoach == null)
                  {
                     // Fallback coach with id 0 and fixed attributes, so Coach is non-null after
                     // construction unless an exception was logged.
                     this._objetCoach = new CoachMatch(0, "Entraineur Adjoint", "", 1, 1, 1980, 1, 2, 5, 7, 3, 5, 5, 5);
                  }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Example: averages 10 and 14 give Moyennej 12, and the deviations of 2 and 2 give
        /// EcartMoyen 2. With NbJoueur 0, the double divisions produce NaN rather than throwing.
        /// </summary>
        public override void CalculerMoyenne()
        {
            try
            {
                double i = 0;
                for (int p = 0; p < this.NbJoueur; p++)
                {
                    i = i + this.Joueurs[p].JoueurObjetMatch.ObjetJoueur.Moyenne;
                }

                double retour_i = i / this.NbJoueur;
                this.Moyennej = retour_i;

                double z = 0;
                for (int p = 0; p < this.NbJoueur; p++)
                {
                    double ecart = Math.Abs(this.Joueurs[p].JoueurObjetMatch.ObjetJoueur.Moyenne - this.Moyennej);
                    z = z + ecart;
                    
                }

                this.EcartMoyen = z / this.NbJoueur;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenne"));
            }
        }


       /// <summary>
       /// Each call recomputes every player's man-of-the-match value before the 1.75 win bonus is
       /// applied, so repeated calls do not compound it. For example, 27 becomes 47.25. There is no
       /// try/catch here, so an index beyond Joueurs fails to the caller.
       /// </summary>
       public override void CalculerEvaluation(bool victoire)
       {
          this.Stats.Evaluation = 0;
          for (int i = 0; i < this.NbJoueur; i++)
          {
              this._joueurs[i].JoueurObjetMatch.CalculerEvaluation();
          
              this.Stats.Evaluation = (short)(this.Stats.Evaluation + this.Joueurs[i].JoueurObjetMatch.Stats.Evaluation);
              if (victoire)
                   this._joueurs[i].JoueurObjetMatch.Stats.valeurHommeDuMatch *= 1.75;
          }
       }

       public override void CalculerStat()
       {
           try
           {
               // Starts from a fresh StatistiquesEquipe, so calling this again rebuilds the totals
               // instead of adding the players twice. Players with null stats are skipped, and
               // minutes are not summed.
               this.Stats = new StatistiquesEquipe();
               for (int i = 0; i < this.NbJoueur; i++)
               {
                   if (this._joueurs[i].JoueurObjetMatch.Stats != null)
                   {
                       this.AddStat(this._joueurs[i].JoueurObjetMatch.Stats);
                   }
               }
           }
           catch (Exception e)
           {
               Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerStat"));
           }
       }

       /// <summary>
       /// Poste 6 marks a bench player (cinqDepart 0); every other poste starts. The entry must
       /// already carry a JoueurObjetMatch, because its Joueur is reused for the new
       /// JoueurMatchSimule. Adding a player does not change NbJoueur.
       /// </summary>
       public void AjouterJoueur(CompositionEquipe compoEquipe, CalendrierMatch game)
       {
           try
           {
               byte cinqDepart = 1;
               if (compoEquipe.Poste == 6)
               {
                   cinqDepart = 0;
               }

               compoEquipe.JoueurObjetMatch = new JoueurMatchSimule(compoEquipe.JoueurObjetMatch.ObjetJoueur, cinqDepart, compoEquipe, game);
               // Copies the lineup's planned playing time into the fresh stats record as its
               // starting minutes.
               compoEquipe.JoueurObjetMatch.Stats.TempsDeJeu = compoEquipe.TempsJeu;

               this._joueurs.Add(compoEquipe);
           }
           catch (Exception e)
           {
               Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterJoueur"));
           }
       }

       /// <summary>
       /// Entries added through AjouterJoueur always hold a JoueurMatchSimule, so the cast holds
       /// for them.
       /// </summary>
       public JoueurMatchSimule GetJoueur(int index)
       {
           return (JoueurMatchSimule)this._joueurs[index].JoueurObjetMatch;
       }
    }
}
