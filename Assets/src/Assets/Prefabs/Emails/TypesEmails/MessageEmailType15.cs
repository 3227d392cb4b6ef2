/*
 * Builds the body of message type 15. It reads a team id from Info_comple, loads the team, and
 * picks the localized text whose key carries the team's sex suffix. It then registers a link for
 * that text's #t1 token and shows the club image.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using LibMETIER.Equipes;
using LibMETIER.Messagerie;
using LibTRANSVERSE;
using TMPro;
using UnityEngine;

namespace Assets.Prefabs.Emails.TypesEmails
{
	/// <summary>
	/// Message d'email n°015
	/// </summary>
	public class MessageEmailType15 : HeritageMessageEmail, IMessageCalendrier
	{
		public const int Type = 15;

		public MessageEmailType15(MessageEmail mess) : base(mess)
		{
		}

		public override GameObject GetContenuEmail(MessagingScript control)
		{
			//variables
			string FinalText = string.Empty;

			List<AffichageDesHyperlinks> hyperliens = new List<AffichageDesHyperlinks>();

			try
			{
				// Convert.ToInt32 throws on non-numeric text, and a null team throws on the next
				// line. In either case the catch logs it and an empty text is rendered.
				Equipe equipe = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId((Convert.ToInt32(Info_comple)));

				string sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(equipe.Sexe);
				FinalText = LibLOCA.Localisation.GetStringFromResources("MESSAGE_15_0" + sexe);
				
                int[] idImage = new []{ equipe.IdEquipe };
				// The template's own #t1 token is used unchanged, since this message adds only one
				// link.
				AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipe, ref hyperliens);
				control.SetImages(idImage, new[] {(int) AffichageDesHyperlinks.DEFAULT_IMAGE_TYPE.CLUB});
			}
			catch (Exception e)
			{
				Helper.Monitoring.Exception(e, this.GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod("GetContenuEmail"));
			}

			return GetDefaultTextBlock(FinalText,hyperliens, TextAlignmentOptions.MidlineLeft);
		}
	}
}
