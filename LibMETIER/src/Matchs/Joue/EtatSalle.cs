/*
 * Tracks the crowd for one played match. It keeps a background code chosen from attendance, a
 * current crowd reaction code, and a noise percentage that defaults to 50. Each
 * TrouverLEtatDelaSalle method maps a game event, plus the index of the team involved (0 or any
 * other value), to a reaction code. The code differs once the score's current quarter reaches its
 * configured number of quarters. The method then stores that code, records it in the parent
 * match's score, and returns it. The parent MatchJoue, with its Score and Salle, must be set
 * before any of these methods is called.
 */
using LibCONSTANTES;
using LibMETIER.Equipes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.Joue
{
    public class EtatSalle
    {
        /// <summary>
        /// Every event method reads Score through this reference. If it is null, the exception
        /// inside the try is logged, but MettreAJourLEtatDuPublic then throws again outside it.
        /// </summary>
        private MatchJoue _parentObjet;
        /// <summary>
        /// This is the last reaction code set by an event method; it starts at 0.
        /// </summary>
        private byte _etatActuel;
        /// <summary>
        /// This keeps the byte default 0 until ChoisirFondSalle assigns it.
        /// </summary>
        private byte _etatFondSalle;
        /// <summary>
        /// This defaults to 50 and is stored as given, with no range check.
        /// </summary>
        private int _pourcentageBruit = 50;

        public int PourcentageBruit
        {
            get { return _pourcentageBruit; }
            set { _pourcentageBruit = value; }
        }

        public EtatSalle(MatchJoue parent)
        {
            _parentObjet = parent;
            // 0 is the same value that several event methods return when they pick no reaction.
            _etatActuel = 0;
        }


        public MatchJoue ParentObjet
        {
            get { return _parentObjet; }
            set { _parentObjet = value; }
        }

        public byte EtatActuel
        {
            get { return _etatActuel; }
            set { _etatActuel = value; }
        }

      

        public byte EtatFondSalle
        {
            get { return _etatFondSalle; }
            set { _etatFondSalle = value; }
        }

        /// <summary>
        /// Stores the code, then records it in the score at en_cours - 1; for example, en_cours 12
        /// is recorded at 11. This runs outside the callers' try blocks, so an exception here
        /// reaches the caller.
        /// </summary>
        private void MettreAJourLEtatDuPublic(byte nouvel_etat,int en_cours)
        {
            _etatActuel = nouvel_etat;
            _parentObjet.Score.AjouterChangementDePublic(en_cours - 1, nouvel_etat);
        }

        /// <summary>
        /// Picks the background code from the percentage of occupied seats, but only while
        /// QuartTempsActuel is below 2. After that an existing value is kept. When there is no
        /// SalleObjet, it falls back to the 50 code whatever the quarter.
        /// </summary>
        public void ChoisirFondSalle()
        {
            try
            {
                if (_parentObjet.Salle.SalleObjet != null)
                {
                    if (_parentObjet.Score.QuartTempsActuel < 2)
                    {
                        // The division happens in double, so attendance and capacity are not
                        // truncated; for example, 3400 of 5000 seats gives 68. A capacity of 0
                        // gives infinity or NaN, and both fall through every test to the 110 code.
                        double ratio = 100d * _parentObjet.Salle.SalleObjet.getAffluenceTotale() / _parentObjet.Salle.SalleObjet.getTribuneCapaciteTotale();
                        // Math.Round rounds a midpoint to even, so 4.5 becomes 4 and 5.5 becomes
                        // 6. In the brackets below, 68 falls under "<= 75" and gets the 80 code,
                        // and anything above 93 gets the 110 code.
                        ratio = Math.Round(ratio, 0);
                        // le % parmi chacune des fonds
                        if (ratio <= 5)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_0_ESPACE_VIDE;
                        else if (ratio <= 15)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_10_ESPACE_VIDE;
                        else if (ratio <= 25)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_20_ESPACE_VIDE;
                        else if (ratio <= 35)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_30_ESPACE_VIDE;
                        else if (ratio <= 45)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_40_ESPACE_VIDE;
                        else if (ratio <= 55)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_50_ESPACE_VIDE;
                        else if (ratio <= 65)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_60_ESPACE_VIDE;
                        else if (ratio <= 75)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_80_ESPACE_VIDE;
                        else if (ratio <= 85)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_90_ESPACE_VIDE;
                        else if (ratio <= 93)
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_100_ESPACE_VIDE;
                        else
                            _etatFondSalle = RefCommunes.CODE_FOND_SALLE_110_ESPACE_VIDE;

                        
                    }
                }
                else
                {
                    // With no room object the mid code is used, even after the first quarter.
                    _etatFondSalle = RefCommunes.CODE_FOND_SALLE_50_ESPACE_VIDE;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirFondSalle"));
            }
        }

        /// <summary>
        /// For a made shot, index 0 gives 14 and any other index gives 11; in the late stage these
        /// become 15 and 13. If the lookup throws, the error is logged and etat keeps 0, which is
        /// still stored and returned.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnTirReussi(int index_equipe_qui_reussit, int en_cours)
        {
            byte etat = 0;
            try
            {
                // This is the late-stage test: with NombreDeQuartsTemps 4, a QuartTempsActuel of 4
                // or more selects the first branch, and 3 selects the second.
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_reussit == 0)
                        etat = 15;
                    else
                        etat = 13;
                }
                else
                {
                    if (index_equipe_qui_reussit == 0)
                        etat = 14;
                    else
                        etat = 11;

                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnTirReussi"));
            }

            MettreAJourLEtatDuPublic(etat,en_cours);
            return etat;
        }

        /// <summary>
        /// For a missed shot, index 0 gives 10 and any other index gives 16; in the late stage
        /// these become 12 and 17.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnTirRate(int index_equipe_qui_rate, int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_rate == 0)
                        etat = 12;
                    else
                        etat = 17;
                }
                else
                {
                    if (index_equipe_qui_rate == 0)
                        etat = 10;
                    else
                        etat = 16;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnTirRate"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }


        /// <summary>
        /// Uses the same codes as a made field shot (14/11, or 15/13 in the late stage), so the
        /// crowd reacts the same way to both.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnLFReussi(int index_equipe_qui_reussit, int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_reussit == 0)
                        etat = 15;
                    else
                        etat = 13;
                }
                else
                {
                    if (index_equipe_qui_reussit == 0)
                        etat = 14;
                    else
                        etat = 11;

                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnLFReussi"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// Uses the same codes as a missed field shot (10/16, or 12/17 in the late stage).
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnLFRate(int index_equipe_qui_rate, int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_rate == 0)
                        etat = 12;
                    else
                        etat = 17;
                }
                else
                {
                    if (index_equipe_qui_rate == 0)
                        etat = 10;
                    else
                        etat = 16;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnLFRate"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// The index is the team that intercepts. Index 0 gives 54 and any other gives 56; in the
        /// late stage these become 55 and 57.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneInterception(int index_equipe_qui_intercepte, int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_intercepte == 0)
                        etat = 55;
                    else
                        etat = 57;
                }
                else
                {
                    if (index_equipe_qui_intercepte == 0)
                        etat = 54;
                    else
                        etat = 56;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUneInterception"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// The index is the team that blocks. Index 0 gives 70 and any other gives 72; in the late
        /// stage these become 71 and 73.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUnTirContre(int index_equipe_qui_contre, int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_contre == 0)
                        etat = 71;
                    else
                        etat = 73;
                }
                else
                {
                    if (index_equipe_qui_contre == 0)
                        etat = 70;
                    else
                        etat = 72;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUnTirContre"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// The index is the team that loses the ball. Index 0 gives 50 and any other gives 52; in
        /// the late stage these become 51 and 53.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneBP(int index_equipe_qui_perd_la_balle, int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    // hors_temps_reg
                    if (index_equipe_qui_perd_la_balle == 0)
                        etat = 51;
                    else
                        etat = 53;
                }
                else
                {
                    if (index_equipe_qui_perd_la_balle == 0)
                        etat = 50;
                    else
                        etat = 52;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUneBP"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// Returns a non-zero code only in the late stage, and only when the background code read
        /// through the parent's Salle.EtatSalleObjet is at least the 60 code, compared as bytes.
        /// Otherwise the method stores and returns 0.
        /// </summary>
        public byte TrouverLEtatDelaSalleEnDebutDePossession(int index_equipe_qui_a_la_balle, int en_cours)
        {
            byte etat = 0;
            try
            {
                // on tente de gerer l'emballement du public que sur le quart4

                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps && _parentObjet.Salle.EtatSalleObjet.EtatFondSalle >= RefCommunes.CODE_FOND_SALLE_60_ESPACE_VIDE) // le public ne regarde pas le match à coté on part du principe que seul un public au moins à 60% "bruyant" !!! )
                {
                    // A margin under 6 points counts as close; for example, 88 to 83 gives 5, so
                    // index 0 gets 34 and any other index gets 30. With a margin of 6 or more,
                    // only index 0 gets 33 and the other team gets 0.
                    if (Math.Abs(_parentObjet.Score.GetPointsHome() - _parentObjet.Score.GetPointsAway()) < 6)
                    {
                        if (index_equipe_qui_a_la_balle == 0)
                            etat = 34;
                        else
                            etat = 30;
                    }
                    else
                    {
                        if (index_equipe_qui_a_la_balle == 0)
                            etat = 33;
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleEnDebutDePossession"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// Index 0 always gets 0. Any other index gets 31 in the late stage and 32 before it.
        /// </summary>
        public byte TrouverLEtatDelaSalleAuDebutDUnLF(int index_equipe_qui_a_la_balle,int en_cours)
        {
            byte etat = 0;
            try
            {
                if (_parentObjet.Score.QuartTempsActuel >= _parentObjet.Score.NombreDeQuartsTemps)
                {
                    if (index_equipe_qui_a_la_balle == 0)
                        etat = 0;
                    else
                        etat = 31;
                }
                else
                {
                    if (index_equipe_qui_a_la_balle == 0)
                        etat = 0;
                    else
                        etat = 32;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > "+MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleAuDebutDUnLF"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// Always stores and returns 0. This still replaces the current reaction and adds an entry
        /// to the score at en_cours - 1.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneFaute(int  index_equipe_qui_fait_la_faute, int en_cours)
        {
            byte etat = 0;
            try
            {
                ////=> Dans les matrices le public n'applaudit jamais une faute
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > "+MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUneFaute"));
            }

            MettreAJourLEtatDuPublic(etat, en_cours);
            return etat;
        }

        /// <summary>
        /// Like the foul case, this always stores and returns 0, so the reaction is reset and an
        /// entry of 0 is recorded.
        /// </summary>
        public byte TrouverLEtatDelaSalleApresUneBlessure(int index_equipe_qui_a_une_blessure, int en_cours)
        {
            byte etat = 0;
            try
            {
                ////=> Dans les matrices le public n'applaudit jamais un joueur blessé    
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TrouverLEtatDelaSalleApresUneBlessure"));
            }

            MettreAJourLEtatDuPublic(etat,en_cours);
            return etat;
        }

        

       
    }
}
