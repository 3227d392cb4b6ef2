/*
 * Orders a group of tied teams in a standings table and writes their final positions. Team ids and
 * win counts live in two parallel arrays used from slot 1, with slot 0 left empty. Callers fill
 * ListeId, record wins with AjouterVictoire, sort with TrierVictoires or TrierVictoiresDiv, then
 * write positions with UpdateClassementNBADiv. Sorting is an insertion sort by wins through
 * DecalerRangs. Unless IDL is ID_NBA, each run of equal wins is then re-sorted by the
 * attaque/defense ratio read from DYN_stat_equipe_moyenne. Errors are caught and logged, which
 * leaves the arrays as far as they were sorted.
 */
#region Using Directives

using System;
using System.Data.SQLite;
using LibCONSTANTES.Classements;
using LibTRANSVERSE.Helper;
using LibDAO.Classements;
using LibCONSTANTES.Competitions;

#endregion

namespace LibSVC.Competitions
{
    public class EgaliteClassement
    {
        private const string nomClasse = "EgaliteClassement";

        /// <summary>
        /// Team ids in current rank order, used from slot 1; sorting and position updates never
        /// read slot 0.
        /// </summary>
        public int[] ListeId;
        /// <summary>
        /// Win count for the team at the same index; every move of a ListeId entry moves its
        /// Victoire entry with it.
        /// </summary>
        public int[] Victoire;
        /// <summary>
        /// Second win count, read by DecalerRangsDiv; it stays null until AjouterVictoireDivNBA
        /// allocates it.
        /// </summary>
        private int[] VictoireDiv;
        /// <summary>
        /// Attaque/defense ratio per slot, rebuilt by each TrierSelonDifference call and filled
        /// only for the run being sorted.
        /// </summary>
        private double[] Difference;
        /// <summary>
        /// League id: it selects rows in DYN_stat_equipe_moyenne, and when it equals ID_NBA it
        /// turns off the ratio tie-break.
        /// </summary>
        public int IDL = 0;
        public int divez = 0;

        /// <summary>
        /// egalite is the number of tied teams, so both arrays get egalite + 1 slots and teams sit
        /// at 1..egalite; for example, 3 tied teams give arrays of length 4.
        /// </summary>
        public EgaliteClassement(int egalite, int idl, int diva)
        {
            ListeId = new int[egalite + 1];
            Victoire = new int[egalite + 1];
            IDL = idl;
            divez = diva;
        }

