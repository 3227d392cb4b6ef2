/*
 * Shows a basketball tutorial page of localized rule and tactic texts through the IPageBPM page
 * interface. Init puts headers on the two tab controls, then Remplir fills every text label. The
 * other interface members keep no state, so the page always reports that it can be shown or
 * removed, and it restores nothing. Multi-line texts go through one conversion: the localized
 * string is split on CRLF, and each piece gets a <BR> before the result is handed to
 * GetXamlHyperlink.
 */
using LibLOCA;
using LibMEMOIRE;
using LibMETIER;
using LibMETIER.Humains;
using LibMETIER.IHM;
using LibSVC;
using LibSVC.Humains;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorielsBasketballController : MonoBehaviour, IPageBPM
{
        #region Attributs
        public TabControl tabControl1;
        public TabControl tabControl_def;
        public ExtendedTextController linkLabel_message;
        public ExtendedTextController linkLabel_message2;
        public ExtendedTextController linkLabel_message_off_base_1;
        public ExtendedTextController linkLabel_message_off_base_2;
        public ExtendedTextController linkLabel_message_off_base_3;
        public ExtendedTextController linkLabel_defense_base;
        public ExtendedTextController linkLabel_defense_avancee_1;
        public ExtendedTextController linkLabel_defense_avancee_2;
        public ExtendedTextController linkLabel_defense_avancee_3;


        #endregion

        #region Méthodes de l'interface IPageBPM
        /// <summary>
        /// 1er appel
        /// N'est appelé qu'1 fois
        /// Permet d'initialiser les composants (ajouter des headers sur les onglets par exemple)
        /// </summary>
        public void Init()
        {
            try
            {
                // Four headers go to tabControl1 and two to tabControl_def. A failing localization
                // lookup is logged, and the headers not yet set stay unset.
                tabControl1.SetHeaders(
                new List<string>()
                {
                    Localisation.GetStringFromResources("TUTORIEL_REGLES_1"),
                    Localisation.GetStringFromResources("TUTORIEL_REGLES_2"),
                    Localisation.GetStringFromResources("TUTORIEL_TACTIQUES_4"),
                    Localisation.GetStringFromResources("TUTORIEL_TACTIQUES_3"),
                });

                tabControl_def.SetHeaders(
                new List<string>()
                {
                    Localisation.GetStringFromResources("TUTORIEL_TACTIQUES_1"),
                    Localisation.GetStringFromResources("TUTORIEL_TACTIQUES_2"),
                });
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Se fait immédiatement après l'"Init"
        /// Permet d'afficher les données liées à la page
        /// </summary>
        public void Remplir()
        {
            try
            {
                // The fills run in sequence inside one try, so an exception in one section leaves
                // every later section unfilled by this call.
                RemplirReglesBase();
                RemplirReglesAvancees();

                RemplirOffBase();
                RemplirDefBase();
                RemplirDefAvancees();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet, en fonction du contexte, d'empêcher ou pas l'affichage de l'user control associé
        /// </summary>
        /// <returns><c>true</c>, si on peut l'afficher, <c>false</c> sinon.</returns>
        public bool CanStillBeDisplayed()
        {
            // Always true, so the page never asks to be hidden.
            return true;
        }

        /// <summary>
        /// Permet de remettre le usercontrol dans le dernier état connu
        /// </summary>
        /// <param name="state"></param>
        public void RemplirBack(StateUserControl state)
        {
        }

        /// <summary>
        /// Returns a new empty state each time. Code holding the page as IPageBPM calls the
        /// explicit implementation further down instead, which also returns an empty state.
        /// </summary>
        public StateUserControl GetState()
        {
            return new StateUserControl();
        }

        /// <summary>
        /// Empty: the page does not adapt to the resolution.
        /// </summary>
        public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
        {

        }
        #endregion

        #region Méthodes privées
        /// <summary>
        /// Regex.Split with "\r\n" matches only that exact pair, so text using bare \n stays one
        /// piece. Every piece, the last included, gets &lt;BR&gt;: "A\r\nB" becomes
        /// "A&lt;BR&gt;B&lt;BR&gt;" and an empty string becomes "&lt;BR&gt;".
        /// </summary>
        private void RemplirReglesBase()
        {
            string[] lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_REGLES_BASE"), "\r\n");
            string message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_message.GetXamlHyperlink(message);
        }

        private void RemplirReglesAvancees()
        {
            string[] lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_REGLES_AVANCEES"), "\r\n");
            string message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_message2.GetXamlHyperlink(message);
        }

        private void RemplirOffBase()
        {
            string[] lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_OFF_BASE_1"), "\r\n");
            string message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_message_off_base_1.GetXamlHyperlink(message);

            // This middle text is set as plain Text, without the <BR> conversion or
            // GetXamlHyperlink, so its line breaks reach the label unchanged.
            linkLabel_message_off_base_2.Text = Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_OFF_BASE_2");

            // The array and message are reused, so message must be reset to empty before the next
            // loop, or the first text would be prepended.
            lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_OFF_BASE_3"), "\r\n");
            message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_message_off_base_3.GetXamlHyperlink(message);
        }

        private void RemplirDefBase()
        {
            string[] lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_DEF_BASE"), "\r\n");
            string message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_defense_base.GetXamlHyperlink(message);
        }

        /// <summary>
        /// Three texts, each converted the same way and sent to its own label.
        /// </summary>
        private void RemplirDefAvancees()
        {
            string[] lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_DEF_AVANCEE_1"), "\r\n");
            string message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_defense_avancee_1.GetXamlHyperlink(message);

            lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_DEF_AVANCEE_2"), "\r\n");
            message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_defense_avancee_2.GetXamlHyperlink(message);

            lesMessageDecoupes = System.Text.RegularExpressions.Regex.Split(Localisation.GetStringFromResources("TUTORIEL_TACTIQUE_DEF_AVANCEE_3"), "\r\n");
            message = string.Empty;
            for (int i = 0; i < lesMessageDecoupes.Length; i++)
            {
                message += lesMessageDecoupes[i] + "<BR>";
            }

            linkLabel_defense_avancee_3.GetXamlHyperlink(message);
        }
        #endregion

        #region Override
        /// <summary>
        /// Returns a fixed name for the page, whatever its content.
        /// </summary>
        public override string ToString()
        {
            return "tutoriels";
        }

        /// <summary>
        /// Explicit interface implementation, used when the page is called through IPageBPM.
        /// </summary>
        StateUserControl IPageBPM.GetState()
        {
            return new StateUserControl();
        }

        #endregion

        #region Implémentation des interfaces
        /// <summary>
        /// Always true, so the page allows its removal from the grid centre in every case.
        /// </summary>
        public bool CanBeRemovedFromGridCenter()
        {
            return true;
        }
        #endregion
}
