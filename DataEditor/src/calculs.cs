/*
 * Static helpers for a WPF editor of basketball player, team and country data. CalculAge turns a
 * birth date into an age, and Calculint scores a player from position ratings, a height factor and
 * a weighted sum of attributes, with CalculTaille supplying the height factor for the chosen
 * position. Other helpers fill combo boxes, read a country flag path and a player's loan status
 * from SQLite, append SQL commands to a log when MainWindow.Dev is set, and convert colours and
 * brushes. No instance state is kept; the helpers read MainWindow.Dev, memoire_service.ColorNotes
 * and the connection from LibBDD.
 */
using System;
using System.Text;
using System.Windows.Controls;

namespace DataEditor
{
    public static class calculs
    {
        public static byte CalculAge(int jour, int mois, int annee)
        {
            // The DateTime constructor throws ArgumentOutOfRangeException for an impossible date
            // such as 31 February.
            DateTime Date_Naissance = new DateTime(annee, mois, jour);
            int Age = DateTime.Now.Year - Date_Naissance.Year;
            // Takes one year off if this year's birthday is still ahead. Born 15 June 2000 and
            // checked on 10 March 2024: Age starts at 24, 15 June 2000 is later than 10 March
            // 2000, so the result is 23.
            if (Date_Naissance > DateTime.Now.AddYears(-Age)) Age--;
            // Convert.ToByte throws OverflowException for a negative age, which a birth date after
            // today produces, or for an age above 255.
            return Convert.ToByte(Age);
        }
        public static void Erreur(String txt)
        {
            System.Windows.MessageBox.Show(txt, "Erreur", System.Windows.MessageBoxButton.OK);
        }
        public static double Calculint(double moyenne, int taille, int Meneur, int Arriere, int Ailier, int Interieur, int Pivot, int Troipt, int Deupt, int Lf, int Dribble, int Passe, int Penetration, int Tirint, int CreationTir, int Defint, int Defext, int Inter, int Reboff, int Rebdef, int contre, int vitesse, int Endurance, int Detente, int Puissance, int Acc, int Explo, int Collectif, int Sangfroid, int Placement, int Influence, int Regularite, int Experience, int Motiv, int Potentiel, int FrequenceBlessure)
        {
            double total = 0;
            int indiceposte = 1;

            // Counts the positions rated 80 or more. With no such position, a stays 0 and
            // polyvalence keeps its default of 1.
            int a = 0;
            if (Meneur >= 80) { a = 1; }
            if (Arriere >= 80) { a++; }
            if (Ailier >= 80) { a++; }
            if (Interieur >= 80) { a++; }
            if (Pivot >= 80) { a++; }
            double polyvalence = 1;
            if (a == 1) { polyvalence = 1; }
            if (a == 2) { polyvalence = 1.2; }
            if (a == 3) { polyvalence = 1.4; }
            if (a == 4) { polyvalence = 1.7; }
            if (a == 5) { polyvalence = 2; }

            // Later checks overwrite earlier ones, so the last position rated exactly 100 wins. If
            // no position is at 100, the player is scored as position 1.
            if (Meneur == 100) { indiceposte = 1; }
            if (Arriere == 100) { indiceposte = 2; }
            if (Ailier == 100) { indiceposte = 3; }
            if (Interieur == 100) { indiceposte = 4; }
            if (Pivot == 100) { indiceposte = 5; }

            switch (indiceposte)
            {
                // The five cases use the same attributes with different weights per position, and
                // injury frequency always counts against the score. The sum is scaled by
                // versatility, moyenne and the height factor for the same position index, then
                // divided by 100.
                case 1: total = polyvalence * moyenne * CalculTaille(taille, indiceposte) / 100 * (Troipt * 4 + Deupt * 5 + Lf * 6 + Dribble * 8 + Passe * 8 + Penetration * 6 + Tirint + CreationTir * 3 + Defint + Defext * 5 + Inter * 3 + Reboff + Rebdef * 2 + contre + vitesse * 5 + Endurance * 7 + Detente * 2 + Puissance + Acc * 4 + Explo * 3 + Collectif * 10 + Sangfroid * 10 + Placement * 3 + Influence * 7 + Regularite * 10 + Experience * 10 + Motiv * 5 + Potentiel * 10 - FrequenceBlessure * 10); break;
                case 2: total = polyvalence * moyenne * CalculTaille(taille, indiceposte) / 100 * (Troipt * 5 + Deupt * 6 + Lf * 7 + Dribble * 6 + Passe * 5 + Penetration * 7 + Tirint + CreationTir * 4 + Defint + Defext * 5 + Inter * 4 + Reboff * 2 + Rebdef * 2 + contre + vitesse * 5 + Endurance * 7 + Detente * 3 + Puissance + Acc * 4 + Explo * 3 + Collectif * 7 + Sangfroid * 10 + Placement * 3 + Influence * 7 + Regularite * 10 + Experience * 10 + Motiv * 5 + Potentiel * 10 - FrequenceBlessure * 10); break;
                case 3: total = polyvalence * moyenne * CalculTaille(taille, indiceposte) / 100 * (Troipt * 6 + Deupt * 7 + Lf * 8 + Dribble * 4 + Passe * 4 + Penetration * 7 + Tirint * 3 + CreationTir * 4 + Defint * 2 + Defext * 5 + Inter * 4 + Reboff * 2 + Rebdef * 5 + contre + vitesse * 5 + Endurance * 7 + Detente * 4 + Puissance + Acc * 3 + Explo * 2 + Collectif * 2 + Sangfroid * 10 + Placement * 3 + Influence * 7 + Regularite * 10 + Experience * 10 + Motiv * 5 + Potentiel * 10 - FrequenceBlessure * 10); break;
                case 4: total = polyvalence * moyenne * CalculTaille(taille, indiceposte) / 100 * (Troipt * 2 + Deupt * 6 + Lf * 8 + Dribble * 1 + Passe * 3 + Penetration * 3 + Tirint * 7 + CreationTir * 4 + Defint * 5 + Defext * 2 + Inter * 4 + Reboff * 5 + Rebdef * 9 + contre * 4 + vitesse * 2 + Endurance * 7 + Detente * 4 + Puissance * 3 + Acc * 3 + Explo * 2 + Collectif * 2 + Sangfroid * 10 + Placement * 3 + Influence * 7 + Regularite * 10 + Experience * 10 + Motiv * 5 + Potentiel * 10 - FrequenceBlessure * 10); break;
                case 5: total = polyvalence * moyenne * CalculTaille(taille, indiceposte) / 100 * (Troipt * 1 + Deupt * 6 + Lf * 8 + Dribble * 1 + Passe * 3 + Penetration * 2 + Tirint * 8 + CreationTir * 3 + Defint * 6 + Defext * 1 + Inter * 4 + Reboff * 6 + Rebdef * 10 + contre * 5 + vitesse * 1 + Endurance * 7 + Detente * 4 + Puissance * 5 + Acc * 2 + Explo * 1 + Collectif * 2 + Sangfroid * 10 + Placement * 3 + Influence * 7 + Regularite * 10 + Experience * 10 + Motiv * 5 + Potentiel * 10 - FrequenceBlessure * 10); break;
            }

            // Maps the raw score onto an exponential scale and rounds to a whole number. A raw
            // total of 0 gives 12193, and a total of 10000 gives 12192.57 × e, about 33143.
            total = Math.Round(12192.57 * Math.Exp(0.0001 * total), 0);
            return total;
        }
        public static double CalculTaille(int taille, int poste)
        {
            double DX1 = 0;
            switch (poste)
            {
                // Each position has its own exponential curve in height. For position 1 at taille
                // 190, 0.359 × e^5.833 is about 122.55.
                case 1: DX1 = 0.359 * Math.Exp(0.0307 * taille); break;
                case 2: DX1 = 0.7092 * Math.Exp(0.0262 * taille); break;
                case 3: DX1 = 0.0672 * Math.Exp(0.0373 * taille); break;
                case 4: DX1 = 0.0592 * Math.Exp(0.037 * taille); break;
                // A poste outside 1 to 5 leaves DX1 at 0, which turns the Calculint product into
                // 0.
                case 5: DX1 = 0.0089 * Math.Exp(0.0456 * taille); break;
            }
            // Rounds to two decimals before returning, so callers receive the rounded factor.
            DX1 = Math.Round(DX1, 2);
            return DX1;
        }
        public static void ComboBoxAddRange(ComboBox c, string[] str)
        {
            // Clears the list first, so a null array leaves the combo box empty instead of keeping
            // its old entries.
            c.Items.Clear();
            if (str != null)
            {
                for (int i = 0; i < str.Length; i++)
                {
                    // Each string is wrapped in its own ComboBoxItem, and the list keeps the
                    // array's order.
                    ComboBoxItem aleas = new ComboBoxItem();
                    aleas.Content = str[i];
                    c.Items.Add(aleas);
                }
            }
        }
        public static string GetStringPaysFromId(int idt, System.Data.SQLite.SQLiteConnection connev)
        {
            string nt = string.Empty;
            // The connection is expected to be open already, and this method does not close it.
            using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand("SELECT abreviation FROM DYN_pays WHERE id=@id", connev))
            {
                command.Parameters.AddWithValue("@id", idt);
                // When no row matches, ExecuteScalar returns null and Convert.ToString gives an
                // empty string, so the path becomes images\pays\.png.
                nt = Convert.ToString(command.ExecuteScalar());
            }
            return "images\\pays\\" + nt + ".png";
        }