        public void AjouterVictoire(int equipeid)
        {
            try
            {
                // The scan starts at 1, so the empty slot 0 is never matched. An id not in the
                // list changes nothing, and a duplicated id is credited in every slot that holds
                // it.
                int i = 1;
                while (i < ListeId.Length)
                {
                    if (ListeId[i] == equipeid)
                    {
                        Victoire[i]++;
                    }
                    i++;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Two passes: an insertion sort by wins, descending, then a scan for runs of equal wins
        /// that get broken by ratio.
        /// </summary>
        public void TrierVictoires(SQLiteConnection connev)
        {
            try
            {
                int i = 2; int egalite = 1; int maxVictoire = Victoire[1]; int maxRang = 1; int maxRang2 = 0;
                int compteur1 = 0;

                // maxVictoire and maxRang track the last slot of the sorted prefix, and a team
                // with more wins is moved up by DecalerRangs. The strict > keeps teams with equal
                // wins in their current order. Example: wins 3,5,4 become 5,3,4 at i=2 and 5,4,3
                // at i=3.
                while (i < Victoire.Length)
                {
                    if (Victoire[i] > maxVictoire)
                    {
                        DecalerRangs(maxRang, i);
                    }

                    maxVictoire = Victoire[i];
                    maxRang = i;

                    i++;
                }

                // In the second pass, egalite is the length of the current run of equal wins and
                // compteur1 holds its value from the previous step.
                i = 2; egalite = 1; maxVictoire = Victoire[1]; maxRang = 1; maxRang2 = 0;
                compteur1 = 0;

                while (i < Victoire.Length)
                {
                    if (Victoire[i] == maxVictoire)
                    {
                        maxRang2++;
                        egalite++;
                    }

                    // compteur1 == egalite means the run did not grow at i, so it ended at i - 1,
                    // and runs of one team need no tie-break. Example: with wins 5,5,3, at i=3 the
                    // run of 2 ending at slot 2 goes to TrierSelonDifference.
                    if (compteur1 == egalite && IDL != Competitions_CONSTANTES.ID_NBA && egalite != 1) //si on est à la fin d'une série du même nombre de match gagné
                    {
                        TrierSelonDifference(connev, i - 1, egalite);
                        egalite = 1; maxRang2 = 0;
                    }

                    maxVictoire = Victoire[i];
                    maxRang = i;


                    i++;


                    compteur1 = egalite;
                }

                // A run that reaches the last slot is never closed inside the loop, so it is
                // sorted here with i - 1 as its last index; for example, wins 5,3,3 get slots 2..3
                // sorted.
                if (IDL != Competitions_CONSTANTES.ID_NBA && egalite != 1)
                {
                    TrierSelonDifference(connev, i - 1, egalite);
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sorts slots i - egalite + 1 through i in place by descending ratio. All these slots
        /// share one win count, so the order by wins still holds.
        /// </summary>
        private void TrierSelonDifference(SQLiteConnection connev, int i, int egalite)
        {
            try
            {
                int debut_egalite = i - egalite + 1;
                // fin_egalite is exclusive: for i = 3 and egalite = 2, the run covers slots 2 and
                // 3.
                int fin_egalite = debut_egalite + egalite;
                Difference = new double[ListeId.Length];

                using (SQLiteCommand cmde = new SQLiteCommand("", connev))
                {
                    while (debut_egalite < fin_egalite)
                    {
                        cmde.Parameters.Clear();
                        cmde.Parameters.AddWithValue("@id_championnat", this.IDL);
                        cmde.Parameters.AddWithValue("@id_equipe", ListeId[debut_egalite]);
                        // Both values are the team's league averages outside cups (coupe=0).
                        cmde.CommandText = "SELECT attaque FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        int BP = Convert.ToInt32(cmde.ExecuteScalar());
                        cmde.CommandText = "SELECT defense FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        int BC = Convert.ToInt32(cmde.ExecuteScalar());

                        double difference = 0;

                        // A zero defense leaves the ratio at 0 instead of dividing; for example,
                        // attaque 30 and defense 20 give 1.5.
                        if (BC != 0)
                        {
                            difference = (double) BP/(double) BC;
                        }

                        Difference[debut_egalite] = difference;

                        debut_egalite++;
                    }
                }


                debut_egalite = i - egalite + 1;
                double maxVictoire = Difference[debut_egalite];
                int maxRang = debut_egalite; debut_egalite++;

                // The same insertion pattern as the win sort, kept inside the run: a slot whose
                // ratio beats the previous one is moved up by DecalerRangsDifference, never past
                // the run's first slot.
                while (debut_egalite < fin_egalite)
                {
                    if (Difference[debut_egalite] > maxVictoire)
                    {
                        DecalerRangsDifference(i - egalite + 1, debut_egalite);
                        maxRang = debut_egalite;
                    }
                    maxVictoire = Difference[debut_egalite];
                    debut_egalite++;
                }

            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Lifts the entry at rang2 past neighbours with a strictly lower ratio, never above debut,
        /// and moves id, wins and ratio together; equal ratios keep their order.
        /// </summary>
        private void DecalerRangsDifference(int debut, int rang2)
        {
            int equipe = ListeId[rang2];
            int victo = Victoire[rang2];
            double diff = Difference[rang2];
            int j = rang2;
            while (j > debut && Difference[j - 1] < diff)
            {
                ListeId[j] = ListeId[j - 1];
                Victoire[j] = Victoire[j - 1];
                Difference[j] = Difference[j - 1];
                j--;
            }
            ListeId[j] = equipe;
            Victoire[j] = victo;
            Difference[j] = diff;
        }

        /// <summary>
        /// Writes positions posdebut + 1, posdebut + 2, ... in ListeId order from slot 1 and
        /// returns the last one, so the next group can continue the numbering. Sort first, since
        /// positions follow array order. Example: posdebut 4 with three teams writes 5, 6, 7 and
        /// returns 7. Positions are cast to byte, and on an error the method returns the last
        /// position reached.
        /// </summary>
        public int UpdateClassementNBADiv(int idl, int posdebut, int div, short annee)
        {
            int Position = posdebut;
            try
            {
                int index = 1;

                while (index < ListeId.Length)
                {
                    Position++;
                    Classements_DAO.UpdatePositionDivisionConferences(idl, ListeId[index], 0, (byte)Position, annee);
                    index++;
                }
        
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return Position;
        }

        /// <summary>
        /// Runs only the win sort of TrierVictoires, with no ratio tie-break and no database
        /// access.
        /// </summary>
        public void TrierVictoiresDiv(SQLiteConnection connev)
        {
            try
            {
                int i = 2; int maxVictoire = Victoire[1]; int maxRang = 1;
                while (i < Victoire.Length)
                {
                    if (Victoire[i] > maxVictoire)
                    {
                        DecalerRangs(maxRang, i);
                        maxRang = i;
                    }
                    maxVictoire = Victoire[i];
                    maxRang = i;
                    i++;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }


        }

        private void AjouterVictoireDivNBA(SQLiteConnection connev)
        {
            try
            {
                // Zero-filled and the same length as Victoire, so VictoireDiv lines up slot by
                // slot with the other arrays.
                VictoireDiv = new int[Victoire.Length];
               
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Orders two teams by the tie ratio in league id_champ. Returns {id1, id2} unless id2's
        /// ratio is strictly higher, in which case it returns {id2, id1}. Equal ratios, or an error
        /// before the comparison, leave id1 first.
        /// </summary>
        public static int[] PlayoffsFinaleNBA(int id1, int id2, int id_champ)
        {
            int[] ElimEquipe = new int[] { id1, id2 };
            try
            {
                ///DATABASE CONNEXION
                LibBDD.DatabaseInfos vConn = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                
                int[] IDE = { id1, id2 };
                int o = 0;
                double[] DIFE = new double[2];

                using (SQLiteCommand cmde = new SQLiteCommand("", vConn.Item1))
                {
                    while (o < 2)
                    {
                        cmde.Parameters.Clear();
                        cmde.Parameters.AddWithValue("@id_championnat", id_champ);
                        cmde.Parameters.AddWithValue("@id_equipe", IDE[o]);
                        cmde.CommandText = "SELECT attaque FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        int BP = Convert.ToInt32(cmde.ExecuteScalar());
                        cmde.CommandText = "SELECT defense FROM DYN_stat_equipe_moyenne WHERE id_championnat=@id_championnat AND coupe=0 AND id_equipe=@id_equipe";
                        int BC = Convert.ToInt32(cmde.ExecuteScalar());

                        double difference = 0;

                        if (BC != 0)
                        {
                            difference = (double)BP / (double)BC;
                        }

                        DIFE[o] = difference;

                        o++;
                    }
                }

                if (DIFE[1] > DIFE[0])
                {
                    ElimEquipe[0] = id2;
                    ElimEquipe[1] = id1;
                }

                // The shared connection is reset only when the second item of the connection info
                // is set.
                if (vConn.Item2) LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "EgaliteClassement > " + MethodInfoHelper.GetCurrentMethod());
            }

            return ElimEquipe;
        }

        /// <summary>
        /// Zeroes every win count, slot 0 included, and leaves ListeId untouched.
        /// </summary>
        public void ResetVictoires()
        {
            int i = 0;
            while (i < Victoire.Length)
            {
                Victoire[i] = 0;
                i++;
            }
        }

        /// <summary>
        /// Moves the team at rang2 up to just below the nearest slot, scanning from rang1 back
        /// toward 1, whose win count is not lower, and shifts the teams in between down one slot.
        /// Example: wins 5,3,4 with rang1 2 and rang2 3: 4 beats 3 and stops at 5, giving 5,4,3.
        /// </summary>
        private void DecalerRangs(int rang1, int rang2)
        {
            try
            {

                int equipe = ListeId[rang2];
                int victo = Victoire[rang2];
                int compteur1 = rang1;
                int stop = 0;


                // compteur1 > 0 keeps slot 0 out of the comparison, and stop ends the scan at the
                // first team with at least as many wins.
                while (compteur1 > 0 && stop == 0)
                {
                    if (Victoire[rang2] > Victoire[compteur1])
                    {
                        rang1 = compteur1;
                    }
                    else
                    {
                        stop = 1;
                    }
                    compteur1--;
                }


                int i = rang2;
                while (i > rang1)
                {
                    ListeId[i] = ListeId[i - 1];
                    Victoire[i] = Victoire[i - 1];

                    i--;
                }

                ListeId[rang1] = equipe;
                Victoire[rang1] = victo;


            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The same move as DecalerRangs, compared on VictoireDiv, carrying Victoire along so all
        /// three arrays stay aligned.
        /// </summary>
        private void DecalerRangsDiv(int rang1, int rang2)
        {
            try
            {

                int equipe = ListeId[rang2];
                int victodiv = VictoireDiv[rang2];
                int victo = Victoire[rang2];
                int compteur1 = rang1;
                int stop = 0;

                while (compteur1 > 0 && stop == 0)
                {
                    if (VictoireDiv[rang2] > VictoireDiv[compteur1])
                    {
                        rang1 = compteur1;
                    }
                    else
                    {
                        stop = 1;
                    }
                    compteur1--;
                }


                int i = rang2;
                while (i > rang1)
                {
                    ListeId[i] = ListeId[i - 1];
                    VictoireDiv[i] = VictoireDiv[i - 1];
                    Victoire[i] = Victoire[i - 1];

                    i--;
                }

                ListeId[rang1] = equipe;
                VictoireDiv[rang1] = victodiv;
                Victoire[rang1] = victo;
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
    }
}
