/*
 * Builds the body of message type 147, a message about a player's competition statistic. It reads
 * positional arguments from the inherited Info2 to Info9 fields, looks up the player, both teams
 * and the competition, and deserializes a list of player statistics from Info_comple. A localized
 * template is chosen from the content type and the maximum round count. Its #j1/#t1/#c1
 * placeholders are renamed to unique descending numbers kept in the instance counters, and a
 * hyperlink is registered for each. A career description and a link to the competition records are
 * appended, images are set on the controller, and GetDefaultTextBlock renders the text with its
 * links.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Messagerie;
using LibMETIER.Statistiques;
using LibTRANSVERSE;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
	/// <summary>
	/// Message d'email n°147
	/// </summary>
	public class MessageEmailType147 : HeritageMessageEmail, IMessageStatistique
	{
		public const int Type = 147;

		/// <summary>
		/// Placeholder counters. Each starts at 999 and is decremented after it names a link, so
		/// the first player link is #j999, the next #j998, and so on, kept apart from the #j1-style
		/// tokens in the templates. They are instance fields and GetContenuEmail does not reset
		/// them.
		/// </summary>
		private int index_joueur = 999;
		private int index_equipe = 999;
		private int index_competitions = 999;
		/// <summary>
		/// index_coachs and index_scores are not touched by the switch; they only feed
		/// Sentence.ReplaceIndexes below.
		/// </summary>
		private int index_coachs = 999;
		private int index_scores = 999;
		
		public MessageEmailType147(MessageEmail mess) : base(mess)
		{
		}		
		
		/// <summary>
		/// FinalText and hyperliens are declared outside the try, so whatever was built before an
		/// exception is still rendered by the final return.
		/// </summary>
		public override GameObject GetContenuEmail(MessagingScript control)
		{
			//variables
			string FinalText = string.Empty;

			List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();

			try
			{
				// The Info fields are positional arguments, read in the order the locals name
				// them. Info3 is truncated to a byte to drive the switch on content type.
				int pIdJoueur = Info2;
				byte pType = (byte)Info3;
				int pIdEquipe = Info4;
				int pNBManches = Info5;
				int pIdCompetition = Info6;
				int pIdPhase = Info7;
				int pIdEquipeAdverse = Info8;
				int pNBMancheMax = Info9;

				Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId((pIdJoueur));
				Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(pIdEquipe);
				Equipe equipeAdverse = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(pIdEquipeAdverse);
				Competition competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(pIdCompetition);
				// sexe is appended to every template key in the switch, so each message comes in a
				// variant chosen by the player's sex. If joueur is null this dereference throws
				// and goes to the catch.
				string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
								
				List<object> lstObjects = new List<object>();
				// Info_comple is deserialized only when non-empty and kept only if it yields a
				// List<object>. Otherwise lstObjects stays empty and the whole text block below is
				// skipped.
				if (Info_comple.Length > 0)
				{
					object obj = Helper.String_Utils.DeserializeObject(Info_comple);
					if (obj != null && obj is List<object>)
					{
						lstObjects = (List<object>)obj;
					}
				}

				//traitement
				if (lstObjects.Count > 1)
				{
					// At least two statistics are required. Entries are cast to TupleStatJoueur:
					// Item1 is the player to link and Item2 is the number shown. A non-tuple entry
					// makes the cast throw into the catch.
					TupleStatJoueur stat_joueur_1 = (TupleStatJoueur)lstObjects[0];
					TupleStatJoueur stat_joueur_2 = (TupleStatJoueur)lstObjects[1];
					// The third and fourth entries are optional and become null when absent; each
					// sentence that uses them checks for null first.
					TupleStatJoueur stat_joueur_3 = lstObjects.Count > 2 ? (TupleStatJoueur)lstObjects[2] : null;
					TupleStatJoueur stat_joueur_4 = lstObjects.Count > 3 ? (TupleStatJoueur)lstObjects[3] : null;
                    
					// Only content types 1, 2, 5 and 53 produce a main sentence. Any other value
					// leaves FinalText empty, but the career description and the records link are
					// still appended.
					switch (pType)
					{
						
						#region TypeContenuID == 1 Record Total en compétition
						case 1:
							// A maximum round count of 1 takes the single-round wording plus an
							// optional sentence from stat_joueur_2. Any other value takes the
							// multi-round wording, whose ordinal is filled from pNBMancheMax.
							if (pNBMancheMax == 1) //cas normal
							{
								FinalText = LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_0" + sexe);
								// #nb2 must be replaced before #nb because #nb is a prefix of
								// #nb2. In the other order, #nb2 would become the round count
								// followed by a literal 2.
								FinalText = FinalText.Replace("#nb2", stat_joueur_1.Item2.ToString());
								FinalText = FinalText.Replace("#nb", pNBManches.ToString());
								// Every template names its links #j1, #t1 and #c1. Renaming them
								// to the current counter (#j999 on first use) frees #j1 for the
								// next appended template, which is then renamed to #j998 without
								// touching this one.
								FinalText = FinalText.Replace("#j1", "#j" + index_joueur);
								FinalText = FinalText.Replace("#t1", "#t" + index_equipe);
								FinalText = FinalText.Replace("#c1", "#c" + index_competitions);
								// Each link is registered under exactly the token just written
								// into the text. That is why the counters are decremented only
								// after both the replacement and the registration.
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
								// A phase id of 255 links to the whole competition; any other
								// value links to that phase of it.
								if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;

								if (stat_joueur_2 != null)
								{
									FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_1" + sexe).Replace("#nb", stat_joueur_2.Item2.ToString());
									// This runs on the whole text, but only the newly appended #j1
									// is left to match, because the first one was already renamed.
									FinalText = FinalText.Replace("#j1", "#j" + index_joueur);
									AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_2.Item1, ref hyperliens);
									index_joueur--;
								}
							}
							else //cas particulier (première en plusieurs manches)
							{
								// Uses the same placeholders as the single-round branch.
								// ReplaceOrdinalNumber then fills an ordinal from pNBMancheMax
								// with wording for the current culture, using last argument 0.
								FinalText = LibCONSTANTES.IHM.IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_2" + sexe).Replace("#nb2", stat_joueur_1.Item2.ToString()).Replace("#nb", pNBManches.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions), pNBMancheMax, LibLOCA.Localisation.CurrentCulture, 0);
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
								if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								// With exactly two rounds, only the fourth statistic is reported;
								// with more, the third and fourth are reported in separate
								// sentences.
								if (pNBMancheMax == 2)
								{
									if (stat_joueur_4 != null)
									{
										// #nb is derived here. For stat_joueur_4.Item2 = 12 and
										// stat_joueur_1.Item2 = 10 it shows 12 + 1 - 10 = 3, while
										// #nb2 shows 12.
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_3" + sexe).Replace("#nb2", stat_joueur_4.Item2.ToString()).Replace("#nb", (stat_joueur_4.Item2 + 1 - stat_joueur_1.Item2).ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
									}
								}
								else
								{
									if (stat_joueur_3 != null)
									{
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_4" + sexe).Replace("#nb", stat_joueur_3.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_3.Item1, ref hyperliens);
										index_joueur--;
									}

									if (stat_joueur_4 != null)
									{
										// This sentence also carries #c1, so the competition is
										// linked a second time under a new number (#c998 after the
										// first link).
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_5" + sexe).Replace("#nb", stat_joueur_4.Item2.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
										if (pIdPhase == 255)
										{
											AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
										}
										else
										{
											AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
										}
										index_competitions--;
									}
								}
							}
							break;
						#endregion

						#region TypeContenuID == 2 Nuls en compétition
						case 2:
							if (pNBMancheMax == 1) //cas normal
							{
								// Content type 2 follows the same structure as type 1, with keys
								// 30 to 35 and no ReplaceOrdinalNumber in the single-round case.
								FinalText = LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_30" + sexe).Replace("#nb2", stat_joueur_1.Item2.ToString()).Replace("#nb", pNBManches.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions);
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
                                if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								if (stat_joueur_2 != null)
								{
									FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_31" + sexe).Replace("#nb", stat_joueur_2.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
									AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_2.Item1, ref hyperliens);
									index_joueur--;
								}
							}
							else //cas particulier (première en plusieurs manches)
							{
								FinalText = LibCONSTANTES.IHM.IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_32" + sexe).Replace("#nb2", stat_joueur_1.Item2.ToString()).Replace("#nb", pNBManches.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions), pNBMancheMax, LibLOCA.Localisation.CurrentCulture, 0);
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
                                if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								if (pNBMancheMax == 2)
								{
									if (stat_joueur_4 != null)
									{
										// Unlike content type 1, the difference has no +1: values
										// 12 and 10 give 2.
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_33" + sexe).Replace("#nb2", stat_joueur_4.Item2.ToString()).Replace("#nb", (stat_joueur_4.Item2 - stat_joueur_1.Item2).ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
									}
								}
								else
								{
									if (stat_joueur_3 != null)
									{
										// Key 35 serves the third statistic and key 34 the fourth,
										// the reverse of their numeric order.
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_35" + sexe).Replace("#nb", stat_joueur_3.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_3.Item1, ref hyperliens);
										index_joueur--;
									}
									if (stat_joueur_4 != null)
									{
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_34" + sexe).Replace("#nb", stat_joueur_4.Item2.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
										if (pIdPhase == 255)
										{
											AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
										}
										else
										{
											AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
										}
										index_competitions--;
									}
								}
							}
							break;
						#endregion

						#region TypeContenuID == 5 Points marqués en compétition
						case 5:
							if (pNBMancheMax == 1) //cas normal
							{
								// Content type 5 uses keys 50 to 55 with the same token order:
								// #nb2 first, then #nb, #j1, #t1 and #c1.
								FinalText = LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_50" + sexe).Replace("#nb2", stat_joueur_1.Item2.ToString()).Replace("#nb", pNBManches.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions);
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
                                if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								if (stat_joueur_2 != null)
								{
									FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_51" + sexe).Replace("#nb", stat_joueur_2.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
									AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_2.Item1, ref hyperliens);
									index_joueur--;
								}
							}
							else //cas particulier (première en plusieurs manches)
							{
								FinalText = LibCONSTANTES.IHM.IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_52" + sexe).Replace("#nb2", stat_joueur_1.Item2.ToString()).Replace("#nb", pNBManches.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions), pNBMancheMax, LibLOCA.Localisation.CurrentCulture, 0);
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
                                if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								if (pNBMancheMax == 2)
								{
									if (stat_joueur_4 != null)
									{
										// Same +1 difference as content type 1. This sentence also
										// links the competition again under the next number.
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_53" + sexe).Replace("#nb2", stat_joueur_4.Item2.ToString()).Replace("#nb", (stat_joueur_4.Item2 + 1 - stat_joueur_1.Item2).ToString()).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
										if (pIdPhase == 255)
										{
											AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
										}
										else
										{
											AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
										}
										index_competitions--;
									}
								}
								else
								{
									if (stat_joueur_3 != null)
									{
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_54" + sexe).Replace("#nb", stat_joueur_3.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_3.Item1, ref hyperliens);
										index_joueur--;
									}
									if (stat_joueur_4 != null)
									{
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_55" + sexe).Replace("#nb", stat_joueur_4.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
									}
								}
							}
							break;
						#endregion

						#region TypeContenuID == 53
						case 53:
							if (pNBMancheMax == 1) //cas normal
							{
								// For content type 53, the ordinal is filled from
								// stat_joueur_1.Item2 instead of the round count, and no #nb token
								// is replaced.
								FinalText = LibCONSTANTES.IHM.IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_70" + sexe).Replace("#j1", "#j" + index_joueur).Replace("#t1", "#t" + index_equipe).Replace("#c1", "#c" + index_competitions), stat_joueur_1.Item2, LibLOCA.Localisation.CurrentCulture, 0);
								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								AffichageDesHyperlinks.AjouterUneEquipe("#t" + index_equipe, equipe, ref hyperliens);
								index_joueur--;
                                index_equipe--;
                                if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								if (stat_joueur_2 != null)
								{
									// This sentence also links the competition again, using the
									// counter already decremented to 998 by the main sentence.
									FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_71" + sexe).Replace("#nb", stat_joueur_2.Item2.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions);
									AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_2.Item1, ref hyperliens);
									index_joueur--;
									if (pIdPhase == 255)
									{
										AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
									}
									else
									{
										AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
									}
									index_competitions--;
								}
							}
							else //cas particulier (première en plusieurs manches)
							{
								// This wording has no team: #t1 is not replaced, no team link is
								// added and index_equipe keeps its value.
								FinalText = LibCONSTANTES.IHM.IHM_CONSTANTES.ReplaceOrdinalNumber(LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_72" + sexe).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions), stat_joueur_1.Item2, LibLOCA.Localisation.CurrentCulture, 0);
								// A second pass with last argument 1 fills another ordinal from
								// pNBMancheMax. The first pass already filled stat_joueur_1.Item2
								// with argument 0, and both passes run in this order on the same
								// text.
								FinalText = LibCONSTANTES.IHM.IHM_CONSTANTES.ReplaceOrdinalNumber(FinalText, pNBMancheMax, LibLOCA.Localisation.CurrentCulture, 1);

								AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, joueur, ref hyperliens);
								index_joueur--;
								if (pIdPhase == 255)
								{
									AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
								}
								else
								{
									AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
								}
								index_competitions--;
								if (pNBMancheMax == 2)
								{
									if (stat_joueur_4 != null)
									{
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_73" + sexe).Replace("#nb", stat_joueur_4.Item2.ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
									}
								}
								else
								{
									if (stat_joueur_3 != null)
									{
										// Here the +1 comes after the subtraction:
										// stat_joueur_3.Item2 = 7 and stat_joueur_1.Item2 = 5 give
										// 7 - 5 + 1 = 3.
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_74" + sexe).Replace("#nb2", stat_joueur_3.Item2.ToString()).Replace("#nb", (stat_joueur_3.Item2 - stat_joueur_1.Item2 + 1).ToString()).Replace("#j1", "#j" + index_joueur);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_3.Item1, ref hyperliens);
										index_joueur--;
									}
									if (stat_joueur_4 != null)
									{
										FinalText += " " + LibLOCA.Localisation.GetStringFromResources("MESSAGE_RECORD_TOTAL_COMPETITION_75" + sexe).Replace("#nb", stat_joueur_4.Item2.ToString()).Replace("#j1", "#j" + index_joueur).Replace("#c1", "#c" + index_competitions);
										AffichageDesHyperlinks.AjouterUnJoueur("#j" + index_joueur, stat_joueur_4.Item1, ref hyperliens);
										index_joueur--;
										if (pIdPhase == 255)
										{
											AffichageDesHyperlinks.AjouterUneCompetition("#c" + index_competitions, competition, ref hyperliens);
										}
										else
										{
											AffichageDesHyperlinks.AjouterUneCompetitionPhase("#c" + index_competitions, competition, pIdPhase, ref hyperliens);
										}
										index_competitions--;
									}
								}
							}
							break;
						#endregion
					}

					// Fetches description sentences for the player and the opposing team at this
					// message's date. They may hold their own placeholders.
					List<Sentence> desc = LibSVC.Messageries.Messagerie_SVC.RechercherDescriptionCarriereJoueurDansSonEquipe(joueur, equipeAdverse, this.Date, true);
					// Renumbers the sentences' placeholders by ref from the counters' current
					// values, so they continue below the numbers already used and no token
					// collides with the ones above.
					Sentence.ReplaceIndexes(desc, ref index_equipe, ref index_competitions, ref index_scores, ref index_coachs, ref index_joueur);

					// The description is separated by two line breaks. AjouterLesPhrases merges it
					// into the text and adds its links to hyperliens.
					if (desc != null && desc.Count > 0)
					{
						FinalText += "<BR><BR>";
						FinalText = AffichageDesHyperlinks.AjouterLesPhrases(FinalText, ref hyperliens, desc);
					}

					// #link is a fixed token registered just below. It ends the text whenever at
					// least two statistics were read.
					FinalText += "<BR><BR>";
					FinalText += "#link";
					// The link label is the records text with the competition name inserted as
					// plain text. Clicking it calls afficher_records_competition_total with the
					// competition id.
					hyperliens.Add(new AffichageDesHyperlinks("#link", LibLOCA.Localisation.GetStringFromResources("LINK_RECORD_TOTAL_COMPETITION").Replace("#c1", competition.NomCompetition), new ClickEventHyperlink(GameController.This.afficher_records_competition_total), competition.Id, (int)AffichageDesHyperlinks.TAILLE_FONT.NORMALE, true));
				}

				// Images are set even when no statistics were read. The id array and the type
				// array pair up by position: player, then competition.
				int[] idImage = new []{ pIdJoueur, competition.Id };
				control.SetImages(idImage, new[] { (int)AffichageDesHyperlinks.DEFAULT_IMAGE_TYPE.JOUEUR, (int)AffichageDesHyperlinks.DEFAULT_IMAGE_TYPE.COMPETITION });

			}
			catch (Exception e)
			{
				// Any exception, such as a null entity or a bad cast, is logged with the class and
				// method name, and execution continues to the return.
				Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
			}

			// Renders whatever was built, possibly empty or partial after an exception, aligned
			// left and centred vertically.
			return GetDefaultTextBlock(FinalText, hyperliens, TextAlignmentOptions.MidlineLeft);
		}
	}
}