        /// <summary>
        /// Enregistre la requete sql dans le journal local lorsque l'application est en mode developpement
        /// </summary>
        /// <param name="command">Requete a enregistrer</param>
        public static void EnvoyerInfosLog(this System.Data.SQLite.SQLiteCommand command)
        {
            try
            {
                if (MainWindow.Dev)
                {
                    // Opens in append mode with the system default encoding, so each call adds to
                    // the existing log file.
                    System.IO.StreamWriter maLecture = new System.IO.StreamWriter("Database\\log.bpm", true, System.Text.Encoding.Default);
                    // Each serialized command ends with a fixed delimiter token, so entries can be
                    // split apart even if a serialized command spans several lines.
                    maLecture.WriteLine(LibSerialisation.FonctionsSerialisation.SerializeRequete(command) + "||&&BPM&&||");
                    maLecture.Close();
                }
            }
            catch (Exception e) { System.Windows.MessageBox.Show(e.Message + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EnvoyerInfosLog")); }
        }

        private static string Crypter(string txt)
        {
            string txt2 = txt;
            // Each replacement runs on the result of the previous one, in the order listed, and
            // matching is case-sensitive and ordinal.
            txt2 = txt2.Replace("DYN_joueur", "zzzzzzzzzz");
            txt2 = txt2.Replace("DYN_equipe", "pppppppppp");
            txt2 = txt2.Replace("DYN_contrat", "xxxxxxxxxx");
            txt2 = txt2.Replace("INSERT", "vvvvvvvvvv");
            txt2 = txt2.Replace("UPDATE", "yyyyyyyyyy");
            txt2 = txt2.Replace("INTO", "wwwwwwwwww");
            txt2 = txt2.Replace("WHERE", "tttttttttt");
            txt2 = txt2.Replace("VALUES", "ffffffffff");
            txt2 = txt2.Replace("id_joueur", "ssssssssss");
            txt2 = txt2.Replace("id_equipe", "gggggggggg");
            txt2 = txt2.Replace("joueur_id", "dddddddddd");
            txt2 = txt2.Replace("team_id", "uuuuuuuuuu");
            txt2 = txt2.Replace("joueur_nom", "cccccccccc");
            txt2 = txt2.Replace("joueur_prenom", "rrrrrrrrrr");
            txt2 = txt2.Replace("nom_court_equipe", "nnnnnnnnnn");
            txt2 = txt2.Replace("DYN_pays", "hhhhhhhhhh");
            txt2 = txt2.Replace("nom_pays", "jjjjjjjjjj");
            txt2 = txt2.Replace("DYN_pays.abreviation", "mmmmmmmmmm");
            txt2 = txt2.Replace("nom_equipe", "iiiiiiiiii");
            txt2 = txt2.Replace("president", "1111111111");
            txt2 = txt2.Replace("abrev_logo", "2222222222");
            txt2 = txt2.Replace("abrev_nom", "3333333333");
            txt2 = txt2.Replace("championnat_id", "5555555555");
            txt2 = txt2.Replace("masse_salariale", "6666666666");
            txt2 = txt2.Replace("type_jeu", "7777777777");
            txt2 = txt2.Replace("nationalite", "8888888888");
            txt2 = txt2.Replace("FROM", "9999999999");
            txt2 = txt2.Replace("DELETE", "kkkkkkkkkk");
            return txt2;
        }
        /// <summary>
        /// Verifie si le joueur est preté (on ne peut pas soigner un joueur preté, ni le prêter a nouveau)
        /// </summary>
        public static int IsPreteConstructeur(int id_equipe, int id_joueur)
        {
            try
            {
                var bd = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                int is_pret = 0;
                // Counts only accepted loans where this team is idt_emet for the player.
                using (System.Data.SQLite.SQLiteCommand commandP = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM DYN_pret WHERE idj=@idj AND idt_emet=@idt AND accepte=1", bd.Item1))
                {
                    commandP.Parameters.AddWithValue("@idj", id_joueur);
                    commandP.Parameters.AddWithValue("@idt", id_equipe);
                    is_pret = Convert.ToInt32(commandP.ExecuteScalar());
                }
                // Collapses any positive count to 1, so the result is 0 or 1.
                if (is_pret > 0) { is_pret = 1; }
                // Item2 of the tuple decides whether this method closes the connection it
                // received.
                if (bd.Item2) bd.Item1.Close();
                return is_pret;
            }
            catch (Exception e) { calculs.Erreur("Probleme pour savoir si le joueur est preté," + e.Message); return 0; }

        }


        #region Conversion enregistrement de couleurs, pour les récupérer a partir de la base de données
        /// <summary>
        /// Conversion Color vers System.Windows.Media.Color
        /// </summary>
        /// <param name="c">Color</param>
        /// <returns>System.Windows.Media.Color</returns>
        public static System.Windows.Media.Color ConvertDrawingToMediaColor(System.Drawing.Color c)
        {
            var bc = new System.Windows.Media.BrushConverter();
            // Copies the alpha, red, green and blue channels one by one into the WPF colour type.
            return System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
        }
        /// <summary>
        /// Conversion Color vers Brush
        /// </summary>
        /// <param name="c">Color</param>
        /// <returns>System.Windows.Media.Brush</returns>
        public static System.Windows.Media.Brush BrushFromDrawingColor(System.Drawing.Color c)
        {
            var bc = new System.Windows.Media.BrushConverter();
            System.Windows.Media.Color cc = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
            // The colour's string form, #AARRGGBB, is parsed back by BrushConverter into a brush
            // carrying the same colour.
            return bc.ConvertFromString(cc.ToString()) as System.Windows.Media.Brush;
        }
        public static System.Windows.Media.Brush BrushFromString(string str)
        {
            var bc = new System.Windows.Media.BrushConverter();
            return bc.ConvertFromString("#FFFFFF") as System.Windows.Media.Brush;
        }
        public static System.Windows.Media.Brush BrushFromColor(System.Windows.Media.Color c)
        {
            var bc = new System.Windows.Media.BrushConverter();
            System.Windows.Media.Color cc = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
            // Rebuilds the colour from its four channels and goes through the same string
            // conversion to produce the brush.
            return bc.ConvertFromString(cc.ToString()) as System.Windows.Media.Brush;
        }

        /// <summary>
        /// Retourne la couleur associee a une note, bornee entre 1 et 20
        /// </summary>
        public static System.Windows.Media.Color GetCouleurFromNote(int note)
        {
            // Clamps the note to the range 1 to 20, so 0 and negative notes map to 1 and anything
            // above 20 maps to 20.
            if (note < 1) note = 1;
            else if (note > 20) note = 20;
            // ColorNotes is indexed directly by the clamped note, so it must hold an entry at
            // index 20, and index 0 is never read.
            return memoire_service.ColorNotes[note];
        }
        #endregion




    }
}
